using System.Collections;

namespace Network.SMTP
{
	/// <summary>
	/// The DirectMailer's pool sending through the relay servers in use: each thread is bound to
	/// one server, one at a time in Normal mode or up to the server's ThreadsCount.
	/// </summary>
	public class RelayMailer : DirectMailer
	{
		private Hashtable busy = new Hashtable();

		public int ThreadsCount
		{
			get{ return Pool.Count; }
		}

		public int QueueCount
		{
			get{ return Queue.Count; }
		}

		public int ProcessedCount
		{
			get{ return Processed.Count; }
		}

		protected override object FreeSlot()
		{
			foreach (RelayServer server in settings.RelayServers)
				if (server.Use && Busy(server) < (server.SendingMode == RelaySendingMode.Normal ? 1 : server.ThreadsCount))
					return server;
			return null;
		}

		protected override void Taken(object slot, int count)
		{
			busy[slot] = Busy(slot) + count;
		}

		private int Busy(object server)
		{
			return busy[server] == null ? 0 : (int)busy[server];
		}

		protected override void Send(Sender sender, object slot)
		{
			RelayServer server = (RelayServer)slot;
			sender.Send(server.Host, server.Port, server.User, server.Password);
		}
	}
}
