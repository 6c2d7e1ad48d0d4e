namespace Mailer
{
	/// <summary>
	/// Takes the campaign message whose state changed.
	/// </summary>
	public delegate void CampaignMessageStateChangedDelegate(CampaignMessage campaignMessage);
}
