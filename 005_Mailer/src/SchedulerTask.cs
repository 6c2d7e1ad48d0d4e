using System;

namespace Mailer
{
	/// <summary>
	/// When a message is sent by the scheduler: once at StartTime, or repeatedly every TimeStep.
	/// </summary>
	[Serializable]
	public class SchedulerTask
	{
		public delegate void CampaignMessageTimeChangedDelegate(SchedulerTask schedulerTask);
		public static event CampaignMessageTimeChangedDelegate SendingTimeChanged;

		public bool Scheduled;
		public bool Enabled;
		public bool Repeatedly;
		public bool Sent;
		public TimeSpan TimeStep = TimeSpan.FromDays(1);
		private DateTime startTime = DateTime.Now;

		public DateTime StartTime
		{
			get { return startTime; }
			set
			{
				startTime = value;
				if (SendingTimeChanged != null)
					SendingTimeChanged(this);
			}
		}

		/// <summary>
		/// Moves a repeated task's start past the present by whole steps.
		/// </summary>
		public void CreteNextStartTime()
		{
			if (TimeStep <= TimeSpan.Zero)
				return;
			DateTime next = startTime;
			while (next < DateTime.Now)
				next += TimeStep;
			StartTime = next;
		}

		public void Clear()
		{
			Scheduled = Enabled = Repeatedly = Sent = false;
		}

		public SchedulerTask Clone()
		{
			return (SchedulerTask)MemberwiseClone();
		}
	}
}
