namespace Mailer
{
	/// <summary>
	/// What BounceWizard does with the bounced emails of the chosen types.
	/// </summary>
	public enum BouncedAction
	{
		Delete,
		Unsubscribe,
		Export,
		AddToNewlist
	}
}
