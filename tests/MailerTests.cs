extern alias MailerApp;
using System;
using System.IO;
using System.Windows.Forms;
using MailerApp::Mailer;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The Mailer started once as Program.Start does it, with its data folder in a temporary home
	/// and the shipped templates read from the tests' own data folder.
	/// </summary>
	public static class MailerHost
	{
		public static string Home;
		public static MainForm MainForm;

		static MailerHost()
		{
			Home = Path.Combine(Path.GetTempPath(), "mailer-" + Guid.NewGuid().ToString("N"));
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Home);
			string data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");
			FileNames.TemplDatabaseFileName = Path.Combine(data, "ContactLists.mdb");
			FileNames.TemplTrackingFileName = Path.Combine(data, "Tracking.mdb");
			FileNames.SendingResultsTemplate = Path.Combine(data, "SendingResults.mdb");
			FileNames.LogTemplate = Path.Combine(data, "log.mdb");
			Settings settings = Settings.Load(FileNames.Settings);
			settings.ShowWizardWhenStartApp = false;
			settings.Save();
			MainForm = Program.Start();
		}

		public static void Init()
		{
		}
	}
}
