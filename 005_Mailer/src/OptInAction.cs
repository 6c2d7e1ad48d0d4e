namespace Mailer
{
	/// <summary>
	/// What an opt-in form offers its visitor.
	/// </summary>
	public enum OptInAction
	{
		Subscribe,
		Unsubscribe,
		Subscribe_UnSubscribe
	}
}
