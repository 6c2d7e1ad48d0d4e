using System;
using System.IO;
using System.Xml.Serialization;

namespace Mailer
{
	/// <summary>
	/// The Mailer's settings, kept as XML in FileNames.Settings so that a user can edit them.
	/// </summary>
	public class Settings
	{
		public Network.SMTP.SMTPSettings SMTPSettings = new Network.SMTP.SMTPSettings();
		[XmlArrayItem(typeof(FromItem))]
		public FromList FromList = new FromList();
		public OptInList OptInList = new OptInList();
		public string testEmailCollection = "";
		public bool SortEmails = false;
		public bool ShowWizardWhenStartApp = true;
		public bool LoadResourcesIntoMessage = true;
		public bool DeleteScriptFromHtml = true;

		public string TrackingServiceUrl = "http://localhost:8080";
		public bool TrackEnabled = false;
		public bool TrackUseUserDomain = false;
		public string TrackUserDomain = "";
		public bool TrackUseAutoDomain = true;
		public string AutoDomain = "";
		public string EndDate = "";
		public int Plan = 0;
		public bool IsTrackSettingsOK = false;

		[XmlIgnore]
		public string FileName;

		/// <summary>
		/// Reads the settings from fileName; a missing or unreadable file gives the defaults.
		/// </summary>
		public static Settings Load(string fileName)
		{
			Settings settings = null;
			if (File.Exists(fileName))
			{
				try
				{
					using (StreamReader reader = new StreamReader(fileName))
						settings = (Settings)new XmlSerializer(typeof(Settings)).Deserialize(reader);
				}
				catch (Exception ex)
				{
					Common.ExMgr.Alert(ex);
				}
			}
			if (settings == null)
				settings = new Settings();
			settings.FileName = fileName;
			return settings;
		}

		public void Save()
		{
			lock (this)
			{
				using (StreamWriter writer = new StreamWriter(FileName))
					new XmlSerializer(typeof(Settings)).Serialize(writer, this);
			}
		}
	}
}
