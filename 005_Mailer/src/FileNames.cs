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
		public static string	Help;

		/// <summary>
		/// Reads Folders.Data, which triggers the Folders constructor, so the per-user folders
		/// exist before these paths are used.
		/// </summary>
		static FileNames()
		{
			// Files under StartupPath are shipped with the program next to the executable. Files
			// under Folders.Data are the per-user copies and settings.
			TemplDatabaseFileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "ContactLists.mdb");
			TemplTrackingFileName = Application.StartupPath + @"\data\Tracking.mdb";
			ContactsDatabases	= Folders.Data + @"\ContactsDatabase.bin";
			Log					= Folders.Data + @"\log.mdb";
			Tracking			= Folders.Data + @"\Tracking.mdb";
			Databases			= Folders.Data + @"\databases.bin";
			Settings			= Folders.Data + @"\settings.ini";
			Scripts				= Folders.Data + @"\scripts.bin";
			Campaigns			= Folders.Data + @"\campaigns.bin";
			Queries				= Folders.Data + @"\queries.bin";
			DataSources			= Folders.Data + @"\DBSources.soap";
			Accounts			= Folders.Data + @"\Accounts.bin";
			TableViewInfo		= Folders.Data + @"\ListTableSettings.bin";
			CustomRulesSettings = Folders.Data + @"\CustomRulesSettings.bin";
			SendingResultsTemplate = Application.StartupPath + @"\data\SendingResults.mdb";
			SendingResultsXml		= Application.StartupPath + @"\data\SendingResults.Xml";	

			// Unlike the paths above, this one is outside the data subfolder.
			Help				= Application.StartupPath + "\\fede.chm";
		}
	}
}
