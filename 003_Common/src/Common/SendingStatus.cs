namespace Common
{
	/// <summary>
	/// Codes of the sending results, the keys of SendingResults. They run from 0 without gaps,
	/// as SendingResults' name lookup probes them, and Unknown is SendingResults.UnknownCode.
	/// </summary>
	public static class SendingStatus
	{
		public const int New = 0;
		public const int OK = 1;
		public const int Unknown = 2;
		public const int WrongSyntax = 3;
		public const int Duplicate = 4;
		public const int Unsubscribed = 5;
		public const int WrongDomain = 6;
		public const int ErrorConnection = 7;
		public const int Timeout = 8;
		public const int NoSockProxy = 9;
		public const int SocksProxyError = 10;
		public const int WrongMailBox = 11;
		public const int TempWrongMailBox = 12;
		public const int Antispam = 13;
		public const int MaxConnections = 14;
		public const int Rejected = 15;
		public const int DontSendDomain = 16;
		public const int DontSendName = 17;
		public const int GreyListed = 18;
	}
}
