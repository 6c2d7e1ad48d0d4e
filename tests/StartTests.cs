extern alias MailerApp;
extern alias VerifierApp;
using System.Windows.Forms;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Each program's start, done the way its Main does it.
	/// </summary>
	[Collection("Mailer")]
	public class StartTests
	{
		[Fact]
		public void MailerStarts()
		{
			// MailerHost starts the program once, as Main does, for every Mailer test.
			Form form = MailerHost.MainForm;
			Application.DoEvents();
			Assert.True(form.Visible);
		}

		[Fact]
		public void VerifierProStarts()
		{
			// Here both programs share one process and the shared libraries' statics: the Mailer's
			// come back after.
			Assert.NotNull(MailerHost.MainForm);
			ContactLists.Lists mailerLists = ContactLists.StaticLists.Lists;
			Common.SendingResults results = Common.StaticCommon.SendingResults;
			Form form = VerifierApp::VerifierPro.Program.Start();
			form.Show();
			Application.DoEvents();
			Assert.True(form.Visible);
			form.Close();
			ContactLists.StaticLists.MainForm = Common.StaticCommon.MainForm = MailerHost.MainForm;
			Common.StaticCommon.SendingResults = results;
			Common.DBSource.Verifier = false;
			ContactLists.StaticLists.Lists = mailerLists;
			mailerLists.Open(mailerLists.ContactsDatabases.Current);
		}
	}
}
