namespace Network.SMTP
{
	/// <summary>
	/// The Mailer program's engine: tasks go to the RelayMailer when the settings send through
	/// relays, else to the DirectMailer. Both put done tasks on the one Processed queue.
	/// </summary>
	public class Mailer
	{
		public DirectMailer DirectMailer = new DirectMailer();
		public RelayMailer RelayMailer = new RelayMailer();
		public TaskQueue Processed = new TaskQueue();
		public MailerStatus status = MailerStatus.Stopped;
		public event SMTPTaskEvent MessageSent;

		private SMTPSettings settings;

		public Mailer()
		{
			DirectMailer.Processed = RelayMailer.Processed = Processed;
			DirectMailer.MessageSent += new SMTPTaskEvent(OnMessageSent);
			RelayMailer.MessageSent += new SMTPTaskEvent(OnMessageSent);
		}

		private void OnMessageSent(SMTPTask task)
		{
			if (MessageSent != null)
				MessageSent(task);
		}

		public void Setup(SMTPSettings settings)
		{
			this.settings = settings;
			DirectMailer.Setup(settings);
			RelayMailer.Setup(settings);
		}

		public void Start()
		{
			DirectMailer.Start();
			RelayMailer.Start();
			status = MailerStatus.Work;
		}

		public void Stop()
		{
			status = MailerStatus.Stopped;
			DirectMailer.Stop();
			RelayMailer.Stop();
		}

		public void AddTask(SMTPTask task)
		{
			if (settings.SendingMode == SendingMode.SMTPRelay)
				RelayMailer.AddTask(task);
			else
				DirectMailer.AddTask(task);
		}
	}
}
