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
			Form form = VerifierApp::VerifierPro.Program.Start();
			form.Show();
			Application.DoEvents();
			Assert.True(form.Visible);
			form.Close();
		}
	}
}
