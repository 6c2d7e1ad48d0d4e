using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using System.Web;

namespace Mailer.TrackingService
{
	/// <summary>
	/// Client of the tracking web service at Url (the settings give it): each call is a form post
	/// to Url/Method, answered with a number or with a DataSet written as XML. The Begin calls run
	/// on the thread pool and hand the callback their result.
	/// </summary>
	public class TrackingService
	{
		public string Url;

		public TrackingService()
		{
			Url = m.Settings.TrackingServiceUrl;
		}

		private string Call( string method, params object[] args )
		{
			StringBuilder sb = new StringBuilder();
			for ( int i = 0; i < args.Length; i += 2 )
				sb.Append( ( i == 0 ? "" : "&" ) + args[i] + "=" + HttpUtility.UrlEncode( Convert.ToString( args[i + 1], CultureInfo.InvariantCulture ) ) );
			using ( WebClient client = new WebClient() )
			{
				client.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
				return client.UploadString( Url.TrimEnd( '/' ) + "/" + method, sb.ToString() );
			}
		}

		private DataSet CallDataSet( string method, params object[] args )
		{
			DataSet ds = new DataSet();
			ds.ReadXml( new StringReader( Call( method, args ) ), XmlReadMode.ReadSchema );
			return ds;
		}

		private IAsyncResult Begin<T>( Func<T> call, AsyncCallback callback, object asyncState )
		{
			Task<T> task = Task.Factory.StartNew( s => call(), asyncState );
			if ( callback != null )
				task.ContinueWith( t => callback( t ) );
			return task;
		}

		public IAsyncResult BeginCreateAccount( AsyncCallback callback, object asyncState )
		{
			return Begin( () => Convert.ToInt32( Call( "CreateAccount" ) ), callback, asyncState );
		}

		public int EndCreateAccount( IAsyncResult asyncResult )
		{
			return ( ( Task<int> ) asyncResult ).Result;
		}

		public IAsyncResult BeginUpdateAccount( int clientID, string productKey, string instDate, string version, string os,
			string clr, string ie, string mdac, string jet, AsyncCallback callback, object asyncState )
		{
			return Begin( () => Call( "UpdateAccount", "ClientID", clientID, "ProductKey", productKey, "InstDate", instDate,
				"Version", version, "OS", os, "CLR", clr, "IE", ie, "MDAC", mdac, "Jet", jet ), callback, asyncState );
		}

		public IAsyncResult BeginDeleteMessageReports( int clientID, int messageID, AsyncCallback callback, object asyncState )
		{
			return Begin( () => Call( "DeleteMessageReports", "ClientID", clientID, "MessageID", messageID ), callback, asyncState );
		}

		public IAsyncResult BeginDeleteMessageLinkReports( int clientID, int messageID, string link, AsyncCallback callback, object asyncState )
		{
			return Begin( () => Call( "DeleteMessageLinkReports", "ClientID", clientID, "MessageID", messageID, "Link", link ), callback, asyncState );
		}

		/// <summary>
		/// One row: the account's tracking domain, the end date of its plan and the plan.
		/// </summary>
		public DataSet SynchronizeData( int clientID )
		{
			return CallDataSet( "SynchronizeData", "ClientID", clientID );
		}

		public DataSet GetSubscribersList( int clientID, int lastID )
		{
			return CallDataSet( "GetSubscribersList", "ClientID", clientID, "LastID", lastID );
		}

		public DataSet GetSubscribersList2( int clientID, DateTime lastSubscriptionDate )
		{
			return CallDataSet( "GetSubscribersList2", "ClientID", clientID, "Date", lastSubscriptionDate.ToString( "s" ) );
		}

		/// <summary>
		/// The events after lastID, at most 1000, in ID order.
		/// </summary>
		public DataSet GetTrackingStatistics( int clientID, int lastID )
		{
			return CallDataSet( "GetTrackingStatistics", "ClientID", clientID, "LastID", lastID );
		}
	}
}
