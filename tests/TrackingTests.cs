extern alias MailerApp;
using System;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Threading;
using MailerApp::Mailer;
using MailerApp::Mailer.OptInForm;
using MailerApp::Mailer.Track;
using Stubs.TrackingServer;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The tracking service's stand-in at the address the Mailer's settings give by default, and
	/// the account that TrackProxy.Init makes there.
	/// </summary>
	public class TrackingServiceFixture : IDisposable
	{
		public TrackingServer Server;

		public TrackingServiceFixture()
		{
			Assert.NotNull(MailerHost.MainForm);
			// At the default address, where the generated opt-in forms post.
			Server = new TrackingServer(new Uri(new Settings().TrackingServiceUrl).Port, null);
			Server.Start();
			m.Settings.TrackEnabled = true;
			// Without a stored ClientID, Init makes a new account on this server instead of
			// reusing one from an earlier run.
			Microsoft.Win32.Registry.LocalMachine.CreateSubKey(m.HKEY).CreateSubKey("Track").DeleteValue("ClientID", false);
			m.TrackProxy.Init();
			// Waits at most 200 × 50 ms = 10 seconds for the tracking settings or an AutoDomain,
			// then goes on either way.
			for (int i = 0; i < 200 && !m.Settings.IsTrackSettingsOK && m.Settings.AutoDomain.Length == 0; i++)
				Thread.Sleep(50);
		}

		/// <summary>
		/// A request as a mail client, a browser or the test's own call makes it.
		/// </summary>
		public string Get(string path)
		{
			using (WebClient client = new WebClient())
				return client.DownloadString(Server.Url + path);
		}

		public void SetPlan(int plan, string endDate)
		{
			using (WebClient client = new WebClient())
			{
				client.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
				client.UploadString(Server.Url + "/SetPlan", "ClientID=" + m.TrackProxy.ClientID + "&Plan=" + plan + "&EndDate=" + endDate);
			}
			// The Mailer sees the new plan only after it synchronizes, so asserts made right after
			// SetPlan already see it.
			m.TrackProxy.SynchronizeTrackingData();
		}

		/// <summary>
		/// Later starts of the Mailer find no account.
		/// </summary>
		public void Dispose()
		{
			Server.Stop();
			m.Settings.TrackEnabled = false;
			// Saving makes TrackEnabled false last beyond this run.
			m.Settings.Save();
			Microsoft.Win32.Registry.LocalMachine.CreateSubKey(m.HKEY).CreateSubKey("Track").DeleteValue("ClientID", false);
		}
	}

	/// <summary>
	/// Tests in the same collection never run in parallel, so they take turns with the shared main
	/// form and m.
	/// </summary>
	[Collection("Mailer")]
	public class TrackingTests : IClassFixture<TrackingServiceFixture>
	{
		TrackingServiceFixture service;
		MainForm form = MailerHost.MainForm;
		/// <summary>
		/// A date one year ahead keeps the paid plan unexpired while the tests run.
		/// </summary>
		static string Paid = DateTime.Now.AddYears(1).ToString("yyyy-MM-dd");

		public TrackingTests(TrackingServiceFixture service)
		{
			this.service = service;
		}

		/// <summary>
		/// A message to a new list of these addresses, with one link, sent through a relay.
		/// </summary>
		CampaignMessage SendWithALink(SmtpServer relay, string name, params string[] addresses)
		{
			m.listManager.ImportFromTextFile(MailerTests.Temp(name + ".txt", addresses), m.listManager.NewList(name, ""));
			CampaignMessage message = MailerTests.NewCampaign(name, name).Messages[0];
			form.textBoxSubject.Text = "News";
			form.htmlEditorBox.textBox.Text = "<html><body><p><a href=\"http://example.test/news.htm\">Read</a></p></body></html>";
			form.SaveMessage();
			MailerTests.Send(message);
			return message;
		}

		/// <summary>
		/// The addresses that a received message's links and images call.
		/// </summary>
		static string[] Calls(string mail)
		{
			// Undoes quoted-printable so the attributes can be matched: soft breaks "=\r\n" are
			// dropped and each =XX becomes one character. For example, "href=3D" becomes "href=".
			mail = Regex.Replace(mail.Replace("=\r\n", ""), "=([0-9A-F]{2})", x => ((char)Convert.ToInt32(x.Groups[1].Value, 16)).ToString());
			// Attribute values are HTML-encoded, so "&amp;" in a link is turned back into "&".
			return Regex.Matches(mail, "(?:href|src)=\"([^\"]*)\"").Cast<Match>().Select(x => WebUtility.HtmlDecode(x.Groups[1].Value)).ToArray();
		}

		static bool Subscribed(string list, string email)
		{
			bool subscribed = false;
			Assert.True(m.Lists[list].IsEmailExists(email, ref subscribed));
			return subscribed;
		}

		[Fact]
		public void UnpaidPlanLeavesTrackingOffAndSendingUnlimited()
		{
			service.SetPlan(0, "");
			string message;
			Assert.True(m.TrackProxy.ClientID > 0);
			Assert.False(m.TrackProxy.IsTrackingSettingsOK(out message));
			Assert.Equal("Tracking subscription isnt active", message);
			Assert.False(m.TrackProxy.IsTrackOK);
			using (SmtpServer relay = MailerTests.Relay())
			{
				CampaignMessage sent = SendWithALink(relay, "Unpaid", "ann@u.test", "bob@u.test");
				Assert.False(sent.TrackOpens);
				Assert.False(sent.manager.PlanExceeded);
				Assert.Equal(2, sent.Report.CountOK);
				// Without a paid plan, the link is sent unchanged, and the message has no open
				// image or unsubscribe link.
				Assert.Equal(new[] { "http://example.test/news.htm" }, Calls(relay.Received("bob@u.test")));
			}

			service.SetPlan(100, Paid);
			Assert.True(m.TrackProxy.IsTrackOK);
			Assert.Equal(100, m.Settings.Plan);

			// An end date of yesterday makes the plan expired.
			service.SetPlan(100, DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd"));
			Assert.False(m.TrackProxy.IsTrackingSettingsOK(out message));
			Assert.Equal("Tracking plan is expired", message);
		}

		[Fact]
		public void ASentMessagesOpenClickAndUnsubscribeReachItsReportsAndItsList()
		{
			service.SetPlan(100, Paid);
			m.listManager.ImportFromTextFile(MailerTests.Temp("Others.txt", "bob@t.test"), m.listManager.NewList("Others", ""));
			using (SmtpServer relay = MailerTests.Relay())
			{
				CampaignMessage message = SendWithALink(relay, "Tracked", "ann@t.test", "bob@t.test");
				Assert.True(message.TrackOpens);
				string[] ann = Calls(relay.Received("ann@t.test")), bob = Calls(relay.Received("bob@t.test"));
				// Bob's calls come in this order: the tracked link, the open image and the
				// unsubscribe link.
				Assert.Equal(3, bob.Length);
				Assert.Contains("url=" + Uri.EscapeDataString("http://example.test/news.htm"), bob[0]);
				// Only the part from "/open" on is requested, against the test server. Substring
				// throws if the path is missing.
				service.Get(ann[1].Substring(ann[1].IndexOf("/open")));
				service.Get(bob[1].Substring(bob[1].IndexOf("/open")));
				HttpWebRequest click = (HttpWebRequest)WebRequest.Create(bob[0]);
				// The redirect is not followed, so the Location header can be checked and
				// example.test is never contacted.
				click.AllowAutoRedirect = false;
				using (HttpWebResponse response = (HttpWebResponse)click.GetResponse())
					Assert.Equal("http://example.test/news.htm", response.Headers["Location"]);
				Assert.Contains("unsubscribed", service.Get(bob[2].Substring(bob[2].IndexOf("/unsubscribe"))));

				m.TrackProxy.StartGetTrackStatistics();
				// A list changes only after the statistics are fetched, so this waits until Bob is
				// unsubscribed.
				MailerHost.Wait(() => !Subscribed("Tracked", "bob@t.test"));
				Assert.True(Subscribed("Tracked", "ann@t.test"));

				int opens = 0, unsubscribes = 0;
				ListView links = null;
				MailerHost.Answer<ReportsDlg>(dlg =>
				{
					opens = MailerHost.Get<TrackingStatisticsBox>(dlg, "trackingStatisticsBox").recordsCount;
					unsubscribes = MailerHost.Get<TrackingStatisticsBox>(dlg, "trackingStatisticsBoxForUnsubscribed").recordsCount;
					links = MailerHost.Get<ListView>(MailerHost.Get<LinksStatisticBox>(dlg, "linksStatisticBox"), "listViewLinks");
					MailerHost.Answer<UnsubscribeDlg>(u =>
					{
						MailerHost.Get<SubscriptionFromBox>(u, "subscriptionFromBox").radioButtonGlobal.Checked = true;
						MailerHost.Click(u, "buttonOk");
					});
					MailerHost.Get<TrackingStatisticsBox>(dlg, "trackingStatisticsBoxForUnsubscribed").toolStripButtonUnsubscribe.PerformClick();
					dlg.Close();
				});
				// The Answer handlers must be registered before the menu click. The counts they
				// set are read only after the click returns.
				form.MainMenuStrip.Items.OfType<ToolStripMenuItem>().SelectMany(i => i.DropDownItems.OfType<ToolStripItem>()).First(i => i.Text == "Re&ports...").PerformClick();
				Assert.Equal(2, opens);
				Assert.Equal(1, unsubscribes);
				Assert.Equal("http://example.test/news.htm", links.Items[0].SubItems[1].Text);
				// Only Bob clicked, so the link shows one click.
				Assert.Equal("1", links.Items[0].SubItems[2].Text);
				// The report's Unsubscribe takes the address out of every list.
				Assert.False(Subscribed("Others", "bob@t.test"));
			}
		}

		[Fact]
		public void AnOptInFormsSignUpLandsInItsListAfterUpdate()
		{
			service.SetPlan(100, Paid);
			m.listManager.NewList("Sign-ups", "");
			OptInFormsListBox box = form.optInFormsListBox;
			MailerHost.Answer<OptInFormsWizard>(w =>
			{
				OptInSettingsBox settings = MailerHost.Get<OptInSettingsBox>(w, "optInSettingsBox");
				settings.textBoxName.Text = "Newsletter";
				settings.comboBoxLists.SelectedItem = "Sign-ups";
				settings.checkedListBoxFields.SetItemChecked(0, true);
				MailerHost.Click(w, "buttonNext");
			});
			DataTests.ItemClick(box, "barButtonItemAdd");
			string html = null;
			MailerHost.Answer<OptInGenerationDlg>(dlg =>
			{
				html = dlg.optInGenerationBox.textBoxCode.Text;
				dlg.Close();
			});
			DataTests.ItemClick(box, "barButtonItemGenerateHtml");

			// The WordPress page: the same form in opt-in.php, saved where the file dialog says.
			string php = System.IO.Path.Combine(MailerHost.Home, "opt-in.php");
			// The file dialog and the message box are answered before the click that opens them.
			BounceTests.Press("Save", php);
			MailerHost.AnswerBox("OK");
			DataTests.ItemClick(box, "barButtonItemGenerateWordpress");
			Assert.Contains("name=\"form_id\" value=\"" + m.Settings.OptInList["Newsletter"].ID + "\"", System.IO.File.ReadAllText(php));

			string action = Regex.Match(html, "action=\"([^\"]*)\"").Groups[1].Value;
			// The post body is built from the form's name/value pairs, and then the subscriber's
			// own fields are added.
			string post = string.Join("&", Regex.Matches(html, "name=\"(\\w+)\" value=\"([^\"]*)\"").Cast<Match>().Select(x => x.Groups[1].Value + "=" + x.Groups[2].Value))
				+ "&email=" + WebUtility.UrlEncode("new@s.test") + "&name=New";
			Assert.Contains("form_id=", post);
			Assert.Contains("action_id=1", post);
			using (WebClient client = new WebClient())
			{
				client.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
				client.UploadString(action, post);
			}
			MailerHost.AnswerBox("OK");
			DataTests.ItemClick(box, "barButtonItemUpdate");
			bool subscribed = false;
			MailerHost.Wait(() => m.Lists["Sign-ups"].IsEmailExists("new@s.test", ref subscribed));
			Assert.True(subscribed);
			// Reloading the settings from file checks that the form's list was saved, not only
			// kept in memory.
			Assert.Equal("Sign-ups", Settings.Load(FileNames.Settings).OptInList["Newsletter"].ListName);
		}

		[Fact]
		public void TheSubscriptionWizardUnsubscribesAndSubscribesAnExternalTablesAddresses()
		{
			m.listManager.ImportFromTextFile(MailerTests.Temp("Members.txt", "ann@w.test", "bob@w.test", "cy@w.test"), m.listManager.NewList("Members", ""));
			DataTests.AddDatabase(m.Databases, "Leavers", DataTests.MakeDb("Leavers.mdb",
				"CREATE TABLE People (ID INTEGER PRIMARY KEY, Email TEXT); INSERT INTO People (Email) VALUES ('ann@w.test'), ('bob@w.test')"));
			// Unsubscribing first means the second pass shows that Ann and Bob are subscribed
			// again.
			foreach (string action in new[] { "radioButtonUnsubscribe", "radioButtonSubscribe" })
			{
				MailerHost.Answer<SubscriptionWizard>(w =>
				{
					MailerHost.Get<Common.DatabasesBox>(w, "databasesBox").SelectDatabase("Leavers");
					MailerHost.Click(w, "buttonNext");
					MailerHost.Click(w, "buttonNext");
					MailerHost.Click(w, "buttonNext");
					MailerHost.Get<ComboBox>(MailerHost.Get<SubscriptionFromBox>(w, "subscriptionFromBox"), "comboBoxLists").SelectedItem = "Members";
					MailerHost.Get<RadioButton>(w, action).Checked = true;
					MailerHost.Click(w, "buttonNext");
					// After the action runs, Next stays disabled until processing ends.
					MailerHost.Wait(() => MailerHost.Get<Button>(w, "buttonNext").Enabled);
					MailerHost.Click(w, "buttonNext");
				});
				DataTests.ItemClick(form.contactListsBox, "barButtonItemSubscription");
				Assert.Equal(action == "radioButtonSubscribe", Subscribed("Members", "ann@w.test"));
				Assert.Equal(action == "radioButtonSubscribe", Subscribed("Members", "bob@w.test"));
				// Cy is not in the external table, so he stays subscribed through both passes.
				Assert.True(Subscribed("Members", "cy@w.test"));
			}
		}
	}
}
