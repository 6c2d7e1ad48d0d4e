/*
 * Client side of a tracking web service. It keeps a client ID and bookkeeping IDs under a Track
 * registry subkey, registers or updates the account at start-up, and copies the service's domain,
 * end date and plan into settings. Init creates Service, so the service calls depend on it having
 * run; a zero ClientID makes the fetch methods return null. StartGetSubscribers and
 * StartGetTrackStatistics each run on a background thread. The first imports opt-in subscribers
 * into contact lists; the second pages tracking events into the local store, where rows of Type 3
 * also trigger UnsubscribeEmail.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Data;
using System.Linq;
using System.Windows.Forms;

using Microsoft.Win32;

using Mailer.TrackingService;
using ADODB;
using ContactLists;

using Common;
using Common.Data;

// bounce category
using BounceEmailProcessor;

namespace Mailer
{
	public class TrackProxy
	{
		RegistryKey regKey;
		public int ClientID = 0;

		private int lastCampaingID;
		private int lastMessageID;

		public TrackingService.TrackingService Service;
		private Thread getTrackingThread;

		/// <summary>
		/// A user domain takes priority over the automatic one. With neither enabled the result is
		/// empty, which IsDomainOK rejects.
		/// </summary>
		public string Url
		{
			get
			{
				if ( m.Settings.TrackUseUserDomain )
				{
					return m.Settings.TrackUserDomain;
				};
				if ( m.Settings.TrackUseAutoDomain )
				{
					return m.Settings.AutoDomain;
				}
				return "";
			}
		}

		/// <summary>
		/// The getter reads the registry, not the backing field. A missing or non-integer value
		/// makes the cast throw, so the value is reset to 0 in the registry and 0 is returned.
		/// </summary>
		public int LastCampaingID
		{
			get
			{
				try
				{
					return ( int ) regKey.GetValue( "LastCampaingID" );
				}
				catch ( Exception )
				{
					regKey.SetValue( "LastCampaingID", 0 );
					return 0;
				}
			}
			set
			{
				lastCampaingID = value;
				regKey.SetValue( "LastCampaingID", lastCampaingID );
			}
		}

		/// <summary>
		/// Same registry-backed pattern as LastCampaingID, under its own value name.
		/// </summary>
		public int LastMessageID
		{
			get
			{
				try
				{
					return ( int ) regKey.GetValue( "LastMessageID" );
				}
				catch ( Exception )
				{
					regKey.SetValue( "LastMessageID", 0 );
					return 0;
				}
			}
			set
			{
				lastMessageID = value;
				regKey.SetValue( "LastMessageID", lastMessageID );
			}
		}

		/// <summary>
		/// Every condition must hold: a registered client, tracking enabled, settings validated,
		/// and today not past EndDate. EndDate is parsed with the culture it was written in; a
		/// parse failure is reported and yields false.
		/// </summary>
		public bool IsTrackOK
		{
			get
			{
				try
				{
					return ClientID > 0 && m.Settings.TrackEnabled && 
						m.Settings.IsTrackSettingsOK && 
						DateTime.Now.Date <= Convert.ToDateTime( m.Settings.EndDate, m.cultureInfoTracking );
				}
				catch ( Exception ex )
				{
					ExMgr.Alert( ex );
				}

				return false;
			}
		}

		/// <summary>
		/// CreateSubKey opens or creates each level, so the Track key exists from the first run on.
		/// </summary>
		public TrackProxy()
		{
			regKey = Microsoft.Win32.Registry.LocalMachine.CreateSubKey( m.HKEY ).CreateSubKey( "Track" );
		}

		/// <summary>
		/// A missing ClientID value converts to 0, which starts asynchronous account creation; its
		/// callback stores the ID and then synchronizes. Otherwise the account details are sent
		/// asynchronously with no callback, and settings are synchronized at once on this thread.
		/// </summary>
		public void Init()
		{
			try
			{
				Service = new TrackingService.TrackingService();
				try
				{
					ClientID = Convert.ToInt32( regKey.GetValue( "ClientID" ) );
				}
				catch ( Exception ex )
				{
					ExMgr.Alert( ex );
				}

				if ( ClientID == 0 )
				{
					AsyncCallback cb = new AsyncCallback( EndCreateAccount );
					Service.BeginCreateAccount( cb, this );
				}
				else
				{
					string instDate = Convert.ToString(
						Registry.LocalMachine.CreateSubKey( m.HKEY ).GetValue( "RegDate" ) );

					Service.BeginUpdateAccount( ClientID, m.Registration.ProductKey, instDate,
						Application.ProductVersion,
						Tools.GetOSVersion(),
						Environment.Version.ToString(),
						Tools.GetIEVersion(),
						Tools.GetMDACVersion(),
						Tools.GetMicrosoftJetVersion(),
						null,
						this );

					SynchronizeTrackingData();
				}

			}
			catch ( Exception ex )
			{
				ExMgr.Error( ex );
			}
		}

		public void SynchronizeTrackingData()
		{
			if( ClientID != 0 )
			{
				try
				{
					DataSet ds = Service.SynchronizeData( ClientID );
					if ( ds.Tables.Count == 0 )
					{
						return;
					}

					DataTable table = ds.Tables[0];

					if ( table.Rows.Count == 0 )
					{
						return;
					}

					try
					{
						// Only the first row of the first table is read. Column 0 is the domain, 1
						// the end date and 2 the plan; DBNull becomes an empty string or 0.
						m.Settings.AutoDomain = ( table.Rows[0][0] != DBNull.Value ) ? table.Rows[0][0].ToString().Trim() : "";
						m.Settings.EndDate	  = ( table.Rows[0][1] != DBNull.Value ) ? Convert.ToDateTime( table.Rows[0][1] ).Date.ToShortDateString() : ""; 
						m.Settings.Plan		  = ( table.Rows[0][2] != DBNull.Value ) ? Convert.ToInt32( table.Rows[0][2] ) : 0;

						// EndDate was just written with ToShortDateString in the current culture,
						// so that culture is kept for the later Convert.ToDateTime calls that
						// parse it back.
						m.cultureInfoTracking = System.Threading.Thread.CurrentThread.CurrentCulture;
					}
					catch ( Exception ex )
					{
						ExMgr.Alert( ex );
					}

					string message = "";
					// Validation and Save run even when the copy above failed, so the check uses
					// whatever values the settings then hold.
					m.Settings.IsTrackSettingsOK = IsTrackingSettingsOK( out message );
					m.Settings.Save();
				}
				catch ( Exception ex )
				{
					ExMgr.Alert( ex );
				}
			}
		}

		/// <summary>
		/// The checks run in order and the first failure sets the message: domain reachability (a
		/// network request), then an empty EndDate or Plan 0, then expiry. For example, a reachable
		/// domain with Plan 2 and EndDate yesterday returns false with the expired message.
		/// </summary>
		public bool IsTrackingSettingsOK( out string message )
		{
			message = "";
			if ( !IsDomainOK( m.TrackProxy.Url ) )
			{
				message = Properties.messages.Domain_is_configured_incorrectly_;
				return false;
			}

			if ( m.Settings.EndDate.Length == 0 || m.Settings.Plan == 0 )
			{
				message = Properties.messages.Tracking_subscription_isnt_active;
				return false;
			}

			if ( DateTime.Now.Date > Convert.ToDateTime( m.Settings.EndDate, m.cultureInfoTracking ) )
			{
				message = Properties.messages.Tracking_plan_is_expired;
				return false;
			}

			message = Properties.messages.Tracking_service_is_configured_properly;
			return true;
		}

		public bool IsDomainOK( string domain )
		{
			if( domain.Length == 0 )
			{
				return false;
			}
			string strTestPage = String.Empty;
			if(domain.IndexOf("http://") >= 0)
			{
				strTestPage = String.Format( "{0}/TestPage.htm", domain );	
			}
			else
			{
				strTestPage = String.Format( "http://{0}/TestPage.htm", domain );
			}
			Common.UrlDownloader testDownloader = new Common.UrlDownloader();
			testDownloader.Download( strTestPage, null );

			if ( testDownloader.Html.IndexOf( "Test" ) >= 0 )
			{
				return true;
			}
			return false;
		}

		private void EndGetDomain( IAsyncResult Result )
		{
		}

		/// <summary>
		/// Runs on the asynchronous callback thread. Saving the ID to the registry makes the next
		/// Init take the update path instead of creating another account.
		/// </summary>
		private void EndCreateAccount( IAsyncResult Result )
		{
			try
			{
				ClientID = Service.EndCreateAccount( Result );
				regKey.SetValue( "ClientID", ClientID );

				SynchronizeTrackingData();
			
			}
			catch ( Exception ex )
			{
				ExMgr.Alert( ex );
			}
		}

		public bool Login()
		{
			return true;
		}

		/// <summary>
		/// Returns null both when no client ID is set and after a reported failure, so callers must
		/// check for null. Only the first table of the returned set is used.
		/// </summary>
		public DataTable GetSubscribersList( int lastId )
		{
			try
			{
				if ( ClientID > 0 )
				{
					return Service.GetSubscribersList( ClientID, lastId ).Tables[0];
				}

				return null;
			}
			catch ( Exception ex )
			{
				ExMgr.Alert( ex );
				return null;
			}
		}

		/// <summary>
		/// Same null contract, but it asks for subscribers after a date instead of after an ID.
		/// </summary>
		public DataTable GetSubscribersList( DateTime lastSubscriptionDate )
		{
			try
			{
				if ( ClientID > 0 )
				{
					return Service.GetSubscribersList2( ClientID, lastSubscriptionDate ).Tables[0];
				}

				return null;
			}
			catch ( Exception ex )
			{
				ExMgr.Alert( ex );
				return null;
			}
		}

		public DataTable GetTrackingStatisticsList( int lastID )
		{
			try
			{
				if ( ClientID > 0 )
				{
					return Service.GetTrackingStatistics( ClientID, lastID ).Tables[0];
				}

				return null;
			}
			catch ( Exception ex )
			{
				ExMgr.Alert( ex );
				return null;
			}
		}

		/// <summary>
		/// Fire-and-forget: no callback is passed, so only errors raised while starting the request
		/// reach the catch.
		/// </summary>
		public void DeleteMessageReports( int messageID )
		{
			try
			{
				if ( Service != null )
				{
					// async
					Service.BeginDeleteMessageReports( ClientID, messageID, null, this );
				}
			}
			catch ( Exception ex )
			{
				ExMgr.Alert( ex );
			}
		}

		public void DeleteMessageLinkReports( int messageID, string link )
		{
			try
			{
				Service.BeginDeleteMessageLinkReports( ClientID, messageID, link, null, this );
			}
			catch ( Exception ex )
			{
				ExMgr.Alert( ex );
			}
		}

		/// <summary>
		/// A background thread does not keep the process alive, so an unfinished import stops when
		/// the application exits.
		/// </summary>
		public void StartGetSubscribers()
		{
			Thread thread = new Thread( new ThreadStart( GetSubscribers ) );
			thread.Name = "Get subscribers";
			thread.IsBackground = true;
			thread.Start();
		}

		private void GetSubscribers()
		{
			DateTime date = DateTime.MinValue;
			DateTime lastDate = DateTime.MinValue;

			if ( m.Settings.OptInList.lastSubscriptionDate != DateTime.MinValue )
			{
				// The stored date is moved to UTC and then five hours earlier, so the window can
				// return rows already imported. ImportSubscriber turns an existing address into a
				// status check, not a new recipient.
				lastDate = m.Settings.OptInList.lastSubscriptionDate.ToUniversalTime().AddHours( -5 );
			}

			DataTable table = GetSubscribersList( lastDate );

			if ( table != null && table.Rows.Count > 0 )
			{
				// Nothing is imported while no opt-in items exist, since each row's FormID must
				// map to one to find its list.
				if ( m.Settings.OptInList.Count > 0 )
				{
					// get subscribers
					foreach ( DataRow row in table.Rows )
					{
						try
						{
							date = Convert.ToDateTime( row["SubscriptionDate"] );

							// get listname
							string listname = m.Settings.OptInList.GetItem( Convert.ToInt32( row["FormID"] ) ).ListName;

							// import
							ImportSubscriber( row, listname );
						}
						catch ( ThreadAbortException )
						{
						}
						catch ( Exception ex )
						{
							ExMgr.Alert( ex );
						}
					}
					// Stores the date of the last row whose SubscriptionDate converted, not
					// necessarily the latest date. If no row converted, MinValue is stored.
					m.Settings.OptInList.lastSubscriptionDate = date;
				}
			}

		}

		private void ImportSubscriber( DataRow row, string listname )
		{
			Recipient recipient = new Recipient();
			List list = m.Lists[listname];

			string email = row["Email"].ToString();

			bool subscriptionStatus = Convert.ToBoolean( row["SubscriptionStatus"] );
			bool isUnsubscribed = false;

			// IsEmailExists reports the address's flag through isUnsubscribed. The SQL update runs
			// only when the row's SubscriptionStatus differs from that flag.
			if ( list.IsEmailExists( email, ref isUnsubscribed ) )
			{
				if ( subscriptionStatus != isUnsubscribed )
				{
					this.UpdateSubscriberStatus( listname, email, subscriptionStatus );
				}
			}
			else
			{
				try
				{
					recipient.Fields["Email"].Value = email;
					recipient.Fields["Name"].Value = row["Name"].ToString();
					recipient.Fields["Title"].Value = row["Title"].ToString();
					recipient.Fields["FirstName"].Value = row["FirstName"].ToString();
					recipient.Fields["MiddleName"].Value = row["MiddleName"].ToString();
					recipient.Fields["LastName"].Value = row["LastName"].ToString();
					recipient.Fields["Company"].Value = row["Company"].ToString();
					recipient.Fields["Address"].Value = row["Address"].ToString();
					recipient.Fields["City"].Value = row["City"].ToString();
					recipient.Fields["State"].Value = row["State"].ToString();
					recipient.Fields["Zip"].Value = row["Zip"].ToString();
					recipient.Fields["Country"].Value = row["Country"].ToString();
					recipient.Fields["Phone"].Value = row["Phone"].ToString();
					recipient.Fields["Fax"].Value = row["Fax"].ToString();
					recipient.Fields["JobTitle"].Value = row["JobTitle"].ToString();
					recipient.Fields["Department"].Value = row["Department"].ToString();
					recipient.Fields["Office"].Value = row["Office"].ToString();
					recipient.Fields["SubscriptionDate"].Value = ( row["SubscriptionDate"] != DBNull.Value ) ? Convert.ToDateTime( row["SubscriptionDate"] ) : DateTime.MinValue;
					recipient.Fields["SubscriptionStatus"].Value = subscriptionStatus;
					// ThreadSafeAdd is used because this runs on the subscribers thread.
					list.ThreadSafeAdd( recipient );
				}
				catch ( Exception ex )
				{
					ExMgr.Alert( ex );
				}
			}
		}

		private void UpdateSubscriberStatus( string listname, string email, bool subscriptionStatus )
		{
			try
			{
				// The bool formats as True or False. EscapeSqlText doubles single quotes in the
				// email and list name, so it's becomes it''s and stays inside the string literal.
				string query = String.Format( "Update Addresses Set SubscriptionStatus = {0} Where Email = '{1}' AND ListName='{2}'", subscriptionStatus, EscapeSqlText( email ), EscapeSqlText( listname ) );
				DBTools.Execute( Lists.cn, query );
			}
			catch ( Exception ex )
			{
				ExMgr.Alert( ex );
			}
		}

		private static string EscapeSqlText( string value )
		{
			return ( value == null ) ? null : value.Replace( "'", "''" );
		}

		/// <summary>
		/// A page of a message's report from the local store: up to pageSize rows after startID.
		/// </summary>
		public static DataTable GetReport( int messageID, string link, int pageSize, int startID )
		{
			return Track.TrackingManager.GetTrackingReport( messageID, link, pageSize, startID );
		}

		/// <summary>
		/// Returns column 0 of each row of the tracking email list as strings, in row order.
		/// </summary>
		public static string[] GetLinkEmailList( int messageID, string link )
		{
			return Track.TrackingManager.GetEmailList( messageID, link, true ).Rows.Cast<DataRow>().Select( row => row[0].ToString() ).ToArray();
		}

		public void StartGetTrackStatistics()
		{
			getTrackingThread = new Thread( new ThreadStart( GetTrackingStatistics ) );
			getTrackingThread.Name = "Get tracking statistics";
			getTrackingThread.IsBackground = true;
			getTrackingThread.Start();
		}

		/// <summary>
		/// Pages through events newer than the last locally saved ID. Each page is stored row by
		/// row, then its last ID is saved, and a page of fewer than 1000 rows ends the loop. For
		/// example, 1000 rows ending at ID 5400 fetch the next page after 5400, and a following
		/// page of 250 rows stops it.
		/// </summary>
		private void GetTrackingStatistics()
		{
			int lastId = Mailer.Track.TrackingManager.GetLastTrackingID();
			int trackingID = 0;
			DataTable table = m.TrackProxy.GetTrackingStatisticsList( lastId );

			while ( table != null && table.Rows.Count > 0 )
			{
				try
				{
					foreach ( DataRow row in table.Rows )
					{
						try
						{
							string email = "";
							string date = "";
							int campaignID = 0;
							int messageID = 0;
							int type = 0;
							string link = String.Empty;
							string ip = String.Empty;
							string country = String.Empty;

							// The ID is read before the skip test, so a row without a date or
							// email still advances trackingID and is not requested again.
							trackingID = Convert.ToInt32( row["ID"] );
							date	   = ( row["Date"] != DBNull.Value )		 ? Convert.ToString( row["Date"] ).ToString( m.cultureInfo ) : "";
							campaignID = ( row["CampaignID"] != DBNull.Value ) ? Convert.ToInt32( row["CampaignID"] ) : 0;
							messageID  = ( row["MessageID"] != DBNull.Value )  ? Convert.ToInt32( row["MessageID"] )  : 0;
							email	   = ( row["Email"] != DBNull.Value )       ? Convert.ToString( row["Email"] )      : "";
							type	   = ( row["Type"] != DBNull.Value )        ? Convert.ToInt32( row["Type"] )      : 0;
							link	   = ( row["Link"] != DBNull.Value )        ? Convert.ToString( row["Link"] )      : "";
							ip		   = ( row["IP"] != DBNull.Value )          ? Convert.ToString( row["IP"] )      : "";
							country    = ( row["Country"] != DBNull.Value )     ? Convert.ToString( row["Country"]) : "";

							if ( date.Length == 0 || email.Length == 0 )
							{
								continue;
							}

							Track.TrackingManager.ThreadSafeAdd( trackingID, date, campaignID, messageID,
								email, type, link, ip, country );

							if ( type == 3 )
							{
								UnsubscribeEmail( campaignID, messageID, email );
							}
						}
						catch ( Exception ex )
						{
							ExMgr.Alert( ex );
						}
					}

					// Zero means no row produced an ID, so there is nothing to save or page from.
					if ( trackingID == 0 )
					{
						break;
					}

					Track.TrackingManager.SaveLastTrackingID( trackingID );

					if ( table.Rows.Count < 1000 )
					{
						break;
					}

					table = m.TrackProxy.GetTrackingStatisticsList( trackingID );
				}
				catch ( ThreadAbortException )
				{
				}
				catch ( Exception ex )
				{
					// Any other failure ends the paging; the saved ID lets the next run resume
					// after the last completed page.
					ExMgr.Alert( Properties.messages.Failed_to_retreive_tracking_data, ex );
					break;
				}
			}
		}

		/// <summary>
		/// The loop does not stop at a match, so when several campaigns share a TrackID the last
		/// one is used. A missing campaign or message is ignored. Only a message sent to a named
		/// list unsubscribes the address, and only from that list.
		/// </summary>
		private void UnsubscribeEmail( int campaignID, int messageID, string email )
		{
			try
			{
				// The message is searched in the campaign of its tracking ID.
				Campaign campaign = null;
				for ( int i = 0; i < m.Campaigns.Count; i++ )
					if ( m.Campaigns[i].TrackID == campaignID )
						campaign = m.Campaigns[i];
				if ( campaign == null )
				{
					return;
				}

				CampaignMessage message = campaign.Messages.GetMessageByTrackID( messageID );

				if ( message == null )
				{
					return;
				}

				if (message.RecipientsSource.Type == RecipientsSourceType.List)
				{

					Track.TrackingManager.Unsubscribe(email, false, SubscriptionFromBox.UnsubscriptionTypeEnum.Lists, message.RecipientsSource.Name);
				}
			}
			catch ( Exception ex )
			{
				ExMgr.Alert( ex );
			}

		}
	}
}
