namespace Network.SMTP
{
	/// <summary>
	/// Mail: send to each recipient's own server; SMTPRelay: send through the relay servers;
	/// RcptOnly: the verifier's check that stops after RCPT TO.
	/// </summary>
	public enum SendingMode
	{
		Mail,
		SMTPRelay,
		RcptOnly
	}
}
