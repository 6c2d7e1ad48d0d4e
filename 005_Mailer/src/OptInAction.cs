namespace Mailer
{
	/// <summary>
	/// What an opt-in form does with the address posted: the visitor chooses with
	/// Subscribe_UnSubscribe.
	/// </summary>
	public enum OptInAction
	{
		Subscribe,
		Unsubscribe,
		Subscribe_UnSubscribe
	}
}
