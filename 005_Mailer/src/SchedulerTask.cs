using System;

namespace Mailer
{
	/// <summary>
	/// When a campaign message is sent by the scheduler: once at StartTime, or repeatedly every
	/// TimeStep from it. Scheduled marks a task the user has set up; Enabled whether it runs.
	/// </summary>
	[Serializable]
	public class SchedulerTask
	{
		public delegate void CampaignMessageTimeChangedDelegate(SchedulerTask schedulerTask);

		/// <summary>
		/// Raised whenever a task's start time changes, on the thread that changes it.
		/// </summary>
		public static event CampaignMessageTimeChangedDelegate SendingTimeChanged;

		public bool Enabled;
		public bool Scheduled;
		public bool Repeatedly;
		public bool Sent;
		public TimeSpan TimeStep = new TimeSpan(1, 0, 0, 0);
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
		/// Moves a repeated task's start time past the times already gone by, a step at a time.
		/// </summary>
		public void CreteNextStartTime()
		{
			if (TimeStep <= TimeSpan.Zero || startTime >= DateTime.Now)
				return;
			long steps = (DateTime.Now - startTime).Ticks / TimeStep.Ticks + 1;
			StartTime = startTime.AddTicks(steps * TimeStep.Ticks);
		}

		/// <summary>
		/// Takes the message off the schedule.
		/// </summary>
		public void Clear()
		{
			Enabled = false;
			Scheduled = false;
			Repeatedly = false;
			Sent = false;
		}

		public SchedulerTask Clone()
		{
			return (SchedulerTask)MemberwiseClone();
		}
	}
}
