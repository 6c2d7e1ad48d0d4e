namespace ContactLists
{
	/// <summary>
	/// Where addresses go: a list that exists, a new list, or the Recycle list.
	/// </summary>
	public enum ToListChoiceEnum
	{
		Existing,
		New,
		Recycle
	}
}
