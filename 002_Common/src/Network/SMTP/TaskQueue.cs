using System.Collections;

namespace Network.SMTP
{
	/// <summary>
	/// A queue of tasks shared by threads. Dequeue gives null when it is empty.
	/// </summary>
	public class TaskQueue
	{
		private Queue queue = new Queue();

		public int Count
		{
			get{ lock (queue) return queue.Count; }
		}

		public void Enqueue(SMTPTask task)
		{
			lock (queue)
				queue.Enqueue(task);
		}

		public SMTPTask Dequeue()
		{
			lock (queue)
				return queue.Count == 0 ? null : (SMTPTask)queue.Dequeue();
		}

		public void Clear()
		{
			lock (queue)
				queue.Clear();
		}
	}
}
