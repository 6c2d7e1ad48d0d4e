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
			MailerHost.Init();
			Form form = MailerApp::Mailer.Program.Start();
			form.Show();
			Application.DoEvents();
			Assert.True(form.Visible);
			form.Close();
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
