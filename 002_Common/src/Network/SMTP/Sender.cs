using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;

namespace Network.SMTP
{
	/// <summary>
	/// Runs its task's SMTP transaction with one server and leaves each reply on the task; the last
	/// one is the result. A failure that never reaches a server gets the code that
	/// Common.SendingResults gives it: 601 no mail server for the domain, 602 connection failed,
	/// 603 DNS look-up failed, 605 connect timeout, 668 no reply in time, -2 anything else.
	/// </summary>
	public class Sender
	{
		private const int ConnectTimeout = 30000;
		private const int ReplyTimeout = 60000;

		public string smtpHost = "";
		public SMTPTask smtpTask;

		private NetworkStream stream;
		private StreamReader reader;

		public Sender(SMTPTask task)
		{
			smtpTask = task;
			task.Sender = this;
		}

		public bool Fail(int code, string message)
		{
			smtpTask.Reply.IntCode = code;
			smtpTask.Reply.Message = message;
			smtpTask.Log.Append("!  " + message + "\r\n");
			return false;
		}

		/// <summary>
		/// False when the server could not be reached, so another may be tried. With a user it
		/// signs in first; in RcptOnly mode it stops after RCPT TO.
		/// </summary>
		public bool Send(string host, int port, string user, string password)
		{
			smtpHost = host;
			smtpTask.SetStatus("Connecting", ">  Connecting to " + host + ":" + port);
			using (TcpClient client = new TcpClient())
			{
				try
				{
					IAsyncResult connecting = client.BeginConnect(host, port, null, null);
					if (!connecting.AsyncWaitHandle.WaitOne(ConnectTimeout))
						return Fail(605, "Connection to " + host + " timed out");
					client.EndConnect(connecting);
				}
				catch (SocketException ex)
				{
					return Fail(602, "Can't connect to " + host + ": " + ex.Message);
				}
				try
				{
					stream = client.GetStream();
					stream.ReadTimeout = stream.WriteTimeout = ReplyTimeout;
					reader = new StreamReader(stream, Encoding.UTF8);
					string helo = Dns.GetHostName();
					smtpTask.Status = "Sending";
					if (Command(null, null, 2)
						&& (Command("EHLO " + helo, null, 2) || Command("HELO " + helo, null, 2))
						&& (string.IsNullOrEmpty(user) || Command("AUTH LOGIN", null, 3)
							&& Command(Convert.ToBase64String(Encoding.UTF8.GetBytes(user)), "[user]", 3)
							&& Command(Convert.ToBase64String(Encoding.UTF8.GetBytes(password)), "[password]", 2))
						&& Command("MAIL FROM:<" + smtpTask.From + ">", null, 2)
						&& Command("RCPT TO:<" + smtpTask.Rcpt + ">", null, 2)
						&& smtpTask.SendingMode != TaskSendingMode.RcptOnly
						&& Command("DATA", null, 3))
						Command(DotStuff(smtpTask.Message) + ".", "[message]", 2);
					Quit();
				}
				catch (IOException ex)
				{
					SocketException inner = ex.InnerException as SocketException;
					// Mono tells a read timeout as WouldBlock.
					if (inner != null && (inner.SocketErrorCode == SocketError.TimedOut || inner.SocketErrorCode == SocketError.WouldBlock))
						Fail(668, "No reply from " + host + " in time");
					else
						Fail(602, "Connection to " + host + " lost: " + ex.Message);
				}
			}
			return true;
		}

		/// <summary>
		/// Sends line (none for the greeting) and reads the reply; true when its code is
		/// expected xx.
		/// </summary>
		private bool Command(string line, string logText, int expected)
		{
			if (line != null)
				Write(line, logText);
			string text = "";
			string replyLine;
			do
			{
				replyLine = reader.ReadLine();
				if (replyLine == null)
					throw new IOException("the server closed the connection");
				text += (text.Length > 0 ? "\r\n" : "") + replyLine;
			}
			while (replyLine.Length > 3 && replyLine[3] == '-');
			int code;
			int.TryParse(replyLine.Substring(0, Math.Min(3, replyLine.Length)), out code);
			smtpTask.Reply.IntCode = code;
			smtpTask.Reply.Message = text;
			smtpTask.Log.Append("<  " + text + "\r\n");
			return code / 100 == expected;
		}

		// The reply stands whether or not the server still takes QUIT.
		private void Quit()
		{
			try
			{
				Write("QUIT", null);
			}
			catch (IOException) {}
		}

		private void Write(string line, string logText)
		{
			smtpTask.Log.Append(">  " + (logText == null ? line : logText) + "\r\n");
			byte[] bytes = Encoding.UTF8.GetBytes(line + "\r\n");
			stream.Write(bytes, 0, bytes.Length);
		}

		// CRLF line ends, a dot doubled at the start of a line, and a final line end.
		private static string DotStuff(string message)
		{
			string data = Regex.Replace(message, "(?<!\r)\n", "\r\n").Replace("\r\n.", "\r\n..");
			if (data.StartsWith("."))
				data = "." + data;
			if (data.Length > 0 && !data.EndsWith("\r\n"))
				data += "\r\n";
			return data;
		}
	}
}
