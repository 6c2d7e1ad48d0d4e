namespace Mailer
{
	/// <summary>
	/// How a message is being sent: a first send to every recipient, a resend of the failed
	/// ones, a send started by hand or by the scheduler.
	/// </summary>
	public enum MessageSendType
	{
		Send,
		ResendFailed,
		Manual,
		Scheduled
	}
}
