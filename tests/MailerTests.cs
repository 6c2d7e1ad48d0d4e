extern alias MailerApp;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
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
			AppDomain.CurrentDomain.ProcessExit += delegate { try { Directory.Delete(Home, true); } catch (IOException) {} };
			string data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");
			FileNames.TemplTrackingFileName = Path.Combine(data, "Tracking.mdb");
			FileNames.SendingResultsTemplate = Path.Combine(data, "SendingResults.mdb");
			FileNames.LogTemplate = Path.Combine(data, "log.mdb");
			Settings settings = Settings.Load(FileNames.Settings);
			settings.ShowWizardWhenStartApp = false;
			settings.Save();
			MainForm = Program.Start();
			MainForm.Show();
		}


		/// <summary>
		/// Runs action on the first visible form of type T once it opens (inside its modal loop).
		/// </summary>
		public static void Answer<T>(Action<T> action) where T : Form
		{
			Answer(f => f is T, f => action((T)f));
		}

		public static void Answer(Func<Form, bool> match, Action<Form> action)
		{
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
			timer.Tick += delegate
			{
				Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && match(f));
				if (form == null)
					return;
				timer.Stop();
				timer.Dispose();
				action(form);
			};
			timer.Start();
		}

		/// <summary>
		/// Answers the next message box with the button of that text; hands on its text.
		/// </summary>
		public static void AnswerBox(string button, Action<string> text = null)
		{
			Answer(f => f.GetType().Name == "MessageBoxForm", f =>
			{
				if (text != null)
					text(Get<string>(f, "msgbox_text"));
				Get<Button[]>(f, "buttons").First(b => b != null && b.Text.Replace("&", "") == button).PerformClick();
			});
		}

		public static T Get<T>(object owner, string name)
		{
			return DataTests.Get<T>(owner, name);
		}

		public static void Click(object owner, string name)
		{
			Get<Button>(owner, name).PerformClick();
		}

		public static void Wait(Func<bool> done, int seconds = 60)
		{
			for (DateTime until = DateTime.Now.AddSeconds(seconds); !done() && DateTime.Now < until; )
			{
				Application.DoEvents();
				Thread.Sleep(20);
			}
			Assert.True(done());
		}
	}
}

namespace Tests
{
	/// <summary>
	/// An SMTP server (aiosmtpd) on a loopback address: it keeps each recipient's messages in a
	/// file named by the address, logs every RCPT and answers 451 to addresses starting "later".
	/// </summary>
	public class SmtpServer : IDisposable
	{
		const string Script = @"
import sys, os
from aiosmtpd.controller import Controller
host, port, out = sys.argv[1], int(sys.argv[2]), sys.argv[3]
class H:
    async def handle_RCPT(self, server, session, envelope, address, options):
        open(os.path.join(out, 'rcpt.log'), 'a').write(address + '\n')
        if address.startswith('later'):
            return '451 4.7.1 Try again later'
        envelope.rcpt_tos.append(address)
        return '250 OK'
    async def handle_DATA(self, server, session, envelope):
        for r in envelope.rcpt_tos:
            open(os.path.join(out, r), 'ab').write(envelope.original_content)
        return '250 OK'
c = Controller(H(), hostname=host, port=port)
c.start()
print('ready', flush=True)
sys.stdin.read()
c.stop()
";
		Process process;
		public string Folder;
		public int Port;

		public SmtpServer(string host = "127.0.0.1", int port = 0)
		{
			if (port == 0)
			{
				TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
			}
			Port = port;
			Folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			Directory.CreateDirectory(Folder);
			string script = Path.Combine(Folder, "server.py");
			File.WriteAllText(script, Script);
			process = Process.Start(new ProcessStartInfo("/usr/bin/python3", script + " " + host + " " + port + " " + Folder)
				{ UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true });
			Assert.Equal("ready", process.StandardOutput.ReadLine());
		}

		public string Received(string address)
		{
			string path = Path.Combine(Folder, address);
			return File.Exists(path) ? File.ReadAllText(path) : null;
		}

		public string[] Rcpts
		{
			get
			{
				string path = Path.Combine(Folder, "rcpt.log");
				return File.Exists(path) ? File.ReadAllLines(path) : new string[0];
			}
		}

		public void Dispose()
		{
			process.StandardInput.Close();
			if (!process.WaitForExit(5000))
				process.Kill();
			Directory.Delete(Folder, true);
		}
	}

	/// <summary>
	/// Campaigns made, sent and reported from the main window, against SMTP servers on loopback.
	/// </summary>
	[Collection("Mailer")]
	public class MailerTests
	{
		MainForm form = MailerHost.MainForm;

		internal static string Temp(string name, params string[] lines)
		{
			string path = Path.Combine(MailerHost.Home, name);
			File.WriteAllLines(path, lines);
			return path;
		}

		/// <summary>
		/// Campaign wizard: name, sender (the Settings step), a contact list as recipients; then a
		/// second message for the campaign.
		/// </summary>
		internal static Campaign NewCampaign(string name, string listName)
		{
			MailerHost.Answer<CampaignWizard>(w =>
			{
				MailerHost.Get<TextBox>(w, "textBoxCampaignName").Text = name;
				MailerHost.Click(w, "buttonNext");
				if (m.Settings.FromList.Count == 0)
				{
					MailerHost.Click(w, "buttonPrev");
					MailerHost.Get<TextBox>(w, "textBoxNameFrom").Text = "Ann Sender";
					MailerHost.Get<TextBox>(w, "textBoxMailFrom").Text = "ann@sender.test";
					MailerHost.Click(w, "buttonNext");
				}
				MailerHost.Get<RadioButton>(w, "radioButtonList").Checked = true;
				MailerHost.Answer<RecipientsWizard>(r =>
				{
					r.listBoxNames.SelectedItem = listName;
					r.Controls.OfType<Button>().First(b => b.Text == "OK").PerformClick();
				});
				MailerHost.Click(w, "buttonNext");
			});
			MailerHost.MainForm.NewCampaign();
			return m.Campaigns[name];
		}


		/// <summary>
		/// The message of a new campaign composed in the message view: subject, sender and HTML
		/// with a merge field, saved through CampaignMessage's build; its recipients a text file.
		/// </summary>
		CampaignMessage Compose(string campaign, params string[] recipients)
		{
			if (m.Lists["Compose list"] == null)
			{
				ContactLists.List list = m.listManager.NewList("Compose list", "");
				m.listManager.ImportFromTextFile(Temp("compose.txt", "eve@example.test"), list);
			}
			CampaignMessage message = NewCampaign(campaign, "Compose list").Messages[0];
			Assert.Same(message, form.SelectedMessage);
			form.textBoxSubject.Text = "News for [Email]";
			form.htmlEditorBox.textBox.Text = "<html><body><p>Hello [Email]</p></body></html>";
			form.SaveMessage();
			RecipientsSource source = new RecipientsSource();
			source.Type = RecipientsSourceType.TextFile;
			source.Name = Temp(campaign + ".txt", recipients);
			message.RecipientsSource = source;
			return message;
		}

		/// <summary>
		/// Sends the selected message from the main window and closes the sending monitor when done.
		/// </summary>
		internal static void Send(CampaignMessage message, bool test = false)
		{
			MailerHost.Answer<SMTPProgressDlg>(dlg =>
			{
				MailerHost.Wait(() => message.manager.thread != null && !message.manager.thread.IsAlive);
				dlg.Close();
			});
			MailerHost.MainForm.Send(test);
		}

		static Dictionary<string, int> Statuses(CampaignMessage message)
		{
			Dictionary<string, int> statuses = new Dictionary<string, int>();
			ADODB.Connection cn = new ADODB.Connection();
			cn.Open(string.Format(m.cnstringTemplate, message.fileNameSendingResults), "", "", -1);
			object ra;
			ADODB.Recordset rs = cn.Execute("SELECT Email, Status FROM SendingResults", out ra, -1);
			for (; !rs.EOF; rs.MoveNext())
				statuses[(string)rs.Fields["Email"].Value] = Convert.ToInt32(rs.Fields["Status"].Value);
			cn.Close();
			return statuses;
		}


		/// <summary>
		/// A relay on loopback that the settings send through, each message tried once.
		/// </summary>
		internal static SmtpServer Relay()
		{
			SmtpServer relay = new SmtpServer();
			Network.SMTP.SMTPSettings smtp = m.Settings.SMTPSettings;
			smtp.SendingMode = Network.SMTP.SendingMode.SMTPRelay;
			smtp.RelayServers.Clear();
			smtp.RelayServers.Add(new Network.SMTP.RelayServer { Host = "127.0.0.1", Port = relay.Port });
			smtp.Attempts = 0;
			smtp.UseDontSendDomains = false;
			return relay;
		}

		[Fact]
		public void TheTrialStopsASessionAfter50MessagesWithItsNotice()
		{
			using (SmtpServer relay = Relay())
			{
				CampaignMessage message = Compose("Trial", Enumerable.Range(1, 60).Select(i => "r" + i + "@trial.test").ToArray());
				string notice = null;
				MailerHost.AnswerBox("OK", text => notice = text);

				Send(message);

				Assert.Contains("Trial version may send only 50 messages per session", notice);
				Assert.Equal(50, message.Report.CountOK);
				Assert.Equal(50, relay.Rcpts.Length);
			}
		}

		[Fact]
		public void ACampaignIsRenamedAndDeleted()
		{
			ContactLists.List list = m.listManager.NewList("Rename list", "");
			m.listManager.ImportFromTextFile(Temp("rename.txt", "fay@example.test"), list);
			Campaign campaign = NewCampaign("Summer", "Rename list");
			string folder = Path.Combine(Folders.Messages, campaign.Messages[0].ID.ToString());
			Assert.True(Directory.Exists(folder));
			MailerHost.Answer<RenameCampaignDlg>(dlg =>
			{
				MailerHost.Get<TextBox>(MailerHost.Get<Common.RenameBox>(dlg, "renameBox"), "textBoxNewName").Text = "Autumn";
				MailerHost.Click(dlg, "buttonOK");
			});
			form.RenameCampaign();
			Assert.Equal("Autumn", form.treeView.SelectedNode.Text);
			Assert.NotNull(Campaigns.Deserialize(FileNames.Campaigns)["Autumn"]);

			MailerHost.AnswerBox("Yes");
			form.Delete();
			Assert.Null(m.Campaigns["Autumn"]);
			Assert.Null(Campaigns.Deserialize(FileNames.Campaigns)["Autumn"]);
			Assert.False(Directory.Exists(folder));
		}

		[Fact]
		public void AboutOffersRegisteringAKeyIsRefusedAndTheTrialHasNoContactListsChoice()
		{
			AboutDlg about = new AboutDlg();
			about.Show(form);
			Assert.Equal("Trial version", MailerHost.Get<Label>(about, "labelEdition").Text);
			Assert.True(MailerHost.Get<Control>(about, "buttonRegister").Visible);
			string warning = null;
			MailerHost.Answer<Common.RegistrationDlg>(dlg =>
			{
				MailerHost.Get<TextBox>(dlg, "textBoxKey").Text = "ABCD-EFGH-IJKL-MNOP";
				MailerHost.AnswerBox("OK", text =>
				{
					warning = text;
					MailerHost.Answer<Common.RegistrationDlg>(d => d.Close());
				});
				MailerHost.Click(dlg, "buttonOK");
			});
			MailerHost.Click(about, "buttonRegister");
			Assert.NotNull(warning);
			Assert.True(m.Registration.IsTrial);
			about.Dispose();
			// Several contact lists as recipients are the Enterprise edition's.
			using (CampaignWizard wizard = new CampaignWizard())
				Assert.False(MailerHost.Get<RadioButton>(wizard, "radioButtonLists").Enabled);
		}


		[Fact]
		public void DirectSendingLooksUpEachDomainsMX()
		{
			int port;
			Process dns = DirectMailerTests.Dnsmasq("--mx-host=direct.test,mx.direct.test --host-record=mx.direct.test,127.0.0.2", out port);
			try
			{
				using (SmtpServer mx = new SmtpServer("127.0.0.2", 25))
				{
					Network.SMTP.SMTPSettings smtp = m.Settings.SMTPSettings;
					smtp.SendingMode = Network.SMTP.SendingMode.Mail;
					smtp.DNSServer = "127.0.0.1:" + port;
					smtp.Attempts = 0;
					smtp.UseDontSendDomains = false;
					CampaignMessage message = Compose("Direct", "gus@direct.test", "hal@nowhere.test");

					Send(message);

					Assert.Contains("Hello gus@direct.test", mx.Received("gus@direct.test"));
					Dictionary<string, int> statuses = Statuses(message);
					Assert.Equal(Common.SendingStatus.OK, statuses["gus@direct.test"]);
					Assert.Equal(Common.SendingStatus.WrongDomain, statuses["hal@nowhere.test"]);
				}
			}
			finally
			{
				dns.Kill();
				dns.WaitForExit();
			}
		}

		[Fact]
		public void ARelaySendsEachRecipientItsMessageAndReportsTheFailures()
		{
			using (SmtpServer relay = Relay())
			{
				Network.SMTP.SMTPSettings smtp = m.Settings.SMTPSettings;
				smtp.Attempts = 2;
				smtp.UseDontSendDomains = true;
				smtp.DontSendDomains = new List<string> { "blocked.test" };
				CampaignMessage message = Compose("Relay", "ann@a.test", "bob@b.test", "not-an-address", "carl@blocked.test", "later@c.test");

				Send(message);

				Assert.Contains("Hello ann@a.test", relay.Received("ann@a.test"));
				Assert.Contains("Subject: News for bob@b.test", relay.Received("bob@b.test"));
				Assert.Contains("From: Ann Sender <ann@sender.test>", relay.Received("bob@b.test"));
				Assert.Equal(3, relay.Rcpts.Count(r => r == "later@c.test"));
				Dictionary<string, int> statuses = Statuses(message);
				Assert.Equal(Common.SendingStatus.OK, statuses["ann@a.test"]);
				Assert.Equal(Common.SendingStatus.GreyListed, statuses["later@c.test"]);
				Assert.Equal(2, message.Report.CountOK);
				// Addresses refused before sending are counted, not stored.
				Assert.Equal(1, message.Report.statescnt[Common.SendingStatus.WrongSyntax]);
				Assert.Equal(1, message.Report.statescnt[Common.SendingStatus.DontSendDomain]);
				Assert.Equal(CampaignMessageState.Sent, message.State);

				// With nothing failed, no further attempt is made.
				CampaignMessage delivered = Compose("Relay delivered", "dee@d.test");
				Send(delivered);
				Assert.Equal(0, delivered.Report.Attempt);
				Assert.Equal(MessageSendType.Send, delivered.SendType);
			}
		}

		[Fact]
		public void ATestSendGoesToTheTestAddressesOnlyAndStopEndsASending()
		{
			using (SmtpServer relay = Relay())
			{
				CampaignMessage message = Compose("Test send", "real@t.test");
				MailerHost.Answer<TestEmailDlg>(dlg =>
				{
					MailerHost.Get<TextBox>(dlg, "EmailtextBox").Text = "tess@t.test, tom@t.test";
					MailerHost.Click(dlg, "buttonSend");
				});

				Send(message, true);

				Assert.Contains("Hello tess@t.test", relay.Received("tess@t.test"));
				Assert.NotNull(relay.Received("tom@t.test"));
				Assert.Null(relay.Received("real@t.test"));
				Assert.False(message.RecipientsSource.isTestSending);
			}
			// A relay that never greets keeps the sending going until Stop.
			TcpListener mute = new TcpListener(IPAddress.Loopback, 0);
			mute.Start();
			try
			{
				m.Settings.SMTPSettings.RelayServers[0].Port = ((IPEndPoint)mute.LocalEndpoint).Port;
				CampaignMessage message = Compose("Stopped", "sam@t.test");
				MailerHost.Answer<SMTPProgressDlg>(dlg =>
				{
					MailerHost.Wait(() => mute.Pending(), 10);
					Assert.True(message.manager.thread.IsAlive);
					MailerHost.Get<Button>(dlg, "buttonStop").PerformClick();
				});
				form.Send(false);
				MailerHost.Wait(() => !message.manager.thread.IsAlive, 10);
				Assert.Equal(CampaignMessageState.Sent, message.State);
			}
			finally
			{
				mute.Stop();
			}
		}

		[Fact]
		public void TheReportCountsEachResultAndSavesAndMovesTheFailed()
		{
			using (SmtpServer relay = Relay())
			{
				ContactLists.List list = m.listManager.NewList("Report list", "");
				m.listManager.ImportFromTextFile(Temp("report.txt", "ok@r.test", "later1@r.test", "later2@r.test"), list);
				CampaignMessage message = NewCampaign("Report", "Report list").Messages[0];
				form.textBoxSubject.Text = "Report";
				form.htmlEditorBox.textBox.Text = "<html><body><p>Hi</p></body></html>";
				form.SaveMessage();

				Send(message);

				string report = MailerHost.Get<Label>(form, "labelReport").Text;
				Assert.Contains("Sent: 1   Failed: 2", report);
				Assert.Contains(m.SendingResults[Common.SendingStatus.GreyListed].Name + ": 2", report);
				string path = Path.Combine(MailerHost.Home, "failed.txt");
				MailerHost.Answer(f => f.GetType().Name == "DialogForm", f =>
				{
					SaveFileDialog dlg = MailerHost.Get<SaveFileDialog>(f, "owner");
					MailerHost.Get<ComboBox>(dlg, "fileNameComboBox").Text = path;
					MailerHost.Get<Button>(dlg, "openSaveButton").PerformClick();
				});
				Menu("Save &failed to a file...");
				Assert.Equal(new[] { "later1@r.test", "later2@r.test" }, File.ReadAllLines(path).OrderBy(e => e));

				MailerHost.Answer<MoveToListDlg>(dlg =>
				{
					ContactLists.MoveToBox box = MailerHost.Get<ContactLists.MoveToBox>(dlg, "moveToBox");
					box.radioButtonNew.Checked = true;
					box.textBoxNewList.Text = "Failed list";
					MailerHost.Get<Button>(dlg, "buttonOK").PerformClick();
				});
				Menu("&Move failed to a list...");
				Assert.Equal(2, m.Lists["Failed list"].Count);
				Assert.Equal(1, m.Lists["Report list"].Count);
				object ra;
				ADODB.Recordset rs = ContactLists.Lists.cn.Execute("SELECT Email FROM Addresses WHERE ListName = 'Failed list'", out ra, -1);
				Assert.Equal(2, rs.RecordCount);
			}
		}

		void Menu(string text)
		{
			form.MainMenuStrip.Items.OfType<ToolStripMenuItem>().SelectMany(i => i.DropDownItems.OfType<ToolStripItem>()).First(i => i.Text == text).PerformClick();
		}

		[Fact]
		public void AListThatACampaignSendsToIsNotDeleted()
		{
			ContactLists.List list = m.listManager.NewList("Used list", "");
			m.listManager.ImportFromTextFile(Temp("used.txt", "uma@example.test"), list);
			NewCampaign("Uses a list", "Used list");
			form.contactListsBox.Bind(m.Lists);
			form.contactListsBox.SelectList(list);
			string warning = null;
			MailerHost.AnswerBox("OK", text => warning = text);
			DataTests.ItemClick(form.contactListsBox, "barButtonItemDelete");
			Assert.Equal("List is in use!", warning);
			Assert.Same(list, m.Lists["Used list"]);
		}

		[Fact]
		public void AReopenedMessageKeepsItsImageAndItsReportStaysInView()
		{
			string page = Path.Combine(MailerHost.Home, "page");
			Directory.CreateDirectory(page);
			File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "User Image.JPG"), Path.Combine(page, "pic.jpg"), true);
			File.WriteAllText(Path.Combine(page, "Message.htm"), "<html><body><p>See</p><img src=\"pic.jpg\"></body></html>");
			CampaignMessage message = Compose("Picture", "pia@p.test");
			form.htmlEditorBox.Load(Path.Combine(page, "Message.htm"));
			form.SaveMessage();
			Assert.Contains("image/jpeg", message.Message.Data);
			TreeNode node = form.treeView.SelectedNode;
			form.treeView.SelectedNode = form.treeView.Nodes[0];
			form.treeView.SelectedNode = node;
			form.SaveMessage();
			Assert.Contains("image/jpeg", message.Message.Data);
			Assert.Contains("src=\"cid:", message.Message.HTMLBody);

			Application.DoEvents();
			Assert.False(form.messageEditorBox.Bounds.IntersectsWith(form.labelReport.Bounds));
			Assert.True(form.panelMessage.ClientRectangle.Contains(form.messageEditorBox.Bounds));
			Assert.True(form.panelMessage.ClientRectangle.Contains(form.labelReport.Bounds));
		}

		[Fact]
		public void TheSenderStepExplainsItselfAndWarnsOfAnEmptyAddress()
		{
			object[] senders = m.Settings.FromList.ToArray();
			m.Settings.FromList.Clear();
			string description = null, warning = null;
			MailerHost.Answer<CampaignWizard>(w =>
			{
				MailerHost.Get<TextBox>(w, "textBoxCampaignName").Text = "No sender";
				MailerHost.Click(w, "buttonNext");
				description = MailerHost.Get<Label>(w, "labelDescription").Text;
				MailerHost.Get<TextBox>(w, "textBoxNameFrom").Text = "Ann Sender";
				MailerHost.AnswerBox("OK", text => warning = text);
				MailerHost.Click(w, "buttonNext");
				// The wizard closes only once a sender is stored.
				MailerHost.Get<TextBox>(w, "textBoxMailFrom").Text = "ann@sender.test";
				MailerHost.Click(w, "buttonNext");
				if (senders.Length > 0)
				{
					m.Settings.FromList.Clear();
					m.Settings.FromList.AddRange(senders);
					m.Settings.Save();
				}
				MailerHost.Click(w, "buttonCancel");
			});
			form.NewCampaign();
			Assert.Equal("Specify your name and email, which will appear in the 'From' field of the outgoing message", description);
			Assert.Equal("Domain email field can't be empty", warning);
			Assert.Null(m.Campaigns["No sender"]);
		}

		[Fact]
		public void CampaignWizardMakesACampaignAndAMessage()
		{
			ContactLists.List list = m.listManager.NewList("Wizard list", "");
			m.listManager.ImportFromTextFile(Temp("wizard.txt", "cy@example.test", "dan@example.test"), list);

			Campaign campaign = NewCampaign("Spring", "Wizard list");
			Assert.Equal(1, campaign.Messages.Count);
			Assert.Equal(RecipientsSourceType.List, campaign.Messages[0].RecipientsSource.Type);
			Assert.Equal("Wizard list", campaign.Messages[0].RecipientsSource.Name);
			Assert.Equal(2, campaign.Messages[0].RecipientsCount);
			Assert.Equal("ann@sender.test", m.Settings.FromList[0].Email);

			MailerHost.Answer<CampaignWizard>(w =>
			{
				MailerHost.Answer<RecipientsWizard>(r =>
				{
					r.listBoxNames.SelectedItem = "Wizard list";
					r.Controls.OfType<Button>().First(b => b.Text == "OK").PerformClick();
				});
				MailerHost.Click(w, "buttonNext");
			});
			form.NewMessage();
			Assert.Equal(2, campaign.Messages.Count);
			Assert.Equal(2, Campaigns.Deserialize(FileNames.Campaigns)["Spring"].Messages.Count);
			Assert.Same(campaign.Messages[1], form.SelectedMessage);
		}
	}
}
