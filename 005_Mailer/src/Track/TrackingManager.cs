using System;
using System.Data;
using System.IO;
using System.Linq;

using ADODB;
using Common;

namespace Mailer.Track
{
	/// <summary>
	/// The local store of tracking events (the user's copy of data\Tracking.mdb): the events that
	/// TrackProxy downloads from the service, and the reports built on them. Type 1 is an open, 2 a
	/// click on a link, 3 an unsubscribe.
	/// </summary>
	public static class TrackingManager
	{
		public static TableViewInfo viewInfoOpens = new TableViewInfo();
		public static TableViewInfo viewInfoClicks = new TableViewInfo();
		public static FieldMappings FieldMappings = new FieldMappings();
		private static object sync = new object();

		static TrackingManager()
		{
			if ( !File.Exists( FileNames.Tracking ) )
				File.Copy( FileNames.TemplTrackingFileName, FileNames.Tracking );

			foreach ( string name in new string[] { "Date", "Email", "Link", "IP", "Country" } )
			{
				if ( name != "Link" )
					viewInfoOpens.Add( new ColumnViewInfo( name, true ) );
				viewInfoClicks.Add( new ColumnViewInfo( name, true ) );
			}
			FieldMappings.Add( "Email" );
			FieldMappings["Email"].TableField = "Email";
		}

		private static string cnstring
		{
			get { return "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + FileNames.Tracking; }
		}

		/// <summary>
		/// Runs sql with its '?' taking args in order, on cn or on a connection of its own.
		/// </summary>
		private static Recordset Execute( Connection cn, string sql, params object[] args )
		{
			bool own = cn == null;
			if ( own )
			{
				cn = new ConnectionClass();
				cn.CursorLocation = CursorLocationEnum.adUseClient;
				cn.Open( cnstring, "", "", -1 );
			}
			try
			{
				return Common.Data.DBTools.Query( cn, sql, args );
			}
			finally
			{
				if ( own )
					cn.Close();
			}
		}

		private static DataTable GetTable( string sql, params object[] args )
		{
			Recordset rs = Execute( null, sql, args );
			DataTable table = new DataTable();
			Common.Data.DBTools.Fill( table, rs );
			return table;
		}

		/// <summary>
		/// An empty link means opens, "Unsubscribe" the unsubscribes, any other the clicks on it.
		/// </summary>
		private static string Where( string link, out object[] args, int messageID )
		{
			if ( link.Length == 0 || link == "Unsubscribe" )
			{
				args = new object[] { messageID, link.Length == 0 ? 1 : 3 };
				return " WHERE MessageID = ? AND Type = ?";
			}
			args = new object[] { messageID, 2, link };
			return " WHERE MessageID = ? AND Type = ? AND Link = ?";
		}

		public static void ThreadSafeAdd( int id, string date, int campaignID, int messageID, string email, int type, string link, string ip, string country )
		{
			lock ( sync )
			{
				Execute( null, "INSERT INTO Tracking (ID, [Date], CampaignID, MessageID, Email, Type, Link, IP, Country) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?)",
					id, Convert.ToDateTime( date ), campaignID, messageID, email, type, link, ip, country );
			}
		}

		public static int GetLastTrackingID()
		{
			DataTable table = GetTable( "SELECT ID FROM LastTracking" );
			return table.Rows.Count > 0 ? Convert.ToInt32( table.Rows[0][0] ) : 0;
		}

		public static void SaveLastTrackingID( int id )
		{
			lock ( sync )
			{
				Execute( null, "DELETE FROM LastTracking" );
				Execute( null, "INSERT INTO LastTracking (ID) VALUES (?)", id );
			}
		}

		private const string Report = "SELECT ID, [Date], Email, Link, IP, Country FROM Tracking";

		/// <summary>
		/// The events of a message for TrackingStatisticsBox, in the order they came.
		/// </summary>
		public static ADODBComponents.AdoDynamicTable GetTrackingReport( int messageID, string link )
		{
			object[] args;
			string where = Where( link, out args, messageID );
			return new ADODBComponents.AdoDynamicTable( Execute( null, Report + where + " ORDER BY ID", args ) );
		}

		/// <summary>
		/// A page of that report: up to pageSize events after startID.
		/// </summary>
		public static DataTable GetTrackingReport( int messageID, string link, int pageSize, int startID )
		{
			object[] args;
			string where = Where( link, out args, messageID );
			DataTable table = GetTable( Report + where + " AND ID > ? ORDER BY ID", args.Concat( new object[] { startID } ).ToArray() );
			while ( table.Rows.Count > pageSize )
				table.Rows.RemoveAt( pageSize );
			return table;
		}

		/// <summary>
		/// The addresses of a report, each once, or its rows with date, IP and country.
		/// </summary>
		public static DataTable GetEmailList( int messageID, string link, bool onlyEmail )
		{
			object[] args;
			string where = Where( link, out args, messageID );
			if ( onlyEmail )
				return GetTable( "SELECT DISTINCT Email FROM Tracking" + where, args );
			return GetTable( "SELECT Email, [Date], IP, Country FROM Tracking" + where + " ORDER BY ID", args );
		}

		/// <summary>
		/// Events of one type a day, in date order.
		/// </summary>
		public static TracksData GetDateStatistics( int messageID, int type )
		{
			TracksData data = new TracksData( messageID );
			DataTable table = GetTable( "SELECT [Date] FROM Tracking WHERE MessageID = ? AND Type = ?", messageID, type );
			foreach ( var day in table.Rows.Cast<DataRow>().GroupBy( r => Convert.ToDateTime( r[0] ).Date ).OrderBy( g => g.Key ) )
				data.Add( day.Key.ToShortDateString(), day.Count() );
			return data;
		}

		public static TracksData GetCountryStatistics( int messageID, int type )
		{
			return GetCounts( "SELECT Country, COUNT(*) FROM Tracking WHERE MessageID = ? AND Type = ? GROUP BY Country", messageID, messageID, type );
		}

		public static TracksData GetLinkStatistics( int messageID )
		{
			return GetCounts( "SELECT Link, COUNT(*) FROM Tracking WHERE MessageID = ? AND Type = 2 GROUP BY Link", messageID, messageID );
		}

		private static TracksData GetCounts( string sql, int messageID, params object[] args )
		{
			TracksData data = new TracksData( messageID );
			foreach ( DataRow row in GetTable( sql, args ).Rows )
				data.Add( Convert.ToString( row[0] ), Convert.ToInt32( row[1] ) );
			return data;
		}

		public static int GetLinkClickCount( int campaignID, int messageID, string link )
		{
			DataTable table = GetTable( "SELECT COUNT(*) FROM Tracking WHERE CampaignID = ? AND MessageID = ? AND Type = 2 AND Link = ?", campaignID, messageID, link );
			return Convert.ToInt32( table.Rows[0][0] );
		}

		/// <summary>
		/// Drops the clicks on a link taken out of a message, here and at the service.
		/// </summary>
		public static void RemoveLinkReports( int campaignID, int messageID, string link )
		{
			lock ( sync )
			{
				Execute( null, "DELETE FROM Tracking WHERE CampaignID = ? AND MessageID = ? AND Type = 2 AND Link = ?", campaignID, messageID, link );
			}
			m.TrackProxy.DeleteMessageLinkReports( messageID, link );
		}

		/// <summary>
		/// Sets the subscription status of an address in every list, or in the list named; the
		/// campaign choice changes no list.
		/// </summary>
		public static void Unsubscribe( string email, bool status, SubscriptionFromBox.UnsubscriptionTypeEnum unsubscriptionType, string listName )
		{
			switch ( unsubscriptionType )
			{
				case SubscriptionFromBox.UnsubscriptionTypeEnum.Global:
					Execute( ContactLists.Lists.cn, "UPDATE Addresses SET SubscriptionStatus = ? WHERE Email = ?", status, email.Trim() );
					break;
				case SubscriptionFromBox.UnsubscriptionTypeEnum.Lists:
					Execute( ContactLists.Lists.cn, "UPDATE Addresses SET SubscriptionStatus = ? WHERE Email = ? AND ListName = ?", status, email.Trim(), listName );
					break;
			}
		}
	}
}
