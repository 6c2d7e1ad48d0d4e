using System;
using Common;

namespace Mailer
{
	/// <summary>
	/// Event arguments carrying the status of a campaign message.
	/// </summary>
	public class CampaignMessageStateArgs : EventArgs
	{
		public string status;

		/// <summary>
		/// The status text is carried unchanged to event handlers.
		/// </summary>
		public CampaignMessageStateArgs(string status)
		{
			this.status = status;
		}
	}
}
