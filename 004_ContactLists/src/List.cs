using System;
using System.Collections;
using System.Text;
using ADODB;
using Common.Data;
using Common;

namespace ContactLists
{
	/// <summary>
	/// A contact list: the rows of the Addresses table whose ListName is Name. Count is kept in
	/// memory and follows the changes made through this class and the list manager.
	/// </summary>
	public class List
	{
		/// <summary>
		/// The Addresses columns a recipient has, each mapped to its own column.
		/// </summary>
		public static readonly string[] Columns = { "Email", "Name", "Title", "FirstName", "MiddleName", "LastName", "Company",
			"Address", "City", "State", "Zip", "Country", "Phone", "Fax", "JobTitle", "Department", "Office", "SubscriptionDate",
			"SubscriptionStatus", "VerificationDate", "StatusCode", "StatusName", "StatusDescription", "SMTPServer", "SMTPServerReply", "Log" };
		public static FieldMappings FieldMappings = new FieldMappings();
		public static TableViewInfo TableViewInfo = new TableViewInfo();
		internal const string Subscribed = "(SubscriptionStatus <> False OR SubscriptionStatus IS NULL)";

		public string Name;
		public string Comments;
		public int Count;
		/// <summary>
		/// Set when the addresses were changed behind the screen's back, so it reloads them.
		/// </summary>
		public bool needRefresh;
		public int[] statescnt;

		static List()
		{
			// The check results go by the names the verifier and the email list give them.
			string[] results = { "VerificationDate", "Date", "StatusCode", "Code", "StatusName", "Result", "StatusDescription", "Description" };
			foreach (string column in Columns)
			{
				int result = Array.IndexOf(results, column);
				FieldMapping fieldMapping = new FieldMapping(result < 0 ? column : results[result + 1], column == "Email");
				fieldMapping.TableField = column;
				FieldMappings.Add(fieldMapping);
				TableViewInfo.Add(new ColumnViewInfo(column, Array.IndexOf(Columns, column) < 7));
			}
		}

		public List(string name, string comments)
		{
			Name = name;
			Comments = comments;
		}

		/// <summary>
		/// The list's subscribed addresses, each once.
		/// </summary>
		public Recordset GetRecordsetForSending(Connection cn)
		{
			return GetRecordsetForSending(cn, false);
		}

		public Recordset GetRecordsetForSending(Connection cn, bool sort)
		{
			return Lists.GetRecordsetForSendingMultiple(cn, sort, new ArrayList(new string[] { Name }));
		}

		/// <summary>
		/// The list's addresses, for a list box to page through.
		/// </summary>
		public ADODBComponents.AdoDynamicTable GetTable()
		{
			return new ADODBComponents.AdoDynamicTable(DBTools.Query(Lists.cn, "SELECT * FROM Addresses WHERE ListName = ? ORDER BY EmailID", Name));
		}

		/// <summary>
		/// The number of the list's rows that also meet criteria (SQL), all of them for "".
		/// </summary>
		public int GetRecordsCountByCriteria(string criteria)
		{
			return Convert.ToInt32(DBTools.Query(Lists.cn, "SELECT COUNT(*) FROM Addresses WHERE ListName = ?"
				+ (criteria.Length > 0 ? " AND (" + criteria + ")" : ""), Name).Fields[0].Value);
		}

		/// <summary>
		/// The addresses that have an e-mail.
		/// </summary>
		public int GetCleanCount()
		{
			return GetRecordsCountByCriteria("Email IS NOT NULL AND Email <> ''");
		}

		/// <summary>
		/// Counts the addresses by status code into statescnt.
		/// </summary>
		public void GetListStatistics()
		{
			statescnt = new int[SendingStatus.GreyListed + 1];
			Recordset rs = DBTools.Query(Lists.cn, "SELECT StatusCode, COUNT(*) AS Cnt FROM Addresses WHERE ListName = ? GROUP BY StatusCode", Name);
			for (; !rs.EOF; rs.MoveNext())
			{
				int code = rs.Fields["StatusCode"].Value == DBNull.Value ? SendingStatus.New : Convert.ToInt32(rs.Fields["StatusCode"].Value);
				if (code >= 0 && code < statescnt.Length)
					statescnt[code] += Convert.ToInt32(rs.Fields["Cnt"].Value);
			}
			rs.Close();
		}

		/// <summary>
		/// True when the list holds email; subscribed gets its subscription status.
		/// </summary>
		public bool IsEmailExists(string email, ref bool subscribed)
		{
			Recordset rs = DBTools.Query(Lists.cn, "SELECT SubscriptionStatus FROM Addresses WHERE ListName = ? AND Email = ?", Name, email);
			bool exists = !rs.EOF;
			if (exists)
				subscribed = rs.Fields[0].Value == DBNull.Value || Convert.ToBoolean(rs.Fields[0].Value);
			rs.Close();
			return exists;
		}

		/// <summary>
		/// Adds the recipient's fields that have a value; callable from any thread.
		/// </summary>
		public void ThreadSafeAdd(Recipient recipient)
		{
			StringBuilder columns = new StringBuilder("ListName");
			StringBuilder values = new StringBuilder("?");
			ArrayList args = new ArrayList();
			args.Add(Name);
			foreach (MemField field in recipient.Fields)
			{
				if (field.Value == null || Array.IndexOf(Columns, field.Name) < 0)
					continue;
				columns.Append(", [" + field.Name + "]");
				values.Append(", ?");
				args.Add(field.Value);
			}
			lock (this)
			{
				Lists.Execute("INSERT INTO Addresses (" + columns + ") VALUES (" + values + ")", args.ToArray());
				Count++;
			}
		}
	}
}
