using System;
using System.IO;
using Common;
using ContactLists;
using Network.SMTP;

namespace VerifierPro
{
	/// <summary>
	/// The program's globals, created once at start by <see cref="Program.Main"/>. Their files are
	/// kept in Folder, under the user's application data.
	/// </summary>
	public class m
	{
		public static MainForm MainForm;
		public static Settings Settings;
		public static SendingResults SendingResults;
		public static DirectMailer DirectMailer;
		public static Log Log;
		public static Registration Registration;
		public static DomainRules DomainRules;
		public static string Folder;
		public static string HomePage = "";
		public static string SupportEmail = "";
		/// <summary>
		/// Addresses a trial may verify in one run.
		/// </summary>
		public const int EmailsPerSessionLimit = 50;

		/// <summary>
		/// Creates the globals that the program's parts use.
		/// </summary>
		public static void Init()
		{
			Folder = Path.Combine( Environment.GetFolderPath( Environment.SpecialFolder.ApplicationData ), "VerifierPro" );
			Directory.CreateDirectory( Folder );
			Settings = Settings.Load( Path.Combine( Folder, "Settings.xml" ) );
			SendingResults = StaticCommon.SendingResults = new SendingResults();
			DirectMailer = new DirectMailer();
			Log = new Log( Path.Combine( Folder, "Log.txt" ) );
			Registration = new Registration();
			DomainRules = DomainRules.Deserialize( Path.Combine( Folder, "DomainRules.bin" ) );
			DBSource.Verifier = true;
			StaticLists.Lists = new Lists( Path.Combine( Folder, "ContactsDatabases.bin" ), Path.Combine( AppDomain.CurrentDomain.BaseDirectory, "data", "ContactLists.mdb" ), Folder );
		}

		public static void Register()
		{
			using( RegistrationDlg dlg = new RegistrationDlg() )
				dlg.Open( Registration );
		}
	}
}
