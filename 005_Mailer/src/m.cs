using System;
using System.Globalization;

namespace Mailer
{
	/// <summary>
	/// The program's globals, created once at start by <see cref="Program.Main"/>.
	/// </summary>
	public class m
	{
		/// <summary>
		/// Not set by Init; RecipientsWizard uses it as the owner of its dialogs.
		/// </summary>
		public static MainForm MainForm;
		public static Settings Settings;
		public static Campaigns Campaigns;
		public static ContactLists.Lists Lists;
		public static ContactLists.ListManager listManager;
		public static Common.DBSources DBSources;
		public static Queries Queries;
		public static Common.Databases Databases;
		public static Scripts Scripts;
		public static Network.SMTP.Mailer Mailer;
		public static Common.Registration Registration;
		public static Common.SendingResults SendingResults;
		public static Log Log;
		public static RecipientsWizard RecipientsWizard;
		public static TrackProxy TrackProxy;

		/// <summary>
		/// What a trial may send in one session.
		/// </summary>
		public static int EmailsPerSessionLimit = 50;
		public static string HKEY = @"Software\Mailer";
		// The product's web site and support address are not known here.
		public static string HomePage = "";
		public static string SupportEmail = "";
		/// <summary>
		/// {0} takes the path of the database file.
		/// </summary>
		public static string cnstringTemplate = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source={0}";
		public static CultureInfo cultureInfo = CultureInfo.InvariantCulture;
		/// <summary>
		/// Taken when the class's static fields are initialised; later changes to the thread's
		/// culture do not reach it.
		/// </summary>
		public static CultureInfo cultureInfoTracking = CultureInfo.CurrentCulture;

		/// <summary>
		/// Creates the globals that the program's parts use.
		/// </summary>
		public static void Init()
		{
			// Settings must load first because a later step reads Settings.OptInList.
			Settings = Settings.Load(FileNames.Settings);
			Registration = new Common.Registration();
			SendingResults = new Common.SendingResults();
			Log = new Log(FileNames.Log);
			Mailer = new Network.SMTP.Mailer();
			// One Lists instance serves both this class and StaticLists.
			ContactLists.StaticLists.Lists = Lists = new ContactLists.Lists(FileNames.ContactsDatabases, FileNames.TemplDatabaseFileName, Folders.Data);
			listManager = ContactLists.StaticLists.ListManager;
			DBSources = Common.DBSources.Deserialize(FileNames.DataSources);
			Queries = Queries.Deserialize(FileNames.Queries);
			Databases = Common.Databases.Deserialize(FileNames.Databases);
			Scripts = Scripts.Deserialize(FileNames.Scripts);
			TrackProxy = new TrackProxy();
			Campaigns = Campaigns.Deserialize(FileNames.Campaigns);
			Campaigns.Init();
			// These hooks bind to this Campaigns instance, so it must be loaded first; replacing
			// it later leaves them on the old one.
			Scripts.isUsed = Campaigns.OnUsedScript;
			Lists.isUsed = Campaigns.OnUsedRecipientSource;
			Lists.isUsedByOptIn = Settings.OptInList.OnUsedList;
			RecipientsWizard = new RecipientsWizard();
		}

		public static void Register()
		{
			new Common.RegistrationDlg().Open(Registration);
		}
	}
}
