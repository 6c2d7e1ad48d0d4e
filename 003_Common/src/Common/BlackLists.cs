using System;
using System.Text; 
using System.Net;
using System.Net.Sockets; 
 
namespace Common
{ 
	/// <summary> 
	/// Summary description for BlackLists. 
	/// </summary> 
	public class BlackLists
	{ 
		/// <summary>
		/// Whole response body of the address lookup, not trimmed, so it may include trailing
		/// whitespace.
		/// </summary>
		public string					IP;
		public string					Info;
		/// <summary>
		/// Distinct blocklist links found by Parse; their order is not guaranteed.
		/// </summary>
		public System.Collections.ArrayList Items;
		private System.Threading.Thread		threadIP;
		private System.Threading.Thread		threadWhoIs;
		public string					Server = "rbl.completewhois.com";
		public event VoidDelegate		GotIP;
		public event VoidDelegate		GotWhoIs;

		/// <summary>
		/// The callback runs on the worker thread, not the UI thread. Background threads do not
		/// keep the process alive on exit.
		/// </summary>
		public void StartGetIP(VoidDelegate GotIP)
		{
			this.GotIP		= GotIP;

			threadIP			= new System.Threading.Thread(new System.Threading.ThreadStart(ThreadGetIP));
			threadIP.Name		= "GetIP";
			threadIP.IsBackground = true;
			threadIP.Start();
		}

		public void ThreadGetIP()
		{
			IP = string.Empty;
			GetIP();
			if(GotIP!=null)
			{
				GotIP();
			}
		}

		public void GetIP()
		{
			// Cleared first so that any failure leaves IP empty.
			IP = string.Empty;
			try
			{ 
				WebClient wc = new WebClient();
				byte[] content = wc.DownloadData("http://www.email-unlimited.com/tools/getmyip.aspx");
				if(content!=null&&content.Length>0)
				{
					IP = System.Text.ASCIIEncoding.ASCII.GetString(content);
				}
			}
			catch(Exception x)
			{
				ExMgr.Alert(x);
			}
		}

		public void StartGetWhoIs(VoidDelegate GotWhoIs)
		{
			this.GotWhoIs = GotWhoIs;

			threadWhoIs			= new System.Threading.Thread(new System.Threading.ThreadStart(ThreadWhoIsRun));
			threadWhoIs.Name		= "GetWhoIs";
			threadWhoIs.IsBackground = true;
			threadWhoIs.Start();
		}

		private void ThreadWhoIsRun()
		{
			GetWhoIs();
			if(GotWhoIs!=null)
			{
				GotWhoIs();
			}
		}

		public void GetWhoIs()
		{
			Info = string.Empty;
			Items = new System.Collections.ArrayList();
			try
			{ 
				System.Text.StringBuilder sb = new System.Text.StringBuilder();

				TcpClient tcpClient = new TcpClient();
				// Whois-style query on port 43: the address plus CRLF, then the reply is read to
				// the end.
				tcpClient.Connect(Server, 43);

				NetworkStream netStream = tcpClient.GetStream();

				byte[] outStream		= System.Text.ASCIIEncoding.ASCII.GetBytes(IP + "\r\n");
				netStream.Write(outStream, 0, outStream.Length);

				byte[] byteBuffer		= new byte[8192];
				int iRead				= netStream.Read(byteBuffer, 0, byteBuffer.Length);
				// Read returns 0 only when the server closes the connection, so this collects the
				// full reply.
				while(iRead>0)
				{
					sb.Append(System.Text.ASCIIEncoding.ASCII.GetString(byteBuffer, 0, iRead));
					iRead				= netStream.Read(byteBuffer, 0, byteBuffer.Length);
				}
				netStream.Close();
				tcpClient.Close();

				Info					= sb.ToString();
				Parse();
			}
			catch(Exception x)
			{
				ExMgr.Alert(x);
			}
		}
		
		public void Parse()
		{
			System.Collections.Hashtable hash = new System.Collections.Hashtable();

			if(Info!=null&&Info.Length>2)
			{
				// Splits on CR and LF separately, so each CRLF gives an empty entry; the length
				// check below drops those.
				string[] lines = Info.Split("\r\n".ToCharArray());

				bool setParse = true;
				foreach(string line in lines)
				{
					if(line!=null)
					{
						if(line.ToLower().IndexOf("[other")>-1)
						{
							setParse = true;
						}
						else if(line.IndexOf("\0")<=-1&&line.Length>=3)
						{
							if(setParse&&line.ToLower().IndexOf("listed in")>-1&&line.ToLower().IndexOf("http://")>-1)
							{
								string crop		= line.Substring(line.ToLower().IndexOf("http://"));
								if(!hash.ContainsKey(crop))
								{
									hash.Add(crop, crop);
								}
							}
						}
					}
				}
			}
			if(hash.Count>0)
			{
				foreach(System.Collections.DictionaryEntry de in hash)
				{
					Items.Add(de.Value);
				}
			}
		}
	}
} 
