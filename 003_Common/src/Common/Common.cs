/*
 * Gathers shared helpers: random numbers and strings, background web reports, zip and deflate
 * compression, and a base wizard form. WebReports.StartSendReports stores a registry key path and
 * a Registration in static fields, then starts four background threads. Each thread that goes
 * ahead builds the common parameters from GetParams, adds a report kind and posts it through
 * WebReportSender. Install, register and upgrade reports record success in the registry, so later
 * runs skip them, while the use report goes out every time. WizardBase routes its Next and Back
 * buttons into a virtual Do method that derived wizards override.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.IO;
using System.Security;
using System.Security.Permissions;
using System.Runtime.InteropServices;
using System.Management;
using System.Collections.Specialized;
using System.Threading;
using Microsoft.Win32;

using ADODB;

namespace Common
{
	public class Random
	{
		/// <summary>
		/// Returns a value from 0 up to num minus 1 from the shared generator; num of 0 gives 0,
		/// and a negative num throws ArgumentOutOfRangeException.
		/// </summary>
		public static int GetNumber( int num )
		{
			return random.Next(num);
		}

		/// <summary>
		/// Builds size uppercase Latin letters, lowercased on request; a size of 0 or less yields
		/// an empty string.
		/// </summary>
		public static string GetRandomString(int size, bool lowerCase) 
		{
			System.Text.StringBuilder builder = new System.Text.StringBuilder();
			for ( int i = 0; i < size; i++ )
			{
				char ch;
				// NextDouble lies in [0,1), so 26*x+65 lies in [65,91) and Floor gives 65 to 90,
				// the codes of 'A' to 'Z'; for example x = 0.5 gives 78, 'N'.
				ch = Convert.ToChar(Convert.ToInt32(Math.Floor( 26 * Random.random.NextDouble() + 65)));
				builder.Append(ch);
			}
			if (lowerCase)
				return builder.ToString().ToLower();
			return builder.ToString();
		}		

		/// <summary>
		/// Hex-encodes the 16 bytes of a new GUID as two lowercase digits each, giving 32
		/// characters; the invariant culture keeps the format the same under any locale.
		/// </summary>
		public static string GetRandomString()
		{			 
			byte[] bytes=CreateRandomBlock();
			System.Text.StringBuilder sb=new System.Text.StringBuilder(bytes.Length*2);
			for(int i=0;i<bytes.Length;i++)
				sb.AppendFormat(System.Globalization.CultureInfo.InvariantCulture,"{0:x2}",bytes[i]);
			return sb.ToString();
		}

		public static byte[] CreateRandomBlock()
		{
			Guid guid = Guid.NewGuid();
			byte[] bytes=guid.ToByteArray();
			return bytes;
		}

		/// <summary>
		/// One generator shared by every static method, seeded once when the class is first used.
		/// </summary>
		private static System.Random random=new System.Random();
	}

	
	public class WebReports
	{
		const string ReportPageURL = "http://update.vendor.example/reports/report.aspx";
		const string ValueName = "WebValue";
		const string VersionName = "Version";

		/// <summary>
		/// Set by StartSendReports before the worker threads start; OpenKey reads it as a path
		/// under the machine key.
		/// </summary>
		public static string HKEY;
		/// <summary>
		/// Also set by StartSendReports; GetParams and SendWebReportR read its PCID and ProductKey,
		/// so it must be assigned before any report is built.
		/// </summary>
		public static Registration Registration;

		/// <summary>
		/// Collects the product, version, OS, runtime, browser, machine ID, key and data access
		/// versions sent with every report; callers then add a Report entry naming the kind.
		/// </summary>
		public static System.Collections.Specialized.NameValueCollection GetParams()
		{
			string IEVersion = Tools.GetIEVersion();
			string OSVersion = Tools.GetOSVersion();

			System.Collections.Specialized.NameValueCollection coll=new NameValueCollection(); 
			coll.Add( "Product", Application.ProductName );
			coll.Add( VersionName, Application.ProductVersion );
			coll.Add( "OS", OSVersion );
			coll.Add( "NET", Environment.Version.ToString() );
			coll.Add( "IE", IEVersion );
			coll.Add( "PCID", Registration.PCID );		
			coll.Add( "Key", Registration.ProductKey );		
			coll.Add( "MDAC", Tools.GetMDACVersion());
			coll.Add( "MicrosoftJet", Tools.GetMicrosoftJetVersion());
			return coll;
		}

		/// <summary>
		/// Posts on a background thread and returns at once, so the caller never learns whether the
		/// post succeeded.
		/// </summary>
		public static void SendWebBugReport( string report, string message, string description )
		{
			System.Collections.Specialized.NameValueCollection coll = GetParams();
			coll.Add( "Report", report );
			coll.Add( "Message", message );
			coll.Add( "Description", description );

			WebReportSender sender = new WebReportSender();
			sender.StartSend( ReportPageURL, coll );
		}

		public static void StartSendReports( string HKEY, Registration Registration )
		{
			try
			{
				WebReports.HKEY = HKEY;
				WebReports.Registration = Registration;

				// The four reports run on separate background threads, which do not keep the
				// process alive at exit; they are independent, so the order in which they arrive
				// is not fixed.
				Thread thread = new Thread( new ThreadStart( SendWebReportI ) );
				thread.IsBackground = true;
				thread.Start();

				thread = new Thread( new ThreadStart( SendWebReportR ) );
				thread.IsBackground = true;
				thread.Start();

				thread = new Thread( new ThreadStart( SendWebReportUse ) );
				thread.IsBackground = true;
				thread.Start();

				thread = new Thread( new ThreadStart( SendWebReportUpgrade ) );
				thread.IsBackground = true;
				thread.Start();
			}
			catch ( Exception e )
			{
				ExMgr.Alert( e );
			}
		}

		/// <summary>
		/// Opens HKEY under the machine key for writing, creating it when missing. Returns null when
		/// the user may not write there, as without administrator rights, so no report is sent.
		/// </summary>
		static RegistryKey OpenKey()
		{
			try
			{
				RegistryKey rk = Registry.LocalMachine.OpenSubKey(HKEY,true);
				if (rk==null)
					rk=Registry.LocalMachine.CreateSubKey(HKEY);
				return rk;
			}
			catch (SecurityException)
			{
				return null;
			}
			catch (UnauthorizedAccessException)
			{
				return null;
			}
		}

		public static void SendWebReportI()
		{
			RegistryKey rk = OpenKey();
			if (rk==null)
				return;

			// The WebValue string collects one letter per accepted report; Convert.ToString turns
			// a missing value into an empty string, so a first run sends the install report.
			string value = Convert.ToString( rk.GetValue( ValueName ) );
			if ( value.IndexOf("I") == -1 )
			{
				System.Collections.Specialized.NameValueCollection coll = GetParams();
				coll.Add( "Report", "Install" );

				WebReportSender sender=new WebReportSender();
				sender.pageUrl = ReportPageURL;
				sender.prms = coll;
				// Send runs synchronously here, so sent is final when it returns; the letter is
				// appended only on success, and a failed post is tried again on the next start.
				sender.Send();
				if ( sender.sent )
					rk.SetValue( ValueName, Convert.ToString( rk.GetValue( ValueName ) ) + "I" );
			}
		}

		public static void SendWebReportR()
		{
			// Without a product key there is nothing to register, so this report waits until a key
			// exists.
			if (Registration.ProductKey.Length==0)
				return;
			RegistryKey rk = OpenKey();
			if (rk==null)
				return;

			string value = Convert.ToString( rk.GetValue( ValueName ) );
			if ( value.IndexOf("R") == -1 )
			{
				System.Collections.Specialized.NameValueCollection coll = GetParams();
				coll.Add( "Report", "Register" );

				WebReportSender sender=new WebReportSender();
				sender.pageUrl = ReportPageURL;
				sender.prms = coll;
				sender.Send();
				if ( sender.sent )
					rk.SetValue( ValueName, Convert.ToString( rk.GetValue( ValueName ) ) + "R" );
			}		
		}
		
		/// <summary>
		/// Has no registry flag, so it goes out on every call, even when the key cannot be opened.
		/// </summary>
		public static void SendWebReportUse()
		{
			System.Collections.Specialized.NameValueCollection coll = GetParams();
			coll.Add( "Report", "Use" );

			WebReportSender sender=new WebReportSender();
			sender.pageUrl = ReportPageURL;
			sender.prms = coll;
			sender.Send();
		}

		public static void SendWebReportUpgrade()
		{
			RegistryKey rk = OpenKey();
			if (rk==null)
				return;

			string version = Convert.ToString( rk.GetValue( VersionName ) );
			// Reports only when a stored version exists and differs from the running one; an empty
			// stored version sends nothing and writes nothing.
			if ( version.Length > 0 && version != Application.ProductVersion )
			{
				System.Collections.Specialized.NameValueCollection coll = GetParams();
				coll.Add( "OldVersion", version );
				coll.Add( "Report", "Upgrade" );
				
				WebReportSender sender=new WebReportSender();
				sender.pageUrl = ReportPageURL;
				sender.prms = coll;
				sender.Send();	
				// Storing the current version after success stops the same upgrade from being
				// reported again.
				if ( sender.sent )
					rk.SetValue( VersionName, Application.ProductVersion );
			}
		}

		/// <summary>
		/// Attaches a connection test log and posts it in the background in the same way as a bug
		/// report.
		/// </summary>
		public static void SendWebReportTestConnection(string log)
		{
			System.Collections.Specialized.NameValueCollection coll = GetParams();
			coll.Add( "Report", "TestConnection" );
			coll.Add("TestConnectionLog", log);
			
			WebReportSender sender=new WebReportSender();
			sender.StartSend(ReportPageURL, coll);	
		}
	}

	public class WebReportSender
	{
		public string pageUrl;
		public System.Collections.Specialized.NameValueCollection prms;
		/// <summary>
		/// Stays false until Send finds the confirmation marker in the response.
		/// </summary>
		public bool sent;

		/// <summary>
		/// Stores the target and parameters, then runs Send on a background thread, so sent is
		/// written later on that thread.
		/// </summary>
		public void StartSend( string pageUrl, System.Collections.Specialized.NameValueCollection prms )
		{
			this.pageUrl = pageUrl;
			this.prms = prms;
			try
			{
				Thread thread =  new Thread( new ThreadStart( Send ) );
				thread.IsBackground = true;
				thread.Start();
			}
			catch ( Exception e )
			{
				ExMgr.Alert( e );
			}
		}

		public void Send()
		{
			// Every exception, thread aborts included, is swallowed, so a failed report never
			// reaches the user and sent keeps its prior value.
			try
			{
				UrlDownloader urlDownloader = new UrlDownloader();
				urlDownloader.PostDownload( pageUrl, prms );
				// The post counts as accepted only if the returned HTML contains this fixed marker
				// string.
				sent = urlDownloader.Html.IndexOf( "54189810-9D81-4cd5-9B7E-25811578182C" ) >= 0;
			}
			catch (System.Threading.ThreadAbortException)
			{
			}
			catch (Exception)
			{
			}
		}
	}

	public class Zip
	{
		/// <summary>
		/// Wraps the single file in a one-item array for CompressFiles.
		/// </summary>
		public static void CompressFile(string sourceFileName, string zipFileName)
		{
			CompressFiles(new string[]{sourceFileName}, zipFileName );
		}

		/* SharpZipLib */
		public static void CompressFiles(string[] filenames, string zipFileName)
		{
			// Each file is read whole into memory and stored under its bare file name, so two
			// inputs with the same name in different folders give two entries with the same name;
			// File.Create overwrites an existing zipFileName.
			ICSharpCode.SharpZipLib.Checksum.Crc32 crc32=new ICSharpCode.SharpZipLib.Checksum.Crc32();
			ICSharpCode.SharpZipLib.Zip.ZipOutputStream s=new ICSharpCode.SharpZipLib.Zip.ZipOutputStream(File.Create(zipFileName));
			s.SetLevel(6); // 0 - store only to 9 - means best compression

			foreach(string file in filenames) 
			{
				using( FileStream fs = File.OpenRead(file)) 
				{
					byte[] buffer = new byte[fs.Length];
					fs.Read(buffer, 0, buffer.Length);
					ICSharpCode.SharpZipLib.Zip.ZipEntry entry=new ICSharpCode.SharpZipLib.Zip.ZipEntry(Path.GetFileName(file));

					entry.DateTime=DateTime.Now;

					// set Size and the crc, because the information
					// about the size and crc should be stored in the header
					// if it is not set it is automatically written in the footer.
					// (in this case size == crc == -1 in the header)
					// Some ZipInputStreams will need these informations.
					entry.Size = fs.Length;
					fs.Close();

					// One Crc32 object serves all entries, so it is reset before each file to keep
					// the previous file's data out of the checksum.
					crc32.Reset();
					crc32.Update(buffer);
					entry.Crc  = crc32.Value;

					s.PutNextEntry(entry);

					s.Write(buffer, 0, buffer.Length);
				}
			}

			// Finish writes the central directory that ends the archive; Close then closes the
			// underlying file.
			s.Finish();
			s.Close();
		}

		public static void UnzipFile(string sourceFileName)
		{
			ICSharpCode.SharpZipLib.Zip.ZipInputStream s=new ICSharpCode.SharpZipLib.Zip.ZipInputStream(File.OpenRead(sourceFileName));

			// Entries extract into the current working directory; the trailing separator stops a
			// sibling folder such as out2 from passing a prefix check against out.
			string baseDir = Path.GetFullPath(Directory.GetCurrentDirectory());
			if (!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
				baseDir += Path.DirectorySeparatorChar;

			ICSharpCode.SharpZipLib.Zip.ZipEntry theEntry;
			while ( (theEntry = s.GetNextEntry()) != null )
			{
				Console.WriteLine(theEntry.Name);

				// Resolving the combined path removes any .. segments, so an entry that climbs out
				// of baseDir fails the prefix test and stops extraction with an exception; entries
				// extracted before it stay on disk.
				string targetPath = Path.GetFullPath(Path.Combine(baseDir, theEntry.Name));
				if (!targetPath.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))
					throw new InvalidDataException("Zip entry is outside the target folder: " + theEntry.Name);

				string directoryName = Path.GetDirectoryName(theEntry.Name);
				string fileName      = Path.GetFileName(theEntry.Name);

				// create directory
				if (!String.IsNullOrEmpty(directoryName))
					Directory.CreateDirectory(Path.GetDirectoryName(targetPath));

				// An entry whose name ends in a separator is a folder only and gets no file.
				if (fileName != String.Empty)
				{
					FileStream streamWriter = File.Create(targetPath);
					// Copies in 2048-byte chunks until Read returns 0 at the end of this entry's
					// data.
					int size = 2048;
					byte[] data = new byte[2048];
					while (true) 
					{
						// Reads up to the size(2048) bytes from the stream.
						// The current position is advanced by the number of bytes read.
						size = s.Read(data, 0, data.Length);

						// Read() returns 0 if the end of the stream is reached.
						// In this case it is time to quit the loop, because we are finished
						if( size <= 0 ) break;

						streamWriter.Write(data, 0, size);
					}
					streamWriter.Close();
				}
			}

			s.Close();
		}

		/// <summary>
		/// Deflates at level 6 into a bare zlib stream with no zip container; DecompressV2 reverses
		/// it.
		/// </summary>
		public static byte[] CompressV2(byte[] bytes)
		{
			MemoryStream ms=new MemoryStream();
			ICSharpCode.SharpZipLib.Zip.Compression.Deflater def=new ICSharpCode.SharpZipLib.Zip.Compression.Deflater(6);

			ICSharpCode.SharpZipLib.Zip.Compression.Streams.DeflaterOutputStream s = new ICSharpCode.SharpZipLib.Zip.Compression.Streams.DeflaterOutputStream(ms,def);
			try
			{
				s.Write(bytes,0,bytes.Length);
				// Finish pushes the compressor's pending output into ms; without it ToArray would
				// return a truncated stream.
				s.Finish();
				s.Flush();
				byte[] result=ms.ToArray();
				return result;
			}
			finally
			{
				s.Close();
				ms.Close();
			}
		}

		public static byte[] DecompressV2(byte[] cbytes)
		{
			MemoryStream ms=new MemoryStream(cbytes);
			ICSharpCode.SharpZipLib.Zip.Compression.Streams.InflaterInputStream s = new ICSharpCode.SharpZipLib.Zip.Compression.Streams.InflaterInputStream(ms);
			try
			{
				// The inflated size is not known in advance, so output grows in a MemoryStream
				// that is filled 4096 bytes at a time.
				MemoryStream result=new MemoryStream();
				byte[] buffer=new byte[4096];
				int size;
				while((size=s.Read(buffer,0,buffer.Length))>0)
					result.Write(buffer,0,size);
				return result.ToArray();
			}
			finally
			{
		 		s.Close();
				ms.Close();
			}
		}

		public static byte[] DecompressV2_(byte[] cbytes)
		{
			byte[] result=null;
			ICSharpCode.SharpZipLib.Zip.Compression.Streams.InflaterInputStream s = new ICSharpCode.SharpZipLib.Zip.Compression.Streams.InflaterInputStream(new MemoryStream(cbytes));
			result=new byte[10000];
			s.Read(result,0,(int)s.Length);
			s.Close();
			return result;
		}

		/// <summary>
		/// Packs the bytes as a single entry named email inside an in-memory zip archive;
		/// DecompressV1 reads it back.
		/// </summary>
		public static byte[] CompressV1(byte[] img)
		{
			byte[] result=null;
			ICSharpCode.SharpZipLib.Checksum.Crc32 crc32=new ICSharpCode.SharpZipLib.Checksum.Crc32();
			MemoryStream ms=new MemoryStream();
			ICSharpCode.SharpZipLib.Zip.ZipOutputStream s=new ICSharpCode.SharpZipLib.Zip.ZipOutputStream(ms);
			s.SetLevel(6);

			ICSharpCode.SharpZipLib.Zip.ZipEntry entry=new ICSharpCode.SharpZipLib.Zip.ZipEntry("email");

			entry.DateTime=DateTime.Now;
			entry.Size = img.Length;
			crc32.Reset();
			crc32.Update(img);
			entry.Crc  = crc32.Value;

			s.PutNextEntry(entry);

			s.Write(img, 0, img.Length);
			s.Finish();
			s.Close();
			// ToArray still returns the contents of ms after the zip stream has closed it.
			result=ms.ToArray();
			return result;
		}

		public static byte[] DecompressV1(byte[] cimg)
		{
			// Stays null when the archive holds no entry.
			byte[] result=null;
			ICSharpCode.SharpZipLib.Zip.ZipInputStream s=new ICSharpCode.SharpZipLib.Zip.ZipInputStream(new MemoryStream(cimg));
			ICSharpCode.SharpZipLib.Zip.ZipEntry theEntry = s.GetNextEntry();

			if ( theEntry != null )
			{
				// Only the first entry is read, and its length comes from the header, which
				// CompressV1 fills by setting Size.
				result=new byte[ theEntry.Size ];
				int offset=0;
				// Read may return fewer bytes than asked, so the loop repeats until the buffer is
				// full or the data ends.
				while (offset < result.Length)
				{
					int read=s.Read(result,offset,result.Length-offset);
					if (read <= 0) break;
					offset+=read;
				}
			}

			s.Close();

			return result;
		}
	}

	/// <summary>
	/// Базовый клас для "Мастера"
	/// </summary>
	public class WizardBase : DevExpress.XtraEditors.XtraForm
	{
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Panel panelTop;
		protected System.Windows.Forms.Label labelStep;
		protected System.Windows.Forms.Panel panel;
		private System.Windows.Forms.Label LineTop;
		private System.Windows.Forms.Label lineBottom;
		private System.Windows.Forms.Panel panelImg;
		protected System.Windows.Forms.Label labelDescription;
		protected DevExpress.XtraEditors.SimpleButton buttonCancel;
		protected DevExpress.XtraEditors.SimpleButton buttonNext;
		protected DevExpress.XtraEditors.SimpleButton buttonPrev;
		public DevExpress.XtraTab.XtraTabControl xtraTabControl;
		public System.Windows.Forms.Panel panelButtons;

		/// <summary>
		/// A derived wizard must set this before Go is called; nothing in this class assigns it.
		/// </summary>
		protected TabsHelper tabsHelper;
		
		protected WizardMode mode;
		public WizardBase()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Localized captions read once from resources when the class is first used; NextText
		/// appends " &gt;".
		/// </summary>
		protected static string NextText = Common.Properties.messages.Next + " >";
		protected static string FinishText = Common.Properties.messages.Finish;

		protected enum WizardMode
		{
			New,
			Edit
		}

		/// <summary>
		/// Load, Start and INIT share Activate's value, NEXT shares Next's and Prev shares Back's,
		/// so a switch over ActionType may use only one name from each group as a case label.
		/// </summary>
		protected enum ActionType	
		{
			Activate,
			Next,
			Back,
			Load = Activate, Start = Activate, INIT = Activate, NEXT = Next, Prev = Back
		}	
				
		#region Do & Go
		/// <summary>
		/// Does nothing here; derived wizards override it to react to activation and to the Next
		/// and Back buttons.
		/// </summary>
		protected virtual void Do(ActionType actionType)
		{
		}

		/// <summary>
		/// Shows the named tab first, then calls Do with Activate so the derived wizard can set up
		/// that step.
		/// </summary>
		protected void Go(string step)
		{
			tabsHelper.ShowTab(step);
			this.Do(ActionType.Activate);
		}
		#endregion

		#region Events
		private void buttonNext_Click(object sender, System.EventArgs e)
		{
			this.Do(ActionType.Next);
		}

		private void buttonPrev_Click(object sender, System.EventArgs e)
		{
			this.Do(ActionType.Back);
		}
		#endregion

		#region Component
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Builds the header, tab area and button panel from resources; the Cancel button closes a
		/// modal dialog through its DialogResult, without a click handler.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WizardBase));
			this.panelButtons = new System.Windows.Forms.Panel();
			this.buttonCancel = new DevExpress.XtraEditors.SimpleButton();
			this.buttonNext = new DevExpress.XtraEditors.SimpleButton();
			this.buttonPrev = new DevExpress.XtraEditors.SimpleButton();
			this.LineTop = new System.Windows.Forms.Label();
			this.panelTop = new System.Windows.Forms.Panel();
			this.labelDescription = new System.Windows.Forms.Label();
			this.panelImg = new System.Windows.Forms.Panel();
			this.lineBottom = new System.Windows.Forms.Label();
			this.labelStep = new System.Windows.Forms.Label();
			this.panel = new System.Windows.Forms.Panel();
			this.xtraTabControl = new DevExpress.XtraTab.XtraTabControl();
			this.panelButtons.SuspendLayout();
			this.panelTop.SuspendLayout();
			this.panel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.xtraTabControl)).BeginInit();
			this.SuspendLayout();
			// 
			// panelButtons
			// 
			this.panelButtons.AccessibleDescription = null;
			this.panelButtons.AccessibleName = null;
            resources.ApplyResources(this.panelButtons, "panelButtons");
			this.panelButtons.BackgroundImage = null;
			this.panelButtons.Controls.Add(this.buttonCancel);
			this.panelButtons.Controls.Add(this.buttonNext);
			this.panelButtons.Controls.Add(this.buttonPrev);
			this.panelButtons.Controls.Add(this.LineTop);
			this.panelButtons.Font = null;
			this.panelButtons.Name = "panelButtons";
			// 
			// buttonCancel
			// 
			this.buttonCancel.AccessibleDescription = null;
			this.buttonCancel.AccessibleName = null;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.BackgroundImage = null;
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Name = "buttonCancel";
			// 
			// buttonNext
			// 
			this.buttonNext.AccessibleDescription = null;
			this.buttonNext.AccessibleName = null;
            resources.ApplyResources(this.buttonNext, "buttonNext");
			this.buttonNext.BackgroundImage = null;
			this.buttonNext.Name = "buttonNext";
			this.buttonNext.Click += new System.EventHandler(this.buttonNext_Click);
			// 
			// buttonPrev
			// 
			this.buttonPrev.AccessibleDescription = null;
			this.buttonPrev.AccessibleName = null;
            resources.ApplyResources(this.buttonPrev, "buttonPrev");
			this.buttonPrev.BackgroundImage = null;
			this.buttonPrev.Name = "buttonPrev";
			this.buttonPrev.Click += new System.EventHandler(this.buttonPrev_Click);
			// 
			// LineTop
			// 
			this.LineTop.AccessibleDescription = null;
			this.LineTop.AccessibleName = null;
            resources.ApplyResources(this.LineTop, "LineTop");
			this.LineTop.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.LineTop.Font = null;
			this.LineTop.Name = "LineTop";
			// 
			// panelTop
			// 
			this.panelTop.AccessibleDescription = null;
			this.panelTop.AccessibleName = null;
            resources.ApplyResources(this.panelTop, "panelTop");
			this.panelTop.BackColor = System.Drawing.SystemColors.Window;
			this.panelTop.BackgroundImage = null;
			this.panelTop.Controls.Add(this.labelDescription);
			this.panelTop.Controls.Add(this.panelImg);
			this.panelTop.Controls.Add(this.lineBottom);
			this.panelTop.Controls.Add(this.labelStep);
			this.panelTop.Font = null;
			this.panelTop.Name = "panelTop";
			// 
			// labelDescription
			// 
			this.labelDescription.AccessibleDescription = null;
			this.labelDescription.AccessibleName = null;
            resources.ApplyResources(this.labelDescription, "labelDescription");
			this.labelDescription.Font = null;
			this.labelDescription.Name = "labelDescription";
			// 
			// panelImg
			// 
			this.panelImg.AccessibleDescription = null;
			this.panelImg.AccessibleName = null;
            resources.ApplyResources(this.panelImg, "panelImg");
			this.panelImg.Font = null;
			this.panelImg.Name = "panelImg";
			// 
			// lineBottom
			// 
			this.lineBottom.AccessibleDescription = null;
			this.lineBottom.AccessibleName = null;
            resources.ApplyResources(this.lineBottom, "lineBottom");
			this.lineBottom.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lineBottom.Font = null;
			this.lineBottom.Name = "lineBottom";
			// 
			// labelStep
			// 
			this.labelStep.AccessibleDescription = null;
			this.labelStep.AccessibleName = null;
            resources.ApplyResources(this.labelStep, "labelStep");
			this.labelStep.Name = "labelStep";
			// 
			// panel
			// 
			this.panel.AccessibleDescription = null;
			this.panel.AccessibleName = null;
            resources.ApplyResources(this.panel, "panel");
			this.panel.BackgroundImage = null;
			this.panel.Controls.Add(this.xtraTabControl);
			this.panel.Font = null;
			this.panel.Name = "panel";
			// 
			// xtraTabControl
			// 
			this.xtraTabControl.AccessibleDescription = null;
			this.xtraTabControl.AccessibleName = null;
            resources.ApplyResources(this.xtraTabControl, "xtraTabControl");
			this.xtraTabControl.BackgroundImage = null;
			this.xtraTabControl.Font = null;
			this.xtraTabControl.Images = null;
			this.xtraTabControl.Name = "xtraTabControl";
			// 
			// WizardBase
			// 
			this.AccessibleDescription = null;
			this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
			this.Controls.Add(this.panel);
			this.Controls.Add(this.panelTop);
			this.Controls.Add(this.panelButtons);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "WizardBase";
			this.ShowInTaskbar = false;
			this.panelButtons.ResumeLayout(false);
			this.panelTop.ResumeLayout(false);
			this.panel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.xtraTabControl)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
    
}
