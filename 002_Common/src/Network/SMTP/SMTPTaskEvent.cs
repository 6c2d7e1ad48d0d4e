namespace Network.SMTP
{
	/// <summary>
	/// Called with the single task the event is about.
	/// </summary>
	public delegate void SMTPTaskEvent(SMTPTask smtpTask);
}
