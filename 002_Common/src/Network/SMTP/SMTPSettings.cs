using System;
using System.Collections.Generic;

namespace Network.SMTP
{
	/// <summary>
	/// How the delivery engine sends, saved with each program's settings. DNSServer is the server
	/// asked for MX records, as "address" or "address:port"; empty asks the system's.
	/// </summary>
	[Serializable]
	public class SMTPSettings
	{
		public string MailFROM = "";
		public SendingMode SendingMode = SendingMode.Mail;
		public SendingType SendingType = SendingType.Direct;
		public int ThreadsCount = 10;
		public int Attempts = 0;
		public string DNSServer = "";
		public List<RelayServer> RelayServers = new List<RelayServer>();
		public bool UseDontSendDomains = false;
		public List<string> DontSendDomains = new List<string>();
		public bool useDontSendAccounts = false;
		public List<string> dontSendAccounts = new List<string>();
		public bool CheckConnection = false;
	}
}
