using System;
using System.Text;
using System.Threading;

namespace Network.SMTP
{
	/// <summary>
	/// One message (or, in RcptOnly mode, one address check) for the delivery engine. When done it
	/// carries the server's reply, the log of the session and the Sender that ran it.
	/// </summary>
	[Serializable]
	public class SMTPTask
	{
		private static int lastID = 0;

		public int ID = Interlocked.Increment(ref lastID);
		public string From = "";
		public string Rcpt = "";
		public string Message = "";
		public TaskSendingMode SendingMode = TaskSendingMode.Direct;
		public string Status = "";
		public StringBuilder Log = new StringBuilder();
		public Reply Reply = new Reply();
		public Sender Sender;

		public void SetStatus(string status, string log)
		{
			Status = status;
			Log.Append(log + "\r\n");
		}
	}
}
