using System;
using System.Collections;
using System.IO;
using ADODB;
using Common.Data;

namespace ContactLists
{
	/// <summary>
	/// The contact lists of the current contacts database. A list's addresses are the rows of the
	/// Addresses table with its ListName; the Lists table holds each list with its comments, so
	/// an empty list stays too.
	/// </summary>
	public class Lists : ArrayList
	{
		public static Connection cn;
		public static string cnstring;
		public ContactsDatabases ContactsDatabases;
		/// <summary>
		/// Set by the program: a list sent by a campaign, or used by an opt-in form, is not edited
		/// or removed.
		/// </summary>
		public Predicate<string> isUsed;
		public Predicate<string> isUsedByOptIn;
		public ContactListsBox ContactListsBox;
		public string TemplateFileName;

		/// <summary>
		/// Opens the current database of those saved in contactsDatabasesFileName; the first
		/// time that is "Default", a copy of the template in dataFolder.
		/// </summary>
		public Lists(string contactsDatabasesFileName, string templateFileName, string dataFolder)
		{
			TemplateFileName = templateFileName;
			ContactsDatabases = ContactsDatabases.Deserialize(contactsDatabasesFileName,
				new ContactsDatabase("Default", Path.Combine(dataFolder, "ContactLists.mdb")));
			Open(ContactsDatabases.Current);
		}

		public new List this[int index]
		{
			get { return (List)base[index]; }
		}

		/// <summary>
		/// The list with this name, or null.
		/// </summary>
		public List this[string name]
		{
			get
			{
				foreach (List list in this)
					if (list.Name == name)
						return list;
				return null;
			}
		}

		public List Recycle
		{
			get { return this["Recycle"]; }
		}

		/// <summary>
		/// Copies the template when the database file is missing, and reads its lists.
		/// </summary>
		public void Open(ContactsDatabase contactsDatabase)
		{
			if (!File.Exists(contactsDatabase.FileName))
				File.Copy(TemplateFileName, contactsDatabase.FileName);
			cnstring = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + contactsDatabase.FileName;
			cn = new Connection();
			cn.CursorLocation = CursorLocationEnum.adUseClient;
			cn.Open(cnstring, "", "", -1);
			base.Clear();
			Recordset rs = DBTools.Query(cn, "SELECT ListName, Comments FROM Lists ORDER BY ListName");
			for (; !rs.EOF; rs.MoveNext())
				base.Add(new List(rs.Fields["ListName"].Value.ToString(), Convert.ToString(rs.Fields["Comments"].Value)));
			rs.Close();
			if (Recycle == null)
				Add(new List("Recycle", ""));
			rs = DBTools.Query(cn, "SELECT ListName, COUNT(*) AS Cnt FROM Addresses GROUP BY ListName");
			for (; !rs.EOF; rs.MoveNext())
				if (this[Convert.ToString(rs.Fields["ListName"].Value)] != null)
					this[Convert.ToString(rs.Fields["ListName"].Value)].Count = Convert.ToInt32(rs.Fields["Cnt"].Value);
			rs.Close();
		}

		public void Close()
		{
			cn.Close();
			base.Clear();
		}

		/// <summary>
		/// Stores a new list in the database.
		/// </summary>
		public void Add(List list)
		{
			Execute("INSERT INTO Lists (ListName, Comments) VALUES (?, ?)", list.Name, list.Comments);
			base.Add(list);
		}

		/// <summary>
		/// Removes the list with its addresses.
		/// </summary>
		public void Remove(List list)
		{
			Execute("DELETE FROM Addresses WHERE ListName = ?", list.Name);
			Execute("DELETE FROM Lists WHERE ListName = ?", list.Name);
			base.Remove(list);
		}

		public static int GetRecordsCountForMultipleLists(ArrayList listNames)
		{
			return Convert.ToInt32(DBTools.Query(cn, "SELECT COUNT(*) FROM (SELECT DISTINCT Email FROM Addresses WHERE " + InLists(listNames)
				+ " AND " + List.Subscribed + ")", listNames.ToArray()).Fields[0].Value);
		}

		/// <summary>
		/// The subscribed addresses of several lists, each address once.
		/// </summary>
		public static Recordset GetRecordsetForSendingMultiple(Connection cn, bool sort, ArrayList listNames)
		{
			string where = InLists(listNames) + " AND " + List.Subscribed;
			return DBTools.Query(cn, "SELECT * FROM Addresses WHERE " + where + " AND EmailID IN (SELECT MIN(EmailID) FROM Addresses WHERE "
				+ where + " GROUP BY Email)" + (sort ? " ORDER BY Email" : ""), Concat(listNames.ToArray(), listNames.ToArray()));
		}

		private static string InLists(ArrayList listNames)
		{
			return "ListName IN (" + (listNames.Count == 0 ? "NULL" : "?" + new string(',', listNames.Count - 1).Replace(",", ", ?")) + ")";
		}

		internal static object[] Concat(object[] a, object[] b)
		{
			object[] all = new object[a.Length + b.Length];
			a.CopyTo(all, 0);
			b.CopyTo(all, a.Length);
			return all;
		}

		/// <summary>
		/// Runs a statement on cn with its '?' bound to args; returns the rows it changed.
		/// </summary>
		internal static int Execute(string sql, params object[] args)
		{
			Command cmd = new Command();
			cmd.ActiveConnection = cn;
			cmd.CommandText = sql;
			object affected, parameters = args;
			lock (cn)
				cmd.Execute(out affected, ref parameters, -1);
			return Convert.ToInt32(affected);
		}
	}
}
