/*
 * Resolves the full paths of the mailer's data files once, in a static constructor, and keeps them
 * in public static fields. Working files live in the per-user folder from Folders.Data. Template
 * databases, the results XML, the user image and the help file are taken from the application's
 * install directory instead. The first read of any field here also runs the Folders static
 * constructor, which creates the data folders.
 */
using System;
using System.IO;
using System.Windows.Forms;

#pragma warning disable 1591

namespace Mailer
{
	public class FileNames
	{
		public static string	TemplDatabaseFileName;
		public static string	TemplTrackingFileName;
		public static string	ContactsDatabases;
		public static string	Log;
		public static string	Tracking;
		public static string	Databases;
		public static string	Settings;
		public static string	Scripts;
		public static string	Campaigns;
		public static string	Queries;
		public static string	DataSources;
		public static string	Accounts;
		public static string	TableViewInfo;
		public static string	CustomRulesSettings;
		public static string	SendingResultsTemplate;
		public static string	SendingResultsXml;
		public static string	LogTemplate;
		public static string	UserImage;
		public static string	Help;

		/// <summary>
		/// The constructor only builds path strings and never checks whether the files exist. The
		/// TemplDatabaseFileName path starts from AppDomain.CurrentDomain.BaseDirectory, while the
		/// other install-side paths start from Application.StartupPath.
		/// </summary>
		static FileNames()
		{
			TemplDatabaseFileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "ContactLists.mdb");
			TemplTrackingFileName = Path.Combine(Application.StartupPath, "data", "Tracking.mdb");
			// Reading Folders.Data here is what makes sure the per-user Mailer folder exists
			// before any of these paths are used.
			ContactsDatabases	= Path.Combine(Folders.Data, "ContactsDatabase.bin");
			Log					= Path.Combine(Folders.Data, "log.mdb");
			Tracking			= Path.Combine(Folders.Data, "Tracking.mdb");
			Databases			= Path.Combine(Folders.Data, "databases.bin");
			Settings			= Path.Combine(Folders.Data, "settings.ini");
			Scripts				= Path.Combine(Folders.Data, "scripts.bin");
			Campaigns			= Path.Combine(Folders.Data, "campaigns.bin");
			Queries				= Path.Combine(Folders.Data, "queries.bin");
			DataSources			= Path.Combine(Folders.Data, "DBSources.soap");
			Accounts			= Path.Combine(Folders.Data, "Accounts.bin");
			TableViewInfo		= Path.Combine(Folders.Data, "ListTableSettings.bin");
			CustomRulesSettings = Path.Combine(Folders.Data, "CustomRulesSettings.bin");
			SendingResultsTemplate = Path.Combine(Application.StartupPath, "data", "SendingResults.mdb");
			SendingResultsXml		= Path.Combine(Application.StartupPath, "data", "SendingResults.Xml");	
			LogTemplate			= Path.Combine(Application.StartupPath, "data", "log.mdb");
			UserImage			= Path.Combine(Application.StartupPath, "data", "User Image.JPG");

			// The help file path sits directly in the startup directory, not in its data
			// subfolder.
			Help				= Path.Combine(Application.StartupPath, "fede.chm");
		}
	}
}
