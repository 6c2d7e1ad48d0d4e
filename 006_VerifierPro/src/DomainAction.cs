namespace VerifierPro
{
	/// <summary>
	/// What a domain rule does; the values index DomainRule.ActionNames.
	/// </summary>
	public enum DomainAction
	{
		None,
		MarkBad,
		MarkGood
	}
}
