namespace Mailer
{
	/// <summary>
	/// Where a campaign message stands in its sending.
	/// </summary>
	public enum CampaignMessageState
	{
		New,
		Sending,
		Stopped,
		Sent
	}
}
