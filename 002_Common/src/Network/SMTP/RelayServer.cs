using System;

namespace Network.SMTP
{
	/// <summary>
	/// A relay server of the settings. With a User it signs in (AUTH LOGIN) before sending.
	/// </summary>
	[Serializable]
	public class RelayServer
	{
		public string Host = "";
		public int Port = 25;
		public string User = "";
		public string Password = "";
		public bool Use = true;
		public RelaySendingMode SendingMode = RelaySendingMode.Normal;
		public int ThreadsCount = 1;
	}
}
