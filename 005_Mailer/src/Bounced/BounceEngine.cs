/*
 * Fetches mail from each checked POP3 account, asks the bounce manager to classify each message,
 * and reports progress through events. Open stores the account list and manager, then runs
 * ProcessBouncedEmails on the caller's thread. That method calls LoadEmails for each checked
 * account and raises Completed at the end. LoadEmails signs in, retrieves messages and builds a
 * MailMessage for each one, which it hands to ProcessBounced. ProcessBounced records identified
 * bounces on the account and deletes hard bounces from the server. The static thread, ThreadStart
 * and dialog fields are used by StartLoad and by the hide path, which goes through the main form.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Threading;
using Common;
using Network.POP3;
using BounceEmailProcessor;

namespace Mailer.Bounced
{
	public class BounceEngine
	{
		
		Thread _thread;

		// Current mail account list
		Accounts _accountList;

		// Bounce Manager
		BouncedManager _bounceManager;

		public event System.EventHandler Completed;
		
		// Thread list and related stuff
		public static System.Threading.Thread RunThread;
		public static System.Threading.ThreadStart RunLoadAndProcessBounceThreadStart;
		public static ProgressDlg ProgressDlg;

		private BounceResultCollection _result;
		public BounceResultCollection Result
		{
			get
			{
				return _result;
			}
		}
	
		public BounceEngine()
		{
		}

		// Load and process bounced emails, then hide the progress dialog
		private void RunLoadAndProcessBounce()
		{
			ProcessBouncedEmails();
			SafeProgressHide();
		}
		
		private void SafeProgressHide()
		{
			// Invoke runs ProgressDlgHide on the main form's UI thread, because the dialog is a
			// Windows Forms control and this path runs on the load thread.
			m.MainForm.Invoke( new VoidDelegate( ProgressDlgHide ) );
		}

		private void ProgressDlgHide()
		{
			ProgressDlg.Hide();
		}

		/// <summary>
		/// Both fields must be set before ProcessBouncedEmails runs, because it reads both of them.
		/// </summary>
		public void Open( Accounts accountList, BouncedManager bounceManager )
		{
			_accountList = accountList;
			_bounceManager = bounceManager;
			ProcessBouncedEmails();
		}

		// Load email from POP, and update bounce account list, MUST in another thread
		private void StartLoad()
		{
			try
			{
				// A load thread that is still alive blocks a second start, so the static RunThread
				// is only ever given one load at a time.
				if ( RunThread != null && RunThread.IsAlive )
				{
					return;
				}
				ProgressDlg.Start( RunLoadAndProcessBounceThreadStart, "Load" );
			}
			catch( Exception ex )
			{
				// Any failure while starting is passed to ExMgr and swallowed.
				ExMgr.Error( ex );
			}
		}

		// Load email from POP, and update bounce account list
		private void ProcessBouncedEmails()
		{
			// Completed is raised after the loop even when the list is empty or no account is
			// checked.
			for( int i = 0; i < _accountList.Count; i++ )
			{
				if( _accountList[i].Checked )
				{
					LoadEmails( _accountList[i] );
				}
			}
			Completed(this, new EventArgs() );
		}

		// Load and process emails of an account
		private void LoadEmails(Account account)
		{
			MailMessageList mml = new MailMessageList();
			ClearProgressStatus();
			POP3Engine pe = new POP3Engine( account.User, account.Password, account.Host, account.Port, account.UseSSL );
			SetProgressStatus( "Connecting to host: " + account.Host );

			if (pe.Signin())
			{
				// The loop walks a snapshot of pe.Messages taken before any DeleteMessage call.
				ArrayList msgList = new ArrayList();
				foreach(MessageInfo messageInfo in pe.Messages)
				{
					msgList.Add(messageInfo);
				}

				// The total includes messages that are later skipped for size, so the processed
				// count can end below it.
				RaiseThreadSetTotalEmailCount( pe.Messages.Count );
				
				int count = 0;
				POP3Engine.RetrieveMessageStatus stat;
				string msg = "";
				for (int i = 0; i < msgList.Count; i++)
				{
					count++;
					MessageInfo messageInfo = (MessageInfo)msgList[i];
					SetProgressStatus( "Receiving mail" );

					int size = pe.GetEmailSize( messageInfo.ID );
					
					//hard limit 1MB
					if ( size > 1000000 )
					{
						// A message over 1,000,000 bytes is never retrieved or deleted. For
						// example, a size of 1,200,000 only sets the status, and the loop moves to
						// the next message.
						SetProgressStatus( "Message received" );
						continue;
					}

					stat = pe.RetrieveMessage( messageInfo.ID, out msg );

					// Any status other than Received ends this account's loop early, but Quit and
					// the final status still run.
					if ( stat != POP3Engine.RetrieveMessageStatus.Received )
					{
						break;
					}

					SetProgressStatus( "Message received" );

					// When the account does not keep mail, the message is deleted right after
					// retrieval, before it is parsed or classified.
					if( !account.LeaveMessagesOnServer ) 
					{
						// Is to delete
						pe.DeleteMessage(messageInfo.ID);
					}
					//Bounced message received
					if ( stat == POP3Engine.RetrieveMessageStatus.Received || stat == POP3Engine.RetrieveMessageStatus.TooBig )
					{
						Email email = new Email();
						email.Mime = msg;
						email.SUID = messageInfo.SUID;
						email.Account = account.Name;
						email.Parse( msg );

						// The string message ID is converted to an int here. ProcessBounced later
						// turns it back into a string for DeleteMessage.
						MailMessage mailMessage = new MailMessage( Convert.ToInt32( messageInfo.ID )
							, email.Subject
							, EmailTools.GetEmail( email.From )
							, email.Body.Replace( "\r", "" )
							, email.Mime );

						//Process this received message
						ProcessBounced( account, pe, mailMessage );

						//update progress bar
						RaiseThreadUpdateProcessedEmailsCount();
					}
				}

				SetProgressStatus( "Account done: " + account.Host);
			}
			else		
			{
				// Reply text maps to a status. A null message gives "Signin error", an exact
				// "Empty Mailbox" gives "No mail", an exact "Permission denied\r\n" gives "Login
				// error", and any other text is appended to "Login error: ".
				if(pe.Pop3Reply.Message == null) 
				{
					SetProgressStatus( "Signin error");
				} 
				else if ( pe.Pop3Reply.Message.Equals( "Empty Mailbox" ) ) 
				{
					SetProgressStatus( "No mail");
				} 
				else if ( pe.Pop3Reply.Message.Equals( "Permission denied\r\n" ) ) 
				{
					SetProgressStatus( "Login error");
				} 
				else 
				{
					SetProgressStatus( "Login error: " + pe.Pop3Reply.Message );
				}
			}

			try 
			{
				// Quit errors are swallowed so the loop can go on to the remaining accounts.
				if ( pe != null ) 
					pe.Quit();
			} 
			catch {}

			Thread.Sleep(300);
		}

		private void ProcessBounced( Account account, POP3Engine p3, MailMessage ms )
		{
			if ( p3 != null )
			{
				SetProgressStatus( "Processing message with subject: " + ms.Subject );

				// BeginProcess and EndProcess are called back to back, so each message is fully
				// classified before the next one is retrieved.
				BounceResult stat = _bounceManager.EndProcess( _bounceManager.BeginProcess ( ms ) );

				// Only identified results are stored. Each row holds the subject, the first
				// address, the type name, the category name and the raw MIME.
				if ( stat != null && stat.Identified )
				{
					account.BouncedEmails.Add( new string[] { 
						stat.MailMessage.Subject
						, stat.Address[0]
						, stat.BounceType.Name
						, stat.BounceCategory.Name
						, stat.MailMessage.Mime } );
					
					if ( stat.BounceType.Name == "Hard" )
					{
						p3.DeleteMessage( stat.MailMessage.Id.ToString() );
					}

					RaiseThreadAddEmail( stat );
				}
				
			}
		}
		
		protected void ClearProgressStatus()
		{
		}

		protected void SetProgressStatus(string text)
		{
			RaiseThreadUpdateState( text );
		}


		#region Thread

		// These are delegates for raising thread event
		public delegate void DelegateUpdateState( string state );
		public event DelegateUpdateState ThreadUpdateState;
		/// <summary>
		/// Each Raise helper checks for subscribers and swallows handler exceptions, so a failing
		/// handler cannot stop mail processing.
		/// </summary>
		internal void RaiseThreadUpdateState( string state )
		{
			try
			{
				if ( ThreadUpdateState != null )
				{
					ThreadUpdateState( state );
				}
			}
			catch{}
		}	

		public delegate void DelegateAddEmail( BounceResult rs );
		public event DelegateAddEmail ThreadAddEmail;
		internal void RaiseThreadAddEmail( BounceResult rs )
		{
			try
			{
				if ( ThreadAddEmail != null )
				{
					ThreadAddEmail( rs );
				}
			}
			catch{}
		}	

		public delegate void DelegateSetTotalEmailCount( int emailcount );
		public event DelegateSetTotalEmailCount ThreadSetTotalEmailCount;
		internal void RaiseThreadSetTotalEmailCount( int emailcount )
		{
			try
			{
				if ( ThreadSetTotalEmailCount != null )
				{
					ThreadSetTotalEmailCount( emailcount );
				}
			}
			catch{}
		}	

		public delegate void DelegateUpdateProcessedEmailsCount();
		public event DelegateUpdateProcessedEmailsCount ThreadUpdateProcessedEmailsCount;
		internal void RaiseThreadUpdateProcessedEmailsCount()
		{
			try
			{
				if ( ThreadUpdateProcessedEmailsCount != null )
				{
					ThreadUpdateProcessedEmailsCount();
				}
			}
			catch{}
		}	
		#endregion

	}

}
