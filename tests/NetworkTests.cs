using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Common;
using Network.SMTP;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The MIME message as a campaign stores it and reads its images back.
	/// </summary>
	public class MessageTests
	{
		[Fact]
		public void DataKeepsTheHtmlImagesWhereSaveHtmlLooks()
		{
			string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			Directory.CreateDirectory(folder);
			File.WriteAllBytes(Path.Combine(folder, "logo.png"), new byte[] { 1, 2, 3 });
			HtmlEditorDocument document = new HtmlEditorDocument();
			document.BaseUrl = "file:///" + folder;
			CDO.Message message = new CDO.Message();
			message.Subject = "Grüße";
			message.MimeFormatted = true;
			message.SetContentAndCharsetForMHTMLBody("<p>Grüße <img src=\"logo.png\"></p>", "utf-8");
			message.TextBody = "Grüße";
			message.AddRelatedBodyParts(document);
			message.AddAttachment(Path.Combine(folder, "logo.png"), "", "");

			CDO.Message read = new CDO.Message();
			// Reading Data back into a new message checks that the non-ASCII subject and bodies
			// survive encoding and decoding.
			read.Data = message.Data;
			Assert.Equal("Grüße", read.Subject);
			Assert.Equal("Grüße", read.TextBody);
			Assert.Equal("multipart/related", read.BodyParts[1].ContentMediaType);
			CDO.BodyPart logo = read.BodyParts[1].BodyParts[2];
			Assert.Equal("logo.png", logo.Content_Location);
			// The HTML now refers to the image by its Content-ID, while Content-Location keeps the
			// relative name it had in the source.
			Assert.Contains("cid:" + logo.Content_Id, read.HTMLBody);
			CDO.Stream content = logo.GetDecodedContentStream();
			Assert.Equal(new byte[] { 1, 2, 3 }, content.Read(content.Size));
			Directory.Delete(folder, true);
		}
	}

	/// <summary>
	/// The direct engine against a DNS server (dnsmasq) on a free loopback port.
	/// </summary>
	public class DirectMailerTests : IDisposable
	{
		private Process dns;
		private int port;

		public DirectMailerTests()
		{
			dns = Dnsmasq("--mx-host=refusing.test,mx.refusing.test --host-record=mx.refusing.test,127.0.0.254", out port);
		}

		/// <summary>
		/// dnsmasq on a free loopback port, answering for .test with these records; returned once
		/// it listens.
		/// </summary>
		internal static Process Dnsmasq(string records, out int port)
		{
			// Port 0 lets the system pick a free UDP port. The probe is closed again so that
			// dnsmasq can bind that port.
			UdpClient probe = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
			port = ((IPEndPoint)probe.Client.LocalEndPoint).Port;
			probe.Close();
			// With --local=/test/, --no-resolv and --no-hosts, names under .test are answered only
			// from the records passed in and are never forwarded, so missing.test gets no answer
			// at all.
			Process dns = Process.Start(new ProcessStartInfo("/usr/sbin/dnsmasq", "--no-daemon --bind-interfaces --listen-address=127.0.0.1 --port=" + port
				+ " --no-resolv --no-hosts --local=/test/ " + records) { UseShellExecute = false, RedirectStandardError = true });
			// Ready once its port is taken.
			for (int i = 0; i < 50; i++)
				try
				{
					// Binding succeeds only while dnsmasq has not taken the port yet, so the
					// SocketException is the ready signal. After 50 tries of 100 ms, about 5
					// seconds, the process is returned whether or not it listens.
					new UdpClient(new IPEndPoint(IPAddress.Loopback, port)).Close();
					Thread.Sleep(100);
				}
				catch (SocketException)
				{
					break;
				}
			return dns;
		}

		public void Dispose()
		{
			dns.Kill();
			dns.WaitForExit();
		}

		[Fact]
		public void FailuresThatReachNoServerGetTheirSendingResultsCodes()
		{
			SMTPSettings settings = new SMTPSettings();
			settings.DNSServer = "127.0.0.1:" + port;
			DirectMailer mailer = new DirectMailer();
			mailer.Setup(settings);
			mailer.Start();
			foreach (string rcpt in new string[] { "ann@missing.test", "bob@refusing.test" })
			{
				SMTPTask task = new SMTPTask();
				task.Rcpt = rcpt;
				mailer.AddTask(task);
			}
			Dictionary<string, SMTPTask> done = new Dictionary<string, SMTPTask>();
			// A null from Dequeue means nothing is processed yet. Polling stops once both
			// recipients are in or after 20 seconds, and a recipient still missing then fails at
			// its dictionary lookup.
			for (DateTime until = DateTime.Now.AddSeconds(20); done.Count < 2 && DateTime.Now < until; )
			{
				SMTPTask task = mailer.Processed.Dequeue();
				if (task == null)
					Thread.Sleep(50);
				else
					done[task.Rcpt] = task;
			}
			Assert.Equal(601, done["ann@missing.test"].Reply.IntCode);
			Assert.Equal(602, done["bob@refusing.test"].Reply.IntCode);
			// The MX lookup succeeded for this recipient: the sender kept the address the MX host
			// resolved to.
			Assert.Equal("127.0.0.254", done["bob@refusing.test"].Sender.smtpHost);
		}
	}
}
