extern alias MailerApp;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Common;
using MailerApp::Mailer.Bounced;
using Xunit;

namespace Tests
{
	/// <summary>
	/// A POP3 mailbox "bounces" (password "secret") served by Debian's dovecot on a free loopback
	/// port, with its config, passwd-file and Maildir in a temporary folder.
	/// </summary>
	public class Pop3Server : IDisposable
	{
		public int Port;
		public string Maildir;
		private string folder, config;
		private Process dovecot;

		public Pop3Server()
		{
			folder = Path.Combine(Path.GetTempPath(), "pop3-" + Guid.NewGuid().ToString("N"));
			Maildir = Path.Combine(folder, "bounces");
			foreach (string sub in new string[] { "cur", "new", "tmp" })
				Directory.CreateDirectory(Path.Combine(Maildir, sub));
			// Port 0 makes the system pick a free loopback port. The probe is stopped at once so
			// dovecot can bind that port.
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			Port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			// As root the mail belongs to nobody; otherwise dovecot runs as the user it is started by.
			bool root = Environment.UserName == "root";
			string user = root ? "nobody" : Environment.UserName, group = root ? "nogroup" : Run("id", "-gn");
			string uid = root ? "65534" : Run("id", "-u"), gid = root ? "65534" : Run("id", "-g");
			// The user "bounces" with a PLAIN password matches the passdb's scheme=PLAIN.
			// mail_location's folder/%u then resolves to the Maildir made above.
			File.WriteAllText(Path.Combine(folder, "passwd"), "bounces:{PLAIN}secret\n");
			config = Path.Combine(folder, "dovecot.conf");
			File.WriteAllText(config, string.Join("\n", new string[] {
				"protocols = pop3", "listen = 127.0.0.1", "ssl = no", "disable_plaintext_auth = no",
				"base_dir = " + folder + "/run", "state_dir = " + folder + "/state", "log_path = " + folder + "/log",
				"default_internal_user = " + user, "default_login_user = " + user, "default_internal_group = " + group,
				"mail_location = maildir:" + folder + "/%u", "auth_failure_delay = 0",
				"service pop3-login {", " inet_listener pop3 {", "  port = " + Port, " }", "}",
				"passdb {", " driver = passwd-file", " args = scheme=PLAIN " + folder + "/passwd", "}",
				"userdb {", " driver = static", " args = uid=" + uid + " gid=" + gid + " home=" + folder + "/%u", "}", "" }));
			// The whole tree goes to the uid and gid the mail is served as, so dovecot can read
			// and rename the files Deliver puts there.
			Run("chown", "-R " + uid + ":" + gid + " " + folder);
			// -F keeps dovecot in the foreground, so this Process is dovecot itself and Dispose
			// can wait for it.
			dovecot = Process.Start(new ProcessStartInfo("/usr/sbin/dovecot", "-F -c " + config) { UseShellExecute = false });
			// Waits up to 100 × 100 ms = 10 s for the port to take a connection. After that the
			// constructor returns anyway, without an error.
			for (int i = 0; i < 100; i++)
				try
				{
					new TcpClient("127.0.0.1", Port).Close();
					break;
				}
				catch (SocketException)
				{
					Thread.Sleep(100);
				}
		}

		public void Deliver(string name, string message)
		{
			string file = Path.Combine(Maildir, "new", name);
			// Mail lines end in CRLF, so the LF-only texts of the tests are converted.
			File.WriteAllText(file, message.Replace("\n", "\r\n"));
			// Each delivered file gets the Maildir's owner, as set by the chown in the
			// constructor.
			Run("chown", "--reference=" + Maildir + " " + file);
		}

		/// <summary>
		/// The names of the messages in the mailbox.
		/// </summary>
		public string[] Messages()
		{
			return Directory.GetFiles(Path.Combine(Maildir, "cur")).Concat(Directory.GetFiles(Path.Combine(Maildir, "new")))
				.Select(file => Path.GetFileName(file).Split(':')[0]).OrderBy(name => name).ToArray();
		}

		public void Dispose()
		{
			// "stop" with the same config ends the running instance. The folder is deleted only
			// after the foreground process has had up to 10 s to exit.
			Process.Start("/usr/sbin/dovecot", "-c " + config + " stop").WaitForExit();
			dovecot.WaitForExit(10000);
			Directory.Delete(folder, true);
		}

		private static string Run(string file, string args)
		{
			Process process = Process.Start(new ProcessStartInfo(file, args) { UseShellExecute = false, RedirectStandardOutput = true });
			string output = process.StandardOutput.ReadToEnd().Trim();
			process.WaitForExit();
			return output;
		}
	}

	/// <summary>
	/// Bounce processing as the Mailer's bounced emails screen runs it, against a mailbox holding a
	/// hard bounce, a soft one, a delivery report and a plain message.
	/// </summary>
	[Collection("Mailer")]
	public class BounceTests : IDisposable
	{
		private Pop3Server server;
		private Form form = new Form();
		private BouncedBox box;

		public BounceTests()
		{
			Assert.NotNull(MailerHost.MainForm);
			// A missing rules file gives the built-in rules.
			File.Delete(MailerApp::Mailer.FileNames.CustomRulesSettings);
			box = new BouncedBox();
			// Started last: a constructor that throws gets no Dispose.
			server = new Pop3Server();
			server.Deliver("1-hard", "From: MAILER-DAEMON@mx.example.test\nTo: news@shop.example.test\nSubject: Undelivered Mail Returned to Sender\n\n"
				+ "This is the mail system at host mx.example.test.\n\nI'm sorry to have to inform you that your message could not\n"
				+ "be delivered to one or more recipients.\n\n<ann@example.test>: host mx.example.test said: 550 5.1.1\n"
				+ "    <ann@example.test>: Recipient address rejected: User unknown in local\n    recipient table\n");
			server.Deliver("2-soft", "From: postmaster@example.test\nTo: news@shop.example.test\nSubject: Undeliverable: Spring offer\n\n"
				+ "Your message to <bob@example.test> was not stored: the mailbox full, try again later.\n");
			server.Deliver("3-report", "From: Mail Delivery System <mailer-daemon@relay.example.test>\nTo: news@shop.example.test\n"
				+ "Subject: Warning: message 1qWxYz delayed 24 hours\nMIME-Version: 1.0\n"
				+ "Content-Type: multipart/report; report-type=delivery-status; boundary=\"b1\"\n\n--b1\nContent-Type: text/plain\n\n"
				+ "This message was created automatically by mail delivery software.\n"
				+ "A message that you sent has not yet been delivered to one or more of its recipients after more than 24 hours on the queue.\n\n"
				+ "The address to which the message has not yet been delivered is:\n\n  carl@example.test\n\n"
				+ "--b1\nContent-Type: message/delivery-status\n\nReporting-MTA: dns; relay.example.test\n\n"
				+ "Final-Recipient: rfc822; carl@example.test\nAction: delayed\nStatus: 4.0.0\n\n--b1--\n");
			server.Deliver("4-plain", "From: Dan <dan@example.test>\nTo: news@shop.example.test\nSubject: Lunch on Friday?\n\nAre you free on Friday?\n");
			Account account = new Account();
			account.Host = "127.0.0.1";
			account.Port = server.Port;
			account.User = "bounces";
			account.Password = "secret";
			// Only this server's account is run, whatever accounts the box loaded.
			box.accounts.Clear();
			box.accounts.Add(account);
			box.Dock = DockStyle.Fill;
			form.Controls.Add(box);
			form.Show();
		}

		public void Dispose()
		{
			form.Close();
			server.Dispose();
		}

		/// <summary>
		/// Runs the check as its button does and waits for the run to end.
		/// </summary>
		private List<string> Check()
		{
			box.buttonCheck.PerformClick();
			// buttonCheck stays disabled while a run goes on. DoEvents lets the UI thread handle
			// the run's updates. After 30 s the Assert below fails.
			for (DateTime until = DateTime.Now.AddSeconds(30); !box.buttonCheck.Enabled && DateTime.Now < until; )
			{
				Application.DoEvents();
				Thread.Sleep(20);
			}
			Assert.True(box.buttonCheck.Enabled);
			// Sorted "Email Type Category" strings, so the order of the messages on the server
			// doesn't matter.
			return box.bounced.Rows.Cast<DataRow>().Select(row => row["Email"] + " " + row["Type"] + " " + row["Category"]).OrderBy(s => s).ToList();
		}

		/// <summary>
		/// Runs act from a timer of the UI thread once ready gives true.
		/// </summary>
		public static void When(Func<bool> ready, Action act)
		{
			// A Windows Forms timer ticks on the UI thread, and also inside a modal dialog's
			// message loop. So act can work a dialog that blocks the code that opened it.
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			timer.Interval = 50;
			timer.Tick += delegate
			{
				if (!ready()) return;
				timer.Stop();
				act();
			};
			timer.Start();
		}

		/// <summary>
		/// Acts on the next window of type T to open (a modal dialog).
		/// </summary>
		public static void OnOpen<T>(Action<T> act) where T : Form
		{
			// The forms already open are noted now, so call OnOpen before the action that opens
			// the window; otherwise an older window could be taken for it.
			Form[] open = Application.OpenForms.Cast<Form>().ToArray();
			T form = null;
			When(() => (form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && !open.Contains(f))) != null, () => act(form));
		}

		/// <summary>
		/// Presses the button of this caption in the next window to open (a message box, a file dialog).
		/// </summary>
		public static void Press(string caption, string fileName = null)
		{
			OnOpen<Form>(form =>
			{
				if (fileName != null)
					form.Controls.OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = fileName;
				form.Controls.OfType<Button>().First(b => b.Text == caption).PerformClick();
			});
		}

		public static T Find<T>(Control parent, string name) where T : Control
		{
			// Searches nested controls too. It throws if no control has the name.
			return (T)parent.Controls.Find(name, true)[0];
		}

		[Fact]
		public void RunFindsTheBouncedAddressesAndDeletesTheHardOne()
		{
			Assert.IsType<BouncedBox>(new MailerApp::Mailer.AppTreeViewHelper(MailerHost.MainForm.treeView).NodeByName("Bounced emails").Tag);
			Assert.Equal(new string[] { "ann@example.test Hard Mailbox Unknown", "bob@example.test Soft Full", "carl@example.test Soft Defer" }, Check());
			// Only the hard bounce is deleted from the server; the soft one, the report and the
			// plain message stay.
			Assert.Equal(new string[] { "2-soft", "3-report", "4-plain" }, server.Messages());

			string shown = null;
			OnOpen<BouncedMessageDlg>(dlg =>
			{
				shown = Find<TextBox>(dlg, "memoEditMessage").Text;
				dlg.Close();
			});
			box.listViewBounced.Items[0].Selected = true;
			// OnDoubleClick is protected, so reflection raises the double-click as a user would.
			typeof(Control).GetMethod("OnDoubleClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
				.Invoke(box.listViewBounced, new object[] { EventArgs.Empty });
			// Column 3 of the row must match the Subject header of the message the dialog shows.
			Assert.Contains("Subject: " + box.listViewBounced.Items[0].SubItems[3].Text, shown);
		}

		[Fact]
		public void ARuleAddedOrDisabledInTheEditorChangesTheNextRunAndIsKept()
		{
			// This built-in rule matches bob's "mailbox full". With it disabled, bob is missing
			// from the next run.
			const string full = "(?:alias|account|recipient|address|email|mailbox|user).*full";
			OnOpen<BouncedSettingsDlg>(dlg =>
			{
				ListView rules = Find<BounceEmailProcessor.Rules.Forms.BouncedRulesBox>(dlg, "bouncedRulesBox").listViewRules;
				ListViewItem item = rules.Items.Cast<ListViewItem>().First(i => i.Text == full);
				item.Checked = false;
				// Set up before buttonAdd is clicked, since that click opens the rule dialog.
				OnOpen<BounceEmailProcessor.Rules.Forms.BouncedRuleDlg>(ruleDlg =>
				{
					Find<TextBox>(ruleDlg, "textboxPattern").Text = "Lunch";
					Find<ComboBox>(ruleDlg, "comboBoxCategory").SelectedItem = "Subscribe";
					Find<ComboBox>(ruleDlg, "comboBoxType").SelectedItem = "Generic";
					Find<Button>(ruleDlg, "buttonOK").PerformClick();
				});
				Find<Button>(dlg, "buttonAdd").PerformClick();
				dlg.Close();
			});
			// Opens the settings dialog modally; the callbacks above run from timers inside it.
			box.buttonRules.PerformClick();
			Assert.Equal(new string[] { "ann@example.test Hard Mailbox Unknown", "carl@example.test Soft Defer", "dan@example.test Generic Subscribe" }, Check());

			// A new BouncedBox stands for a restart, so its rules must come from what the editor
			// saved.
			BouncedBox restarted = new BouncedBox();
			BounceEmailProcessor.Rules.RuleInfoList loaded = restarted.bouncedManager.BounceRules;
			Assert.False(loaded.First(rule => rule.Pattern == full).Enabled);
			Assert.Equal("Lunch", loaded[loaded.Count - 1].Pattern);
			Assert.Equal(BounceEmailProcessor.BouncePart.Subject, loaded[loaded.Count - 1].BouncePart);

			// A rules file that can't be read is left as it is, not replaced by the built-in rules.
			File.WriteAllText(MailerApp::Mailer.FileNames.CustomRulesSettings, "not rules");
			new BouncedBox();
			Assert.Equal("not rules", File.ReadAllText(MailerApp::Mailer.FileNames.CustomRulesSettings));
		}

		/// <summary>
		/// Runs BounceWizard from the Process button: the action, the steps up to the progress
		/// (Next pressed on each), then Finish once the work is done.
		/// </summary>
		private void Wizard(int action, Action<BounceWizard, Button> steps)
		{
			OnOpen<BounceWizard>(wizard =>
			{
				Button next = Find<Button>(wizard, "buttonNext");
				Find<DevExpress.XtraEditors.RadioGroup>(wizard, "radioGroupAction").SelectedIndex = action;
				steps(wizard, next);
				// Finish once the work's thread has ended: closing aborts a thread still running.
				When(() => next.Enabled && !MailerHost.Get<Thread>(wizard, "thread").IsAlive, () => next.PerformClick());
			});
			box.buttonProcess.PerformClick();
		}

		[Fact]
		public void TheWizardUnsubscribesTheBouncedAddressesInTheirListExportsThemAndAddsThemToAList()
		{
			// The list manager is pointed at the Mailer's own lists, so the wizard and this test
			// work on one database.
			ContactLists.Lists lists = ContactLists.StaticLists.Lists = MailerApp::Mailer.m.Lists;
			lists.Open(lists.ContactsDatabases.Current);
			ContactLists.List list = ContactLists.StaticLists.ListManager.NewList("Customers " + Guid.NewGuid().ToString("N"), "");
			string file = Path.GetTempFileName();
			File.WriteAllLines(file, new string[] { "ann@example.test", "bob@example.test", "carl@example.test", "dan@example.test" });
			ContactLists.StaticLists.ListManager.ImportFromTextFile(file, list);
			// Fills box.bounced, which the wizard then processes.
			Check();

			Wizard(1, (wizard, next) =>
			{
				next.PerformClick();
				Find<CheckBox>(wizard, "checkEditSoft").Checked = true;
				// Registered before the Next that opens the message box it answers with OK.
				Press("OK");
				next.PerformClick();
			});
			foreach (string email in new string[] { "ann", "bob", "carl", "dan" })
			{
				bool subscribed = false;
				Assert.True(list.IsEmailExists(email + "@example.test", ref subscribed));
				// Only dan, who didn't bounce, stays subscribed: ann is a hard bounce, and bob and
				// carl are soft ones, which were checked.
				Assert.Equal(email == "dan", subscribed);
			}

			string csv = Path.ChangeExtension(file, ".csv");
			Wizard(2, (wizard, next) =>
			{
				// The save dialog opened by the next Next gets the csv path.
				Press("Save", csv);
				next.PerformClick();
				Find<CheckBox>(wizard, "checkEditSoft").Checked = true;
				next.PerformClick();
			});
			Assert.Equal(new string[] { "Subject,Email,Type,Category", "Undelivered Mail Returned to Sender,ann@example.test,Hard,Mailbox Unknown" }, File.ReadAllLines(csv).Take(2));
			// Header plus three bounces, since soft ones were checked.
			Assert.Equal(4, File.ReadAllLines(csv).Length);
			File.Delete(csv);
			File.Delete(file);

			string name = "Hard bounces " + Guid.NewGuid().ToString("N");
			Wizard(3, (wizard, next) =>
			{
				next.PerformClick();
				Find<TextBox>(wizard, "textEditListName").Text = name;
				next.PerformClick();
				next.PerformClick();
				next.PerformClick();
			});
			bool hard = false;
			Assert.True(lists[name].IsEmailExists("ann@example.test", ref hard));
			// Soft was left unchecked this time, so only the hard bounce joins the new list.
			Assert.False(lists[name].IsEmailExists("bob@example.test", ref hard));
		}

		[Fact]
		public void AccountsAddedOnTheScreenOrImportedFromOutlookAreSavedAndRun()
		{
			// A POP3 account under the current user's Outlook key, for the import wizard to find.
			// The key is removed once the import is done.
			string key = @"Software\Microsoft\Office\Outlook\OMI Account Manager\Accounts\00000009";
			using (Microsoft.Win32.RegistryKey outlook = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(key))
			{
				outlook.SetValue("POP3 Server", "pop.shop.example.test");
				outlook.SetValue("POP3 Port", 995);
				outlook.SetValue("POP3 User Name", "news");
				outlook.SetValue("POP3 Secure Connection", 1);
			}
			OnOpen<AccountDlg>(dlg =>
			{
				dlg.textBoxHost.Text = "127.0.0.1";
				dlg.numericUpDownPort.Value = server.Port;
				dlg.textBoxUser.Text = "bounces";
				dlg.textBoxPassword.Text = "secret";
				dlg.checkBoxLeaveMessagesOnServer.Checked = false;
				dlg.buttonOK.PerformClick();
			});
			box.accountsBox.buttonAdd_Click(null, null);
			OnOpen<ImportAccountsWizard>(wizard => wizard.buttonOK.PerformClick());
			ToolBar toolBar = Find<ToolBar>(box.accountsBox, "toolBar");
			typeof(ToolBar).GetMethod("OnButtonClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
				.Invoke(toolBar, new object[] { new ToolBarButtonClickEventArgs(toolBar.Buttons[4]) });
			Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(key);
			box.accountsBox.listView.Items[0].Selected = true;
			box.accountsBox.listView.Items[0].Checked = false;

			// Only the added account is checked. It doesn't leave messages on the server, so all
			// four messages go, the plain one too.
			Assert.Equal(3, Check().Count);
			Assert.Empty(server.Messages());
			Accounts saved = Accounts.Load(MailerApp::Mailer.FileNames.Accounts);
			Assert.Equal(new string[] { "False bounces@127.0.0.1:" + server.Port + " False True", "True bounces@127.0.0.1:" + server.Port + " False False",
				"False news@pop.shop.example.test:995 True True" },
				saved.Select(a => a.Checked + " " + a.Name + ":" + a.Port + " " + a.UseSSL + " " + a.LeaveMessagesOnServer));
		}

		[Fact]
		public void AWrongPasswordEndsTheRunWithTheServersMessage()
		{
			box.accounts[0].Password = "wrong";
			Assert.Empty(Check());
			Assert.Equal("Login error: [AUTH] Authentication failed.", box.labelStatus.Text.Trim());
			// A failed login deletes nothing.
			Assert.Equal(4, server.Messages().Length);
		}
	}
}
