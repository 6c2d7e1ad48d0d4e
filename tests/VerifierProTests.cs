extern alias VerifierApp;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using Common;
using ContactLists;
using DevExpress.XtraBars;
using VerifierApp::VerifierPro;
using Xunit;
using Timer = System.Windows.Forms.Timer;

// The programs' globals (m, StaticCommon) are process-wide: their tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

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
			string mx = "127.13." + new System.Random().Next(1, 255) + ".2";
			UdpClient probe = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
			DnsPort = ((IPEndPoint)probe.Client.LocalEndPoint).Port;
			probe.Close();
			dns = Process.Start(new ProcessStartInfo("/usr/sbin/dnsmasq", "--no-daemon --bind-interfaces --listen-address=127.0.0.1 --port=" + DnsPort
				+ " --no-resolv --no-hosts --local=/test/ --mx-host=good.test,mx.good.test --mx-host=mail.test,mx.good.test --host-record=mx.good.test," + mx
				+ " --mx-host=refusing.test,mx.refusing.test --host-record=mx.refusing.test,127.0.0.254") { UseShellExecute = false, RedirectStandardError = true });
			smtp = Process.Start(new ProcessStartInfo("/usr/bin/python3", Path.Combine(Here(), "rcpt_server.py") + " " + mx + " 25 ann bob")
				{ UseShellExecute = false, RedirectStandardOutput = true });
			smtp.StandardOutput.ReadLine();
			for (int i = 0; i < 50; i++)
				try
				{
					new UdpClient(new IPEndPoint(IPAddress.Loopback, DnsPort)).Close();
					Thread.Sleep(100);
				}
				catch (SocketException)
				{
					break;
				}
		}

		static string Here([CallerFilePath] string file = "")
		{
			return Path.GetDirectoryName(file);
		}

		public void Dispose()
		{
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
	public class VerifierProTests : IClassFixture<LocalMailServers>
	{
		MainForm form;

		public VerifierProTests(LocalMailServers servers)
		{
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()));
			form = Program.Start();
			form.Show();
			m.Settings.SMTPSettings.DNSServer = "127.0.0.1:" + servers.DnsPort;
			m.Settings.SMTPSettings.MailFROM = "check@good.test";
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
			timer.Tick += delegate
			{
				foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
					if (form.GetType().Name == "MessageBoxForm")
					{
						messages.Add((string)form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form));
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

		static T Get<T>(object o, string field)
		{
			return (T)o.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(o);
		}

		/// <summary>
		/// Clicks the button that shows item in the window, and waits for the run it starts.
		/// </summary>
		void Click(BarItem item)
		{
			Conveyer before = form.conveyer;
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
			Wait(before);
		}

		void Wait(Conveyer before)
		{
			while (form.conveyer != before && form.conveyer.thread != null && form.conveyer.thread.IsAlive)
			{
				Application.DoEvents();
				Thread.Sleep(20);
			}
			Application.DoEvents();
		}

		static List NewList(params string[] emails)
		{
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
		public void ListIsVerifiedEachAddressGettingItsResult()
		{
			List list = NewList("ann@good.test", "zed@good.test", "ann@@good.test", "ann@nowhere.test");
			Show(list);
			Click(form.contactListsBox.barButtonItemStart);
			Dictionary<string, string> results = Results(list);
			Assert.Equal("OK", results["ann@good.test"]);
			Assert.Equal("Wrong mailbox", results["zed@good.test"]);
			Assert.Equal("Wrong syntax", results["ann@@good.test"]);
			Assert.Equal("Wrong domain", results["ann@nowhere.test"]);
		}

		[Fact]
		public void DomainRuleWithNoDomainIsRefused()
		{
			bool refused = false;
			List<string> messages = Answering(form =>
			{
				DomainRuleDlg dlg = (DomainRuleDlg)form;
				dlg.comboBoxAction.SelectedIndex = (int)DomainAction.MarkGood;
				if (refused)
					dlg.Close();
				else
				{
					refused = true;
					dlg.buttonOK.PerformClick();
				}
			}, form.domainRulesBox.Add);
			Assert.Equal(new[] { "Please, enter domain!" }, messages);
			Assert.Empty(m.DomainRules);
			Assert.Equal(0, form.domainRulesBox.listView.Items.Count);
		}
	}
}
