using System;
using System.Data.OleDb;
using Microsoft.Win32;

namespace Mailer.Track
{
	/// <summary>
	/// The local store of tracking events (table Tracking of FileNames.Tracking) and the
	/// unsubscribes they bring to the contact lists.
	/// </summary>
	public static class TrackingManager
	{
		static RegistryKey RegKey
		{
			get { return Registry.LocalMachine.CreateSubKey(m.HKEY).CreateSubKey("Track"); }
		}

		static void Execute(string cnstring, string sql, params object[] values)
		{
			using (OleDbConnection cn = new OleDbConnection(cnstring))
			{
				cn.Open();
				OleDbCommand cmd = new OleDbCommand(sql, cn);
				for (int i = 0; i < values.Length; i++)
					cmd.Parameters.Add("@p" + i, values[i] is DateTime ? OleDbType.Date : OleDbType.Char).Value = values[i];
				cmd.ExecuteNonQuery();
			}
		}

		static string TrackingCn
		{
			get { return String.Format(m.cnstringTemplate, FileNames.Tracking); }
		}

		/// <summary>
		/// The ID of the last event read from the service.
		/// </summary>
		public static int GetLastTrackingID()
		{
			return Convert.ToInt32(RegKey.GetValue("LastTrackingID", 0));
		}

		public static void SaveLastTrackingID(int id)
		{
			RegKey.SetValue("LastTrackingID", id);
		}

		public static void ThreadSafeAdd(int id, string date, int campaignID, int messageID, string email, int type, string link, string ip, string country)
		{
			lock (typeof(TrackingManager))
				Execute(TrackingCn, "INSERT INTO Tracking (ID, [Date], CampaignID, MessageID, Email, Type, Link, IP, Country) VALUES (?,?,?,?,?,?,?,?,?)",
					id, date, campaignID, messageID, email, type, link, ip, country);
		}

		/// <summary>
		/// Drops the clicks of a link taken out of a message.
		/// </summary>
		public static void RemoveLinkReports(int campaignID, int messageID, string link)
		{
			try
			{
				Execute(TrackingCn, "DELETE FROM Tracking WHERE CampaignID = ? AND MessageID = ? AND Link = ?", campaignID, messageID, link);
			}
			catch (Exception ex)
			{
				Common.ExMgr.Alert(ex);
			}
		}

		/// <summary>
		/// Sets the subscription status of the address in every list, or in the list named by value.
		/// </summary>
		public static void Unsubscribe(string email, bool subscriptionStatus, SubscriptionFromBox.UnsubscriptionTypeEnum type, string value)
		{
			if (type == SubscriptionFromBox.UnsubscriptionTypeEnum.Lists)
				Execute(ContactLists.Lists.cnstring, "UPDATE Addresses SET SubscriptionStatus = ? WHERE Email = ? AND ListName = ?", subscriptionStatus, email, value);
			else
				Execute(ContactLists.Lists.cnstring, "UPDATE Addresses SET SubscriptionStatus = ? WHERE Email = ?", subscriptionStatus, email);
		}
	}
}
