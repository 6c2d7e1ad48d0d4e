using System;
using System.IO;
using System.Xml.Serialization;
using Network.SMTP;

namespace VerifierPro
{
	/// <summary>
	/// VerifierPro's settings, kept as XML in FileName so that a user can edit them. DNSServer of
	/// SMTPSettings is the server asked for MX records ("address:port").
	/// </summary>
	public class Settings
	{
		public SMTPSettings SMTPSettings = new SMTPSettings{ SendingMode = SendingMode.RcptOnly };
		public bool DontCheckGoodEmailsWithin = false;
		public int DontCheckGoodEmailsWithinDays = 30;
		public bool DontCheckBadEmailsWithin = false;
		public int DontCheckBadEmailsWithinDays = 30;
		public bool SkipJustBlocked = true;
		public bool DisableVisibility = false;

		[XmlIgnore]
		public string FileName;

		public void Save()
		{
			using( StreamWriter sw = new StreamWriter( FileName ) )
				new XmlSerializer( typeof( Settings ) ).Serialize( sw, this );
		}

		/// <summary>
		/// A missing file gives the defaults, written at once for the user to edit.
		/// </summary>
		public static Settings Load( string fileName )
		{
			Settings settings = new Settings();
			if( File.Exists( fileName ) )
				using( StreamReader sr = new StreamReader( fileName ) )
					settings = (Settings)new XmlSerializer( typeof( Settings ) ).Deserialize( sr );
			settings.FileName = fileName;
			if( !File.Exists( fileName ) )
				settings.Save();
			return settings;
		}
	}
}
