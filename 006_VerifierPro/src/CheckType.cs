namespace VerifierPro
{
	/// <summary>
	/// Which addresses a run verifies. Default verifies all but those inside the settings' day
	/// windows; the others pick by the stored result code.
	/// </summary>
	public enum CheckType
	{
		Default,
		All,
		New,
		OnlyGood,
		OnlyBad,
		GreyListed,
		Specified
	}
}
