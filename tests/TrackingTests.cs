extern alias MailerApp;
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using MailerApp::Mailer;
using MailerApp::Mailer.Track;
using Stubs.TrackingServer;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The tracking service's stand-in on a free loopback port, the Mailer's settings pointing at
	/// it, and the account that TrackProxy.Init makes there.
	/// </summary>
	public class TrackingServiceFixture : IDisposable
	{
		public TrackingServer Server;

		public TrackingServiceFixture()
		{
			MailerHost.Init();
			TcpListener free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			int port = ((IPEndPoint)free.LocalEndpoint).Port;
			free.Stop();
			Server = new TrackingServer(port, null);
			Server.Start();
			m.Settings.TrackingServiceUrl = Server.Url;
			m.Settings.TrackEnabled = true;
			Microsoft.Win32.Registry.LocalMachine.CreateSubKey(m.HKEY).CreateSubKey("Track").DeleteValue("ClientID", false);
			m.TrackProxy.Init();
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
			m.TrackProxy.SynchronizeTrackingData();
		}

		public void Dispose()
		{
			Server.Stop();
		}
	}

	[Collection("Mailer")]
	public class TrackingTests : IClassFixture<TrackingServiceFixture>
	{
		TrackingServiceFixture service;

		public TrackingTests(TrackingServiceFixture service)
		{
			this.service = service;
		}

		[Fact]
		public void UnpaidPlanLeavesTrackingOffUntilAPlanIsPaid()
		{
			service.SetPlan(0, "");
			string message;
			Assert.True(m.TrackProxy.ClientID > 0);
			Assert.False(m.TrackProxy.IsTrackingSettingsOK(out message));
			Assert.Equal("Tracking subscription isnt active", message);
			Assert.False(m.TrackProxy.IsTrackOK);

			service.SetPlan(100, DateTime.Now.AddYears(1).ToString("yyyy-MM-dd"));
			Assert.True(m.TrackProxy.IsTrackOK);
			Assert.Equal(100, m.Settings.Plan);

			service.SetPlan(100, DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd"));
			Assert.False(m.TrackProxy.IsTrackingSettingsOK(out message));
			Assert.Equal("Tracking plan is expired", message);
		}

		[Fact]
		public void OpenClickAndUnsubscribeOfAMessageReachItsReports()
		{
			int messageID = ++m.TrackProxy.LastMessageID;
			string query = "?c=" + m.TrackProxy.ClientID + "&cm=1&m=" + messageID + "&e=ann@example.test";
			service.Get("/open" + query);
			service.Get("/open" + query.Replace("ann@", "bob@"));
			service.Get("/unsubscribe" + query.Replace("ann@", "bob@"));
			string link = service.Server.Url + "/TestPage.htm";
			Assert.Contains("Test", service.Get("/click" + query + "&url=" + WebUtility.UrlEncode(link)));

			m.TrackProxy.StartGetTrackStatistics();
			for (int i = 0; i < 100 && TrackingManager.GetEmailList(messageID, "Unsubscribe", true).Rows.Count == 0; i++)
				Thread.Sleep(50);

			Assert.Equal(2, TrackingManager.GetTrackingReport(messageID, "").Count);
			TracksData links = TrackingManager.GetLinkStatistics(messageID);
			Assert.Equal(link, links[0].Argument);
			Assert.Equal(1, links[0].ArgValue);
			Assert.Equal("bob@example.test", TrackingManager.GetEmailList(messageID, "Unsubscribe", true).Rows[0][0]);
			Assert.Equal(2, TrackingManager.GetDateStatistics(messageID, 1)[0].ArgValue);
		}
	}
}
