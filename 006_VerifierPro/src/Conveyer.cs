/*
 * Runs one verification pass over a recipients source on a background thread. Start sets up the
 * direct mailer and launches Run, which reads each record and skips it by check type, date
 * settings or domains already known in this pass; otherwise it queues an SMTP task. Finished tasks
 * come back through the mailer's Processed queue, and CheckVerified writes their results through
 * Update. The tasks list holds tasks still in flight and throttles the reader. Stop, which Run
 * also calls when it ends, halts the mailer and clears that list.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.Collections;
using System.Text;
using Common;
using Network;
using Network.SMTP;

namespace VerifierPro
{
	[Serializable]
	public class Conveyer
	{
		private const int SleepTime = 100;	// 100 ms
		private const string sRule = "Rule";
		private const string sJustBlocked = "Just blocked";
		private const string sDoesntExist = "Just does not exist";
		private const string sEnqueued = "Enqueued";
		private const string sSendingError = "Sending error";

		public RecipientsSource source;

		/// <summary>
		/// Run checks this once per record; any value other than Working ends the reading loop,
		/// which is how Stop halts a pass.
		/// </summary>
		public ConveyerState State;
		public CheckType CheckType;
		/// <summary>
		/// Codes matched when CheckType is Specified; Run reads its Length, so it must be set in
		/// that mode.
		/// </summary>
		public int[] states;
		public SendingManager SendMgr = new SendingManager();

		/// <summary>
		/// Tasks handed to the mailer and not yet collected by CheckVerified; its count drives
		/// throttling, the trial limit and the final drain loop.
		/// </summary>
		public SMTPTasks tasks;
		public DateTime StartTime;
		public DateTime StopTime;

		private bool LimitExceeded;

		// Not exists domains in session
		private Hashtable NotExistsDomains = new Hashtable();

		// Just blocked domains in session
		private Hashtable BlockedDomains = new Hashtable();

		public Thread thread;
		/// <summary>
		/// Called through Invoke on the main form, so it runs on the UI thread.
		/// </summary>
		public VoidDelegate Finished;


		public Conveyer()
		{
			tasks = new SMTPTasks();
		}

		/// <summary>
		/// Returns true at once when the setting is off; otherwise it shows the test dialog
		/// modally, logs its text, and returns false only when the dialog ends with Cancel.
		/// </summary>
		public bool CheckConnection()
		{
			if( m.Settings.SMTPSettings.CheckConnection )
			{
				TestDlg dlg = new TestDlg();
				dlg.Open( m.Settings.SMTPSettings );
				dlg.StartTest();
				DialogResult res = dlg.ShowDialog( m.MainForm );
				m.Log.Add( "Test", "Test Result", dlg.textBox.Text );
				dlg.Dispose();
				if( res == DialogResult.Cancel )
					return false;
			}
			return true;
		}

		public void Start()
		{
			this.StartTime = DateTime.Now;
			// A fresh manager makes every pass count from zero.
			this.SendMgr = new SendingManager();

			this.SendMgr.CountTotal = source.GetCount();
			tasks.Clear();
			
			// This overwrites the stored sending type with Direct before Setup reads the settings.
			m.Settings.SMTPSettings.SendingType = SendingType.Direct;
			m.DirectMailer.Setup( m.Settings.SMTPSettings );
			m.DirectMailer.Start();

			m.Log.Add( "Verification", string.Format( "Start verification of {0}.", source.Name ), string.Format( "Total Addresses: {0}\r\n", SendMgr.CountTotal ) );

			// Working is set before the thread starts, so a Stop made at once is not undone by it.
			State = ConveyerState.Working;
			thread = new Thread( new ThreadStart( Run ) );
			thread.Name = "Conveyer";
			thread.IsBackground = true;
			thread.Start();
		}

		public void Restart()
		{
		}

		/// <summary>
		/// This does not wait for the thread; Run sees the new State at the next record, and the
		/// drain loop ends because tasks is emptied.
		/// </summary>
		public void Stop()
		{
			StopTime = DateTime.Now;
			State = ConveyerState.Stopped;
			m.DirectMailer.Stop();
			tasks.Clear();
		}

		private void Run()
		{
			try
			{
				#region Start Mailing
				string email;	// recipient as stored
				string to;		// recipient
				MemField codeField;
				int code;


				if( source.Open() )
				{
					// MoveNext runs before the limit check, so the source is advanced once more
					// when the limit stops the loop.
					while( source.MoveNext() && !IslimitExceeded() )
					{
						#region If the State is working
						if( State == ConveyerState.Working )
						{
							try
							{
								#region Prepairing
								// The untrimmed value goes to Update so the stored record is
								// matched by its original Email key; the trimmed copy is validated
								// and sent.
								email = Convert.ToString( source.Fields["Email"].Value );
								to = Convert.ToString( email.Trim() );
								if( !EmailTools.IsEmail( to ) )
								{
									this.Update( email, m.SendingResults[(int)SendingResults.Not_a_Valid_Email], "", "", "" );
									continue;
								}

								codeField = source.Fields[StrFields.Code];
								// The code falls back to 0 when the field is missing or cannot be
								// converted.
								code = 0;
								if( codeField != null )
								{
									try
									{
										code = Convert.ToInt32( codeField.Value );
									}
									catch {}
								}

								#region Check filters
								// With the default check type, recent results are reused. For
								// example, with DontCheckGoodEmailsWithinDays 7 and the last OK on
								// day 1, the address is skipped until day 8. It is counted in
								// SendMgr, but the record is not rewritten. Any exception here,
								// such as a Date that is not a DateTime, is ignored, and the
								// address is checked.
								if( CheckType == default( CheckType ) )
								{
									try
									{
										if( m.Settings.DontCheckGoodEmailsWithin || m.Settings.DontCheckBadEmailsWithin )
										{
											MemField dateField = source.Fields["Date"];
											if( dateField != null )
											{
												DateTime lastdate = (DateTime)dateField.Value;

												if( code == (int)SendingResults.OK &&
													m.Settings.DontCheckGoodEmailsWithin )
												{
													if( DateTime.Now < lastdate.AddDays( m.Settings.DontCheckGoodEmailsWithinDays ) )
													{
														SendMgr.Add( (int)SendingResults.OK );
														continue;
													}
												}
												else if( code > (int)SendingResults.OK && 
													m.Settings.DontCheckBadEmailsWithin &&
													DateTime.Now < lastdate.AddDays( m.Settings.DontCheckBadEmailsWithinDays ) )
												{
													SendMgr.Add( (int)SendingResults.Bad );
													continue;
												}
											}
										}
									}
									catch( Exception )
									{
									}
								}
								else if( CheckType != CheckType.All )
								{
									// With the other check types, records that do not match are
									// skipped without being counted.
									if( CheckType == CheckType.OnlyGood && code > (int)SendingResults.OK )
									{
										continue;
									}
									else if( CheckType == CheckType.OnlyBad && code == (int)SendingResults.OK )
									{
										continue;
									}
									else if( CheckType == CheckType.New && code > (int)SendingResults.Not_Checked )
									{
										continue;
									}
									else if( CheckType == CheckType.GreyListed && code != (int)SendingResults.GreyListed )
									{
										continue;
									}
									else if( CheckType == CheckType.Specified )
									{
										bool coincid = false;
										for( int i = 0; i < states.Length; i++ )
										{
											if( code == states[i] )
											{
												coincid = true;
												break;
											}
										}
										if( !coincid )
											continue;
									}
								}
								#endregion

								string domain = EmailTools.GetDomain( to );

								try
								{
									// Checked in order: a domain found nonexistent earlier in this
									// pass, a blocked domain (only with SkipJustBlocked), which
									// reuses the host, reply and log of the first blocked task,
									// and then a domain rule. An exception here falls through to
									// SMTP verification.
									if( NotExistsDomains[domain] != null )	// if domain notexist
									{
										SendingResult sendingResult = m.SendingResults[(int)SendingResults.Just_does_not_exist];
										Update( email, sendingResult, sRule, sDoesntExist, "" );
										continue;
									}
									else if( m.Settings.SkipJustBlocked && BlockedDomains[domain] != null )	// if domain JustBlocked
									{
										SendingResult sendingResult = m.SendingResults[(int)SendingResults.Just_blocked];
										SMTPTask task = (SMTPTask)BlockedDomains[domain];
										Update( email, sendingResult, task.Sender.smtpHost, task.Reply.Message, task.Log.ToString() );
										continue;
									}
									else if( m.DomainRules[domain] != null )
									{
										DomainRule domainRule = m.DomainRules[domain];
										SendingResult sendingResult = null;
										if( domainRule.Action == DomainAction.MarkGood )
										{
											sendingResult = m.SendingResults[(int)SendingResults.OK];
										}
										else if( domainRule.Action == DomainAction.MarkBad )
										{
											SendingResult notExists = m.SendingResults[(int)SendingResults.Not_Exists];
											// MarkBad reuses the Not_Exists result but gives it
											// the StrFields.Bad name.
											sendingResult = new SendingResult( notExists.Code, StrFields.Bad, notExists.Description, notExists.Hint, notExists.RgbColor, notExists.SMTPCodes );
										}
										Update( email, sendingResult, sRule, domainRule.ActionName, "" );
										continue;
									}
								}
								catch( Exception )
								{
								}
								this.StartVerify( to );
								// Wait may block here until enough tasks have come back.
								Wait();
								#endregion

							}
							catch( Exception ex )
							{
								ExMgr.Alert( ex );
							}
						}
						else
							break;
						#endregion
					}
					// After reading ends, this polls every 100 ms until every queued task is
					// collected.
					while( tasks.Count != 0 )
					{
						Thread.Sleep( SleepTime );
						this.CheckVerified();
					}
					if( this.LimitExceeded )
					{
						Dialogs.ThreadSafeInformation( m.MainForm, string.Format( "{0} may verify only {1} messages per session!\r\nPlease register the product for the full functionality.", 
							m.Registration.RegistartionText, m.EmailsPerSessionLimit ) );
					}
					source.Close();
				}
				#endregion

				// Log
				if( State == ConveyerState.Working )
					State = ConveyerState.Finished;
				this.StopTime = DateTime.Now;

				string head = string.Format( "Complete verification of {0}.", source.Name );
				StringBuilder sb = new StringBuilder();
				sb.AppendFormat( "Verification Time: {0}\r\n", (this.StopTime - this.StartTime).ToString() );
				sb.AppendFormat( "Verification Result:\r\n" );
				sb.AppendFormat( "Total Addresses: {0}\r\n", SendMgr.CountTotal );
				sb.AppendFormat( "  New(unverified): {0}\r\n", SendMgr.statescnt[(int)SendingResults.Not_Checked] );
				sb.AppendFormat( "  Good: {0}\r\n", SendMgr.CountOK );
				sb.AppendFormat( "  Bad: {0}\r\n", SendMgr.CountFailed );
				// Each result code from index 2 on is listed by name, but only when its count is
				// above zero.
				for( int i = 2; i < SendMgr.statescnt.Length; i++ )
				{
					if( SendMgr.statescnt[i] > 0 )
						sb.AppendFormat( "    {0}:  {1}\r\n", m.SendingResults[i].Name, SendMgr.statescnt[i] );
				}
				m.Log.ThreadSafeAdd( "Verification", head, sb.ToString() );
			}
			catch( Exception x )
			{
				string err = "Verification error";
				ExMgr.Error( err, x );
				this.LogExeption( err, x );
			}
			finally
			{
				// This runs on every exit, so the mailer stops and tasks is cleared. Invoke blocks
				// this thread until Finished returns on the UI thread.
				this.Stop();
				Common.Tools.GarbageCollect();
				if( this.Finished != null )
					Common.StaticCommon.MainForm.Invoke( this.Finished );
			}
		}

		private void Wait()
		{
			CheckVerified();
			// For example, with ThreadsCount 5 the reader blocks while 15 or more tasks are in
			// flight.
			while( tasks.Count >= m.Settings.SMTPSettings.ThreadsCount*3 ) // while maximum threads ...
			{
				CheckVerified();
				Thread.Sleep( SleepTime );
			}
		}

		// Check All threads
		private void CheckVerified()
		{
			try
			{
				// The loop relies on Dequeue returning null when the queue is empty. If an
				// exception occurs, the rest are collected on the next call.
				SMTPTask task = m.DirectMailer.Processed.Dequeue();
				while( task != null )
				{
					tasks.Remove( task );

					int intcode = task.Reply.IntCode;
					string check = task.Reply.Message.ToLower();

					SendingResult sendingResult = m.SendingResults.Get( intcode, check );

					string domain = EmailTools.GetDomain( task.Rcpt );

					// mark domains
					if( sendingResult.Code == (int)SendingResults.Just_does_not_exist && NotExistsDomains[domain] == null )
					{
						NotExistsDomains.Add( domain, domain );
					}

					if( sendingResult.Code == (int)SendingResults.Just_blocked && BlockedDomains[domain] == null )
					{
						BlockedDomains.Add( domain, task );
					}

					this.Update( task.Rcpt, sendingResult, task.Sender.smtpHost, task.Reply.Message, task.Log.ToString() );

					task = m.DirectMailer.Processed.Dequeue();
				}
			}
			catch( Exception x )
			{
				ExMgr.Alert( x );
			}
		}

		// Update Email in db table
		private void Update( string email, SendingResult result, string SMTPServer, string SMTPServerReply, string log )
		{
			MemFields fields = new MemFields();
			// The source finds the record to change by its Email field.
			fields.IDFieldName = "Email";
			fields.Add( StrFields.Email, email );
			fields.Add( StrFields.Date, DateTime.Now );
			fields.Add( StrFields.Code, result.Code );
			fields.Add( StrFields.Result, result.Name );
			fields.Add( StrFields.Description, result.Description );
			if( SMTPServer == null )
				SMTPServer = "";
			fields.Add( StrFields.SMTPServer, SMTPServer );
			fields.Add( StrFields.SMTPServerReply, SMTPServerReply );
			fields.Add( StrFields.Log, log );

			// Visible Update
			if (!m.Settings.DisableVisibility)
			{
				if (source.Type == RecipientsSourceType.List)
					m.MainForm.contactListsBox.contactListBox.emailListBox.ThreadSafeUpdate(fields);
				else if (source.Type == RecipientsSourceType.DBSource)
					m.MainForm.dbSourceBox.emailListBox.ThreadSafeUpdate(fields);
			}

			source.Update(fields);
			SendMgr.Add(result.Code);
		}


		// Methods

		private bool IslimitExceeded()
		{
			// Trial only: in-flight plus processed addresses are counted. For example, with a
			// limit of 50, 10 in flight and 40 processed, reading stops.
			if( m.Registration.IsTrial && tasks.Count+this.SendMgr.CountProcessed >= m.EmailsPerSessionLimit )
			{
				this.LimitExceeded = true;
				return true;
			}
			return false;
		}

		// Start Send
		private void StartVerify( string to )
		{
			SMTPTask task = new SMTPTask();
			if( m.Settings.SMTPSettings.SendingMode == SendingMode.Mail )
				task.SendingMode = TaskSendingMode.Direct;
			else
				task.SendingMode = TaskSendingMode.RcptOnly;
			task.From = m.Settings.SMTPSettings.MailFROM;
			task.Rcpt = to;
			task.Message = string.Empty;

			// The task enters tasks before the mailer gets it, so it is already present when
			// CheckVerified removes it.
			lock( tasks )
				tasks.Add( task );
			task.Status = Conveyer.sEnqueued;
			m.DirectMailer.AddTask( task );
		}

		// Log Exeption
		private void LogExeption( string errmsg, Exception ex )
		{
			string info = ex.ToString() + "\r\n" + GetCampaignInfo();
			m.Log.ThreadSafeAdd( Conveyer.sSendingError, errmsg, info );
		}

		private string GetCampaignInfo()
		{
			return string.Format( "Sending campaign '{0}' message '{1}'", string.Empty, 0 );
		}
	}
}
