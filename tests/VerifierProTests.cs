extern alias VerifierApp;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using Common;
using ContactLists;
using DevExpress.XtraBars;
using VerifierApp::VerifierPro;
using Microsoft.Data.Sqlite;
using Xunit;
using Timer = System.Windows.Forms.Timer;

namespace Tests
{
	/// <summary>
	/// A DNS server (dnsmasq) on a free loopback port and, as the MX of good.test and mail.test, an
	/// SMTP server on port 25 of a loopback address that takes ann and bob and refuses any other
	/// user at RCPT. refusing.test's MX takes no connection; other .test domains do not exist.
	/// </summary>
	public class LocalMailServers : IDisposable
	{
		public int DnsPort;
		private Process dns, smtp;

		public LocalMailServers()
		{
			// A fresh 127.13.x.2 address for each fixture, x in 1..254, so port 25 on it is not
			// shared with another run. The connection test expects a report starting with
			// "127.13.".
			string mx = "127.13." + new System.Random().Next(1, 255) + ".2";
			dns = DirectMailerTests.Dnsmasq("--mx-host=good.test,mx.good.test --mx-host=mail.test,mx.good.test --host-record=mx.good.test," + mx
				+ " --mx-host=refusing.test,mx.refusing.test --host-record=mx.refusing.test,127.0.0.254", out DnsPort);
			smtp = Process.Start(new ProcessStartInfo("/usr/bin/python3", Path.Combine(Here(), "rcpt_server.py") + " " + mx + " 25 ann bob")
				{ UseShellExecute = false, RedirectStandardOutput = true });
			// Blocks until the script prints its first line, so no test connects before the server
			// has started.
			smtp.StandardOutput.ReadLine();
		}

		static string Here([CallerFilePath] string file = "")
		{
			return Path.GetDirectoryName(file);
		}

		public void Dispose()
		{
			// Both are killed before either is awaited, so they shut down together.
			dns.Kill();
			smtp.Kill();
			dns.WaitForExit();
			smtp.WaitForExit();
		}
	}

	/// <summary>
	/// VerifierPro's jobs, started as its Program does, with its files in a folder of their own
	/// and its settings pointing at the local servers.
	/// </summary>
	public class VerifierProTests : IClassFixture<LocalMailServers>, IDisposable
	{
		MainForm form;

		public VerifierProTests(LocalMailServers servers)
		{
			// Must come before Program.Start, which then keeps its files in a new empty folder for
			// each test.
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()));
			form = Program.Start();
			form.Show();
			// Set after Start, once the settings are loaded, so the loaded values do not replace
			// them.
			m.Settings.SMTPSettings.DNSServer = "127.0.0.1:" + servers.DnsPort;
			m.Settings.SMTPSettings.MailFROM = "check@good.test";
		}

		public void Dispose()
		{
			form.Close();
		}

		/// <summary>
		/// Runs job and, while it waits on modal windows, hands each to answer; message boxes are
		/// closed and their texts returned.
		/// </summary>
		static List<string> Answering(Action<Form> answer, Action job)
		{
			List<string> messages = new List<string>();
			Timer timer = new Timer();
			timer.Interval = 100;
			// The timer ticks on the UI thread, and modal windows pump messages, so it runs while
			// job is blocked in one.
			timer.Tick += delegate
			{
				// ToList copies OpenForms, because closing a form while enumerating would change
				// the collection.
				foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
					if (form.GetType().Name == "MessageBoxForm")
					{
						messages.Add(DataTests.Get<string>(form, "msgbox_text"));
						// answer runs through BeginInvoke, so it runs inside the modal's own loop
						// after this tick returns. It is handed the same window again on each tick
						// while that window stays open.
						form.Close();
					}
					else
						form.BeginInvoke(new Action(() => answer(form)));
			};
			timer.Start();
			job();
			timer.Stop();
			return messages;
		}

		/// <summary>
		/// Clicks the button that shows item in the window.
		/// </summary>
		void Click(BarItem item)
		{
			// Walks every control breadth-first. Disabled items are skipped, so clicking a
			// disabled button does nothing.
			Queue<Control> controls = new Queue<Control>(new Control[] { form });
			while (controls.Count > 0)
			{
				Control control = controls.Dequeue();
				foreach (Control child in control.Controls)
					controls.Enqueue(child);
				if (control is ToolStrip)
					foreach (ToolStripItem view in ((ToolStrip)control).Items)
						if (view.Tag == item && view.Enabled)
							view.PerformClick();
			}
		}

		/// <summary>
		/// Clicks a Start button and waits for the run it starts, if any.
		/// </summary>
		void Run(BarItem start)
		{
			Conveyer before = form.conveyer;
			Click(start);
			Wait(before);
		}

		void Wait(Conveyer before)
		{
			DateTime until = DateTime.Now.AddSeconds(20);
			// Waits only on a conveyer that replaced before. If the click started no run, it
			// returns at once.
			while (form.conveyer != before && form.conveyer.thread != null && form.conveyer.thread.IsAlive)
			{
				Assert.True(DateTime.Now < until, "The run ends in time.");
				Application.DoEvents();
				Thread.Sleep(20);
			}
			// Handles what the run posted as it ended, before the caller asserts.
			Application.DoEvents();
		}

		static List NewList(params string[] emails)
		{
			// The GUID in "N" form gives each test its own list, and a name of letters and hex
			// digits that holds no quote for the query in Results.
			List list = new List("Check" + Guid.NewGuid().ToString("N"), "");
			StaticLists.Lists.Add(list);
			foreach (string email in emails)
			{
				Recipient recipient = new Recipient();
				recipient.Fields["Email"].Value = email;
				list.ThreadSafeAdd(recipient);
			}
			return list;
		}

		/// <summary>
		/// The list's addresses with their result names, as the list stores them.
		/// </summary>
		static Dictionary<string, string> Results(List list)
		{
			Dictionary<string, string> results = new Dictionary<string, string>();
			ADODB.Recordset rs = new ADODB.Recordset();
			rs.Open("SELECT Email, StatusName FROM Addresses WHERE ListName = '" + list.Name + "'", Lists.cn, ADODB.CursorTypeEnum.adOpenStatic, ADODB.LockTypeEnum.adLockReadOnly, -1);
			for (; !rs.EOF; rs.MoveNext())
				results[(string)rs.Fields["Email"].Value] = Convert.ToString(rs.Fields["StatusName"].Value);
			rs.Close();
			return results;
		}

		void Show(List list)
		{
			form.contactListsBox.Update();
			form.contactListsBox.SelectList(list);
			Application.DoEvents();
		}

		[Fact]
		public void ListIsVerifiedAndItsResultsCountedVerifiedAgainByResultAndCleared()
		{
			List list = NewList("ann@good.test", "zed@good.test", "ann@@good.test", "ann@nowhere.test");
			Show(list);
			Run(form.contactListsBox.barButtonItemStart);
			Dictionary<string, string> results = Results(list);
			Assert.Equal("OK", results["ann@good.test"]);
			Assert.Equal("Wrong mailbox", results["zed@good.test"]);
			Assert.Equal("Wrong syntax", results["ann@@good.test"]);
			Assert.Equal("Wrong domain", results["ann@nowhere.test"]);
			// ann is OK; zed, the double @ and nowhere.test fail, giving 1 and 3.
			Assert.Equal(new[] { 1, 3 }, new[] { form.conveyer.SendMgr.CountOK, form.conveyer.SendMgr.CountFailed });
			Assert.Equal(3, form.conveyer.SendMgr.CountFailed);

			// The statistics give the count of each result; the addresses of the results checked
			// there are verified again, and no other.
			form.CheckType = CheckType.Specified;
			Dictionary<string, string> counts = null;
			Answering(dlg =>
			{
				ListView listView = DataTests.Get<Common.EmailStatisticsBox>(dlg, "emailStatisticsBox").listView;
				counts = listView.Items.Cast<ListViewItem>().ToDictionary(i => i.Text, i => i.SubItems[1].Text);
				listView.Items.Cast<ListViewItem>().First(i => i.Text == "Wrong mailbox").Checked = true;
				DataTests.Get<Button>(dlg, "buttonVerify").PerformClick();
			}, () => Run(form.contactListsBox.barButtonItemStart));
			Assert.Equal("1", counts["OK"]);
			Assert.Equal("1", counts["Wrong mailbox"]);
			Assert.Equal("1", counts["Wrong domain"]);
			Assert.Equal("0", counts["Greylisted"]);
			// Addresses of a wrong syntax are marked in every run, before any filter.
			Assert.Equal(new[] { 0, 1, 1, 0 }, new[] { SendingStatus.OK, SendingStatus.WrongMailBox, SendingStatus.WrongSyntax, SendingStatus.WrongDomain }.Select(c => form.conveyer.SendMgr.statescnt[c]));

			Click(form.contactListsBox.barButtonItemClearResults);
			Assert.All(Results(list).Values, result => Assert.Equal("", result));
		}

		[Fact]
		public void TextFileIsVerifiedIntoItsGoodAndBadFiles()
		{
			string file = Path.Combine(m.Folder, "emails.txt");
			File.WriteAllLines(file, new[] { "Ann <ann@good.test>", "zed@good.test", "no address" });
			Conveyer before = form.conveyer;
			form.VerifyTextFile(file);
			Wait(before);
			Assert.Equal(new[] { "ann@good.test" }, File.ReadAllLines(Path.Combine(m.Folder, "emails_good.txt")));
			// Ordered longest first, so the assertion does not depend on the order the lines were
			// written.
			Assert.Equal(new[] { "zed@good.test", "Bad" }, File.ReadAllLines(Path.Combine(m.Folder, "emails_bad.txt")).OrderBy(l => l.Length).Reverse());
		}

		[Fact]
		public void DatabaseSourceIsVerifiedIntoItsColumns()
		{
			// A run that ends while there is no source leaves the tab's Start usable for the next.
			Show(NewList("ann@good.test"));
			Run(form.contactListsBox.barButtonItemStart);
			string path = DataTests.MakeDb("Verified.mdb", "CREATE TABLE Contacts (ID INTEGER PRIMARY KEY, Email TEXT(100), Code LONG, Result TEXT(100), Description MEMO,"
				+ " SMTPServer TEXT(100), SMTPServerReply MEMO, [Date] DATETIME, Log MEMO);"
				+ "INSERT INTO Contacts (Email) VALUES ('bob@good.test'), ('zed@good.test')");
			Databases databases = Databases.Deserialize(Path.Combine(m.Folder, "Databases.bin"));
			Database db = DataTests.AddDatabase(databases, "Contacts", path);
			DBSource source = new DBSource();
			source.Name = "Contacts";
			source.Database = db;
			source.table = new Common.Query.Table("Contacts");
			foreach (FieldMapping mapping in source.fieldMappings)
			{
				mapping.TableField = mapping.Name;
				source.table.Fields.Add(new Common.Query.Field(mapping.Name) { Checked = true });
			}
			source.CreateSqlText();
			DBSources sources = DBSources.Deserialize(Path.Combine(m.Folder, "DBSources.bin"));
			sources.Add(source);
			form.dbSourceBox.Bind(databases, sources);
			form.dbSourceBox.DBSource = source;
			Run(form.dbSourceBox.barButtonItemStart);

			Func<List<object[]>> rows = () =>
			{
				List<object[]> list = new List<object[]>();
				// Without pooling the file is released after each read, between runs of the app.
				using (SqliteConnection cn = new SqliteConnection("Data Source=" + path + ";Pooling=False"))
				{
					cn.Open();
					SqliteCommand cmd = cn.CreateCommand();
					cmd.CommandText = "SELECT ID, Email, Code, Result, SMTPServerReply FROM Contacts ORDER BY ID";
					SqliteDataReader reader = cmd.ExecuteReader();
					while (reader.Read())
					{
						object[] values = new object[reader.FieldCount];
						reader.GetValues(values);
						list.Add(values);
					}
				}
				return list;
			};
			List<object[]> verified = rows();
			// Take(4) leaves out the reply, which is checked below only for its wording.
			Assert.Equal(new object[] { 1L, "bob@good.test", 1L, "OK" }, verified[0].Take(4));
			Assert.Equal(new object[] { 2L, "zed@good.test", 11L, "Wrong mailbox" }, verified[1].Take(4));
			Assert.Contains("user unknown", (string)verified[1][4]);

			// Clear results empties the results and keeps the key and the address.
			Assert.Empty(Answering(f => f.Close(), () => Click(form.dbSourceBox.barButtonItemClearResults)));
			Assert.Equal(new object[] { 1L, "bob@good.test", DBNull.Value, DBNull.Value, DBNull.Value }, rows()[0]);
		}

		[Fact]
		public void RunIsStopped()
		{
			// One thread makes the 40 addresses slow enough to stop before all are done. The range
			// up to 39 proves some were not.
			m.Settings.SMTPSettings.ThreadsCount = 1;
			List list = NewList(Enumerable.Range(1, 40).Select(i => "user" + i + "@good.test").ToArray());
			Show(list);
			Conveyer before = form.conveyer;
			Click(form.contactListsBox.barButtonItemStart);
			Assert.False(form.contactListsBox.barButtonItemStart.Enabled);
			Click(form.contactListsBox.barButtonItemStop);
			Wait(before);
			Assert.Equal(ConveyerState.Stopped, form.conveyer.State);
			Assert.InRange(Results(list).Values.Count(r => r != ""), 0, 39);
			Assert.True(form.contactListsBox.barButtonItemStart.Enabled);
		}

		[Fact]
		public void DomainRulesMarkTheirDomainsGoodOrBadWithoutCheckingAndARuleNeedsADomain()
		{
			foreach (string domain in new[] { "", "good.test", "refusing.test" })
			{
				bool done = false;
				List<string> messages = Answering(form =>
				{
					DomainRuleDlg dlg = (DomainRuleDlg)form;
					// answer comes back on every tick while the dialog stays open. For the empty
					// domain the dialog remains after the warning, and this second call closes it.
					if (done)
						dlg.Close();
					else
					{
						done = true;
						dlg.textBoxDomain.Text = domain;
						// Each rule is the opposite of what the servers would answer, so the
						// results show no check was made.
						dlg.comboBoxAction.SelectedIndex = (int)(domain == "good.test" ? DomainAction.MarkBad : DomainAction.MarkGood);
						dlg.buttonOK.PerformClick();
					}
				}, form.domainRulesBox.Add);
				Assert.Equal(domain == "" ? new[] { "Please, enter domain!" } : new string[0], messages);
			}
			Assert.Equal(new[] { "good.test Mark Bad", "refusing.test Mark Good" }, form.domainRulesBox.listView.Items.Cast<ListViewItem>().Select(i => i.Text + " " + i.SubItems[1].Text));
			Assert.Equal(2, DomainRules.Deserialize(m.DomainRules.fileName).Count);

			List list = NewList("ann@good.test", "bob@refusing.test", "zed@mail.test");
			Show(list);
			Run(form.contactListsBox.barButtonItemStart);
			Dictionary<string, string> results = Results(list);
			Assert.Equal("Marked as Bad", results["ann@good.test"]);
			Assert.Equal("OK", results["bob@refusing.test"]);
			// mail.test has good.test's MX but no rule, so it is still checked.
			Assert.Equal("Wrong mailbox", results["zed@mail.test"]);
		}

		[Fact]
		public void ConnectionTestReportsWhatStandsInTheWayAndCancelDropsTheRun()
		{
			m.Settings.SMTPSettings.CheckConnection = true;
			List list = NewList("ann@good.test");
			Show(list);
			foreach (string from in new[] { "check@refusing.test", "bob@good.test" })
			{
				m.Settings.SMTPSettings.MailFROM = from;
				string report = null;
				Answering(form =>
				{
					TestDlg dlg = (TestDlg)form;
					report = dlg.textBox.Text;
					(from == "bob@good.test" ? dlg.buttonOK : dlg.buttonCancel).PerformClick();
				}, () => Run(form.contactListsBox.barButtonItemStart));
				if (from == "bob@good.test")
				{
					Assert.StartsWith("127.13.", report);
					Assert.Equal("OK", Results(list)["ann@good.test"]);
				}
				else
				{
					Assert.StartsWith("Direct verifying (port 25) is blocked by your ISP", report);
					Assert.Equal("", Results(list)["ann@good.test"]);
				}
			}
		}

		[Fact]
		public void TrialStopsTheRunAtItsLimitWithItsNotice()
		{
			// 53 addresses, above the trial limit of 50. None is ann or bob, so each one checked
			// reads Wrong mailbox.
			List list = NewList(Enumerable.Range(1, 53).Select(i => "user" + i + "@good.test").ToArray());
			Show(list);
			List<string> messages = Answering(form => { }, () => Run(form.contactListsBox.barButtonItemStart));
			Assert.Equal(new[] { "Trial version may verify only 50 messages per session!\r\nPlease register the product for the full functionality." }, messages);
			Assert.Equal(50, Results(list).Values.Count(r => r == "Wrong mailbox"));
		}
	}
}
