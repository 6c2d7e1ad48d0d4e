namespace Network.SMTP
{
	/// <summary>
	/// Stopped is 0, so it is the value of a status never set.
	/// </summary>
	public enum MailerStatus
	{
		Stopped,
		Work
	}
}
