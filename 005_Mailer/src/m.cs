using System;
using System.Globalization;

namespace Mailer
{
	/// <summary>
	/// The program's globals, created once at start by <see cref="Program.Main"/>.
	/// </summary>
	public class m
	{
		public static MainForm MainForm;
		public static Settings Settings;
		public static Network.SMTP.Mailer Mailer;
		public static Common.Registration Registration;
		public static Common.SendingResults SendingResults;
		public static Log Log;

		/// <summary>
		/// What a trial may send in one session.
		/// </summary>
		public static int EmailsPerSessionLimit = 50;
		public static string HKEY = @"Software\LiveSoftware\Mailer";
		public static string HomePage = "http://www.livesoftware.example";
		public static string SupportEmail = "support@livesoftware.example";
		public static string cnstringTemplate = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source={0}";
		public static CultureInfo cultureInfo = CultureInfo.InvariantCulture;
		public static CultureInfo cultureInfoTracking = CultureInfo.CurrentCulture;
		public static ContactLists.Lists Lists;
		public static ContactLists.ListManager listManager;

		/// <summary>
		/// Creates the globals that the program's parts use.
		/// </summary>
		public static void Init()
		{
			Settings = Settings.Load(FileNames.Settings);
			Registration = new Common.Registration();
			SendingResults = new Common.SendingResults();
			Log = new Log(FileNames.Log);
			Mailer = new Network.SMTP.Mailer();
			ContactLists.StaticLists.Lists = Lists = new ContactLists.Lists(FileNames.ContactsDatabases, FileNames.TemplDatabaseFileName, Folders.Data);
			listManager = ContactLists.StaticLists.ListManager;
		}

		public static void Register()
		{
			new Common.RegistrationDlg().Open(Registration);
		}
	}
}
