using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using DnsClient;

namespace Network.SMTP
{
	/// <summary>
	/// Sends queued tasks on a pool of up to SMTPSettings.ThreadsCount threads, each started when
	/// a task comes and ended when the queue is empty. Each recipient's domain is resolved to the
	/// addresses of its MX hosts (its own address when it has no MX) through the DNS server of the
	/// settings and kept in IPAddressCache; the hosts are tried in order on port 25. Done tasks go
	/// to Processed and are announced by MessageSent.
	/// </summary>
	public class DirectMailer
	{
		public TaskQueue Queue = new TaskQueue();
		public TaskQueue Processed = new TaskQueue();
		public ArrayList Pool = new ArrayList();
		public event Common.VoidDelegate ThreadCountChanged;
		public event SMTPTaskEvent MessageSent;

		protected SMTPSettings settings;
		private MailerStatus status = MailerStatus.Stopped;
		private LookupClient lookup;

		public void Setup(SMTPSettings settings)
		{
			this.settings = settings;
			string[] server = (settings.DNSServer == null ? "" : settings.DNSServer.Trim()).Split(':');
			LookupClientOptions options = server[0].Length == 0 ? new LookupClientOptions()
				: new LookupClientOptions(new IPEndPoint(IPAddress.Parse(server[0]), server.Length > 1 ? int.Parse(server[1]) : 53));
			options.ThrowDnsErrors = true;
			lookup = new LookupClient(options);
		}

		public void Start()
		{
			Processed.Clear();
			status = MailerStatus.Work;
		}

		/// <summary>
		/// Drops the queued tasks; the threads end after the task each is sending.
		/// </summary>
		public void Stop()
		{
			status = MailerStatus.Stopped;
			Queue.Clear();
		}

		public void AddTask(SMTPTask task)
		{
			Thread thread = null;
			lock (Pool)
			{
				Queue.Enqueue(task);
				object slot = FreeSlot();
				if (slot != null)
				{
					Taken(slot, 1);
					thread = new Thread(Work);
					thread.Name = "Sender";
					thread.IsBackground = true;
					Pool.Add(thread);
					thread.Start(slot);
				}
			}
			if (thread != null && ThreadCountChanged != null)
				ThreadCountChanged();
		}

		/// <summary>
		/// What a new thread sends through, or null when the pool is full.
		/// </summary>
		protected virtual object FreeSlot()
		{
			return Pool.Count < settings.ThreadsCount ? this : null;
		}

		protected virtual void Taken(object slot, int count)
		{
		}

		private void Work(object slot)
		{
			while (true)
			{
				SMTPTask task;
				lock (Pool)
				{
					task = status == MailerStatus.Work ? Queue.Dequeue() : null;
					if (task == null)
					{
						Pool.Remove(Thread.CurrentThread);
						Taken(slot, -1);
						break;
					}
				}
				Sender sender = new Sender(task);
				try
				{
					Send(sender, slot);
				}
				catch (Exception ex)
				{
					sender.Fail(-2, ex.Message);
				}
				task.Status = task.Reply.IsOK ? "Sent" : "Failed";
				Processed.Enqueue(task);
				if (MessageSent != null)
					MessageSent(task);
			}
			if (ThreadCountChanged != null)
				ThreadCountChanged();
		}

		protected virtual void Send(Sender sender, object slot)
		{
			string rcpt = sender.smtpTask.Rcpt;
			string domain = rcpt.Substring(rcpt.IndexOf('@') + 1);
			IPAddress[] hosts = IPAddressCache.Get(domain);
			if (hosts == null)
			{
				sender.smtpTask.SetStatus("Resolving", ">  Looking up the mail servers of " + domain);
				try
				{
					hosts = Resolve(domain);
				}
				catch (DnsResponseException ex)
				{
					if (ex.Code == DnsResponseCode.NotExistentDomain)
						sender.Fail(601, "Domain " + domain + " does not exist");
					else
						sender.Fail(603, "DNS look-up of " + domain + " failed: " + ex.Message);
					return;
				}
				if (hosts.Length == 0)
				{
					sender.Fail(601, "Domain " + domain + " has no mail server");
					return;
				}
				IPAddressCache.Add(domain, hosts);
			}
			foreach (IPAddress host in hosts)
				if (sender.Send(host.ToString(), 25, null, null))
					break;
		}

		private IPAddress[] Resolve(string domain)
		{
			List<string> hosts = lookup.Query(domain, QueryType.MX).Answers.MxRecords()
				.OrderBy(mx => mx.Preference).Select(mx => mx.Exchange.Value).ToList();
			if (hosts.Count == 0)
				hosts.Add(domain);
			List<IPAddress> addresses = new List<IPAddress>();
			foreach (string host in hosts)
				addresses.AddRange(lookup.Query(host, QueryType.A).Answers.ARecords().Select(a => a.Address));
			return addresses.ToArray();
		}
	}
}
