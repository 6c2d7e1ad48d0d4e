namespace VerifierPro
{
	public enum RecipientsSourceType
	{
		List,
		DBSource,
		/// <summary>
		/// TextSource has no page in MainForm, so RefreshView leaves it alone.
		/// </summary>
		TextSource
	}
}
