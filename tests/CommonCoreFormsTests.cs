using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Common;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The common core's jobs that need ErrorDlg, Dialogs and StaticCommon: error details,
	/// saving sending results, registration, packaging an HTML message.
	/// </summary>
	public class CommonCoreFormsTests
	{
		/// <summary>
		/// Runs act on each timer tick while modal dialogs are up; act returns true when done.
		/// </summary>
		private static Timer Drive(Func<bool> act)
		{
			Timer timer = new Timer { Interval = 100 };
			timer.Tick += delegate { if (act()) timer.Stop(); };
			timer.Start();
			return timer;
		}

		private static T Open<T>() where T : Form
		{
			return Application.OpenForms.OfType<T>().FirstOrDefault();
		}

		[Fact]
		public void UnexpectedErrorShowsErrorDlgWithItsDetails()
		{
			string message = null, details = null;
			Drive(delegate
			{
				ExceptionDlg exceptionDlg = Open<ExceptionDlg>();
				ErrorDlg errorDlg = Open<ErrorDlg>();
				if (exceptionDlg != null)
				{
					details = exceptionDlg.Controls.OfType<TextBox>().First().Text;
					exceptionDlg.Close();
				}
				else if (errorDlg != null && message == null)
				{
					message = errorDlg.Controls["textBoxMessage"].Text;
					errorDlg.BeginInvoke((Action)((Button)errorDlg.Controls["buttonException"]).PerformClick);
				}
				else if (errorDlg != null && details != null)
				{
					errorDlg.Close();
					return true;
				}
				return false;
			});
			try
			{
				throw new InvalidOperationException("Disk full");
			}
			catch (Exception e)
			{
				ExMgr.Error("Fatal sending error.", e);
			}
			Assert.Equal("Fatal sending error.", message);
			Assert.Contains("System.InvalidOperationException: Disk full", details);
			Assert.Contains(nameof(UnexpectedErrorShowsErrorDlgWithItsDetails), details);
		}

		[Fact]
		public void SendingResultsThatCanNotBeSavedSayWhy()
		{
			string message = null;
			Drive(delegate
			{
				ErrorDlg errorDlg = Open<ErrorDlg>();
				if (errorDlg == null)
					return false;
				message = errorDlg.Controls["textBoxMessage"].Text;
				errorDlg.Close();
				return true;
			});
			// Nothing loaded, so there is no file to save to.
			new SendingResults().Save();
			Assert.Equal("Can't save sending results: ", message);
		}

		[Fact]
		public void RegistrationRefusesTheKeyAndTheProductStaysTrial()
		{
			// As Program sets it: the main window, whose thread shows the thread-safe boxes.
			StaticCommon.MainForm = new Form();
			StaticCommon.MainForm.Show();
			Registration registration = new Registration();
			bool clicked = false, refused = false, stillOpen = false;
			Drive(delegate
			{
				RegistrationDlg dlg = Open<RegistrationDlg>();
				Form warning = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "Warning");
				if (warning != null)
				{
					refused = true;
					warning.Close();
				}
				else if (dlg != null && !clicked)
				{
					clicked = true;
					dlg.Controls["textBoxName"].Text = "Ann Lee";
					dlg.Controls["textBoxKey"].Text = "ABCD-EFGH-1234\r\n";
					dlg.BeginInvoke((Action)((Button)dlg.Controls["buttonOK"]).PerformClick);
				}
				else if (dlg != null && refused)
				{
					stillOpen = dlg.Visible;
					dlg.Close();
					return true;
				}
				return false;
			});
			new RegistrationDlg().Open(registration);
			StaticCommon.MainForm.Close();
			Assert.True(refused);
			Assert.True(stillOpen);
			Assert.Equal("ABCD-EFGH-1234", registration.ProductKey);
			Assert.False(registration.Registered);
			Assert.True(registration.IsTrial);
		}

		[Fact]
		public void HtmlMessageIsPackagedWithItsImages()
		{
			string source = Path.Combine(Path.GetTempPath(), "htmlbuilder-src-" + Guid.NewGuid().ToString("N"));
			string target = source.Replace("-src-", "-msg-");
			Directory.CreateDirectory(Path.Combine(source, "img"));
			File.WriteAllBytes(Path.Combine(source, "img", "logo.png"), new byte[] { 137, 80, 78, 71 });
			HtmlEditorDocument document = new HtmlEditorDocument();
			document.BaseUrl = source + "/";
			document.Html = "<html><body><img src=\"img/logo.png\"><script>track()</script><table><tbody><tr><td>Hi</td></tr></tbody></table></body></html>";
			try
			{
				new HTMLBuilder(target, document, true).SaveSource();

				Assert.Equal(new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes(Path.Combine(target, "logo.png")));
				Assert.Equal("<html><body><img src=\"logo.png\"><table><tr><td>Hi</td></tr></table></body></html>", File.ReadAllText(Path.Combine(target, "Message.htm")));
				Assert.Equal(Path.Combine(target, "logo.png"), document.NewFilesNameList[0]);
				Assert.False(Directory.Exists(target + "_"));

				// An image named only in a style's url() is copied too.
				document = new HtmlEditorDocument();
				document.BaseUrl = source + "/";
				document.Html = "<html><body><ul style=\"list-style-image:url(img/logo.png)\"><li>Hi</li></ul></body></html>";
				new HTMLBuilder(target, document, true).SaveSource();
				Assert.True(File.Exists(Path.Combine(target, "logo.png")));
			}
			finally
			{
				Directory.Delete(source, true);
				if (Directory.Exists(target))
					Directory.Delete(target, true);
			}
		}
	}
}
