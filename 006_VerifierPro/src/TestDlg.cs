using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Common;
using Network.SMTP;
using VerifierPro.Properties;

namespace VerifierPro
{
	/// <summary>
	/// The connection test before a run: checks the sender's own address the way a verification
	/// checks one and tells what stands in the way. OK starts the run, Cancel drops it.
	/// </summary>
	public class TestDlg : DialogBase
	{
		public TextBox textBox = new TextBox();
		public Button buttonOK = new Button();
		public Button buttonCancel = new Button();
		private SMTPSettings settings;

		public TestDlg()
		{
			Text = "Connection test";
			ClientSize = new Size( 420, 260 );
			textBox.Multiline = true;
			textBox.ReadOnly = true;
			textBox.ScrollBars = ScrollBars.Vertical;
			textBox.SetBounds( 10, 10, 400, 205 );
			textBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			buttonOK.Text = "Verify";
			buttonOK.DialogResult = DialogResult.OK;
			buttonOK.SetBounds( 250, 227, 75, 23 );
			buttonCancel.Text = "Cancel";
			buttonCancel.DialogResult = DialogResult.Cancel;
			buttonCancel.SetBounds( 335, 227, 75, 23 );
			buttonOK.Anchor = buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			AcceptButton = buttonOK;
			CancelButton = buttonCancel;
			Controls.AddRange( new Control[]{ textBox, buttonOK, buttonCancel } );
		}

		public void Open( SMTPSettings settings )
		{
			// Only stores the settings; StartTest reads them, so call this first.
			this.settings = settings;
		}

		public void StartTest()
		{
			// An invalid sender address stops the test before any connection is made.
			if( !EmailTools.IsEmail( settings.MailFROM ) )
			{
				textBox.Text = messages.Not_a_Valid_Email + ": " + settings.MailFROM;
				return;
			}
			DirectMailer mailer = new DirectMailer();
			mailer.Setup( settings );
			mailer.Start();
			SMTPTask task = new SMTPTask();
			task.SendingMode = TaskSendingMode.RcptOnly;
			// The sender's own address serves as both sender and recipient.
			task.From = task.Rcpt = settings.MailFROM;
			mailer.AddTask( task );
			// Polls every 100 ms until the mailer hands back a processed task; the calling thread
			// waits all that time.
			while( mailer.Processed.Dequeue() == null )
				Thread.Sleep( 100 );
			string result;
			// Codes 601, 603, and 602, 605 or 668 get their own explanations; any other code shows
			// the host and the server's reply.
			switch( task.Reply.IntCode )
			{
				case 601:
					result = messages.Not_a_Valid_Domain + ". " + messages.Please_check_it_or_specify_other;
					break;
				case 603:
					result = messages.DNS_servers_doesn_t_work_r_nPlease_specify_other;
					break;
				case 602: case 605: case 668:
					result = messages.Direct_sending__port_25__is_blocked_by_your_ISP;
					break;
				default:
					result = task.Sender.smtpHost + ": " + task.Reply.Message;
					break;
			}
			textBox.Text = result + "\r\n\r\n" + messages.Details + ":\r\n" + task.Log;
		}
	}
}
