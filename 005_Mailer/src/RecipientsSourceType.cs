namespace Mailer
{
	/// <summary>
	/// What a RecipientsSource reads its addresses from; saved as its int value.
	/// </summary>
	public enum RecipientsSourceType
	{
		Undefined,
		List,
		DBSource,
		Query,
		TextFile,
		Collection,
		WAB,
		Outlook,
		Lists,
		RecipientsList
	}
}
