using System;
using System.Collections;
using System.IO;
using System.Net.Security;
using System.Net.Sockets;
using System.Text;

namespace Network.POP3
{
	/// <summary>
	/// A POP3 session with one mailbox, plain or over SSL. Pop3Reply holds the text of the last
	/// reply after its +OK/-ERR, line end included; null when the server could not be reached.
	/// </summary>
	public class POP3Engine
	{
		public enum RetrieveMessageStatus
		{
			Received,
			TooBig,
			Failed
		}

		public Reply Pop3Reply = new Reply();
		public ArrayList Messages = new ArrayList();

		private string user, password, host;
		private int port;
		private bool useSSL;
		private TcpClient client;
		private Stream stream;
		private StreamReader reader;

		public POP3Engine(string user, string password, string host, int port, bool useSSL)
		{
			this.user = user;
			this.password = password;
			this.host = host;
			this.port = port;
			this.useSSL = useSSL;
		}

		/// <summary>
		/// Connects, signs in and lists the messages. False when any step fails, or with the reply
		/// "Empty Mailbox" when there is no message.
		/// </summary>
		public bool Signin()
		{
			try
			{
				client = new TcpClient(host, port);
				NetworkStream network = client.GetStream();
				network.ReadTimeout = network.WriteTimeout = 60000;
				stream = network;
				if (useSSL)
				{
					SslStream ssl = new SslStream(network);
					ssl.AuthenticateAsClient(host);
					stream = ssl;
				}
				reader = new StreamReader(stream, Encoding.GetEncoding(28591));
				if (!(Command(null) && Command("USER " + user) && Command("PASS " + password) && Command("LIST")))
					return false;
				Hashtable ids = new Hashtable();
				foreach (string line in ReadLines())
				{
					string[] fields = line.Split(' ');
					MessageInfo info = new MessageInfo();
					info.ID = fields[0];
					info.SUID = fields[0];
					info.Size = int.Parse(fields[1]);
					Messages.Add(info);
					ids[info.ID] = info;
				}
				// UIDL is optional in POP3; without it a message's number stands for its id.
				if (Command("UIDL"))
					foreach (string line in ReadLines())
					{
						string[] fields = line.Split(' ');
						if (ids[fields[0]] != null)
							((MessageInfo)ids[fields[0]]).SUID = fields[1];
					}
			}
			catch (Exception)
			{
				Pop3Reply.Message = null;
				return false;
			}
			if (Messages.Count == 0)
			{
				Pop3Reply.Message = "Empty Mailbox";
				return false;
			}
			return true;
		}

		public int GetEmailSize(string id)
		{
			foreach (MessageInfo info in Messages)
				if (info.ID == id)
					return info.Size;
			return 0;
		}

		/// <summary>
		/// The whole message, one char a byte.
		/// </summary>
		public RetrieveMessageStatus RetrieveMessage(string id, out string message)
		{
			message = null;
			try
			{
				if (!Command("RETR " + id))
					return RetrieveMessageStatus.Failed;
				message = string.Join("\r\n", (string[])ReadLines().ToArray(typeof(string))) + "\r\n";
			}
			catch (IOException)
			{
				return RetrieveMessageStatus.Failed;
			}
			return RetrieveMessageStatus.Received;
		}

		public void DeleteMessage(string id)
		{
			Command("DELE " + id);
		}

		public void Quit()
		{
			try
			{
				Command("QUIT");
			}
			finally
			{
				client.Close();
			}
		}

		// Sends line (none for the greeting) and reads the one-line reply; true on +OK.
		private bool Command(string line)
		{
			if (line != null)
			{
				byte[] bytes = Encoding.UTF8.GetBytes(line + "\r\n");
				stream.Write(bytes, 0, bytes.Length);
			}
			string reply = reader.ReadLine();
			if (reply == null)
				throw new IOException("the server closed the connection");
			int space = reply.IndexOf(' ');
			Pop3Reply.Message = (space < 0 ? "" : reply.Substring(space + 1)) + "\r\n";
			return reply.StartsWith("+OK");
		}

		// The lines of a multi-line reply up to its ".", with the byte-stuffed dots taken off.
		private ArrayList ReadLines()
		{
			ArrayList lines = new ArrayList();
			string line;
			while ((line = reader.ReadLine()) != null && line != ".")
				lines.Add(line.StartsWith(".") ? line.Substring(1) : line);
			return lines;
		}
	}
}
