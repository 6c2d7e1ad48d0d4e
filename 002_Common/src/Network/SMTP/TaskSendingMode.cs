namespace Network.SMTP
{
	/// <summary>
	/// Direct: the whole transaction with DATA; RcptOnly: stop after RCPT TO.
	/// </summary>
	public enum TaskSendingMode
	{
		Direct,
		RcptOnly
	}
}
