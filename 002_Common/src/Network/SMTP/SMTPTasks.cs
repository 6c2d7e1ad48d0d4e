using System;
using System.Collections;

namespace Network.SMTP
{
	/// <summary>
	/// The tasks a job has handed to the engine and not yet got back. Changes lock the list itself,
	/// the object that readers lock.
	/// </summary>
	[Serializable]
	public class SMTPTasks : ArrayList
	{
		public override int Add(object task)
		{
			lock (this)
				return base.Add(task);
		}

		public override void Remove(object task)
		{
			lock (this)
				base.Remove(task);
		}

		public override void Clear()
		{
			lock (this)
				base.Clear();
		}
	}
}
