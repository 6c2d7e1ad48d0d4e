using System;
using System.Collections.Generic;
using ADODB;

namespace Common.Query
{
	/// <summary>
	/// A recipient source made of the checked fields of the checked tables of a database, the
	/// tables joined on the joins given.
	/// </summary>
	[Serializable]
	public class Query : ASource
	{
		public Database Database;
		public Tables Tables = new Tables();
		public List<Join> Joins = new List<Join>();
		public bool NewTable = true;
		public bool NewDatabase_Field = true;
		public bool ChangeConnection;

		public void LoadTables()
		{
			Database.Open();
			Tables = Database.GetTables();
		}

		/// <summary>
		/// Reads the fields of the checked tables again, none of them checked.
		/// </summary>
		public void LoadFields()
		{
			foreach (Table table in Tables)
				if (table.Checked)
					table.Fields = Database.GetTable(table.Name).Fields;
		}

		public void DeleteJoin()
		{
			Joins.Clear();
		}

		/// <summary>
		/// The SELECT over the checked fields; the tables that a join names are joined in order,
		/// the others listed beside them. Sets fields to the names selected.
		/// </summary>
		public string GetSelectText()
		{
			List<string> columns = new List<string>();
			List<string> names = new List<string>();
			List<string> tables = new List<string>();
			foreach (Table table in Tables)
				if (table.Checked)
				{
					tables.Add(table.Name);
					foreach (Field field in table.Fields)
						if (field.Checked)
						{
							columns.Add("[" + table.Name + "].[" + field.Name + "]");
							names.Add(field.Name);
						}
				}
			fields = names.ToArray();
			string from = null;
			List<string> joined = new List<string>();
			foreach (Join join in Joins)
			{
				if (from == null)
				{
					from = "[" + join.Table1 + "]";
					joined.Add(join.Table1);
				}
				string table = joined.Contains(join.Table2) ? join.Table1 : join.Table2;
				from = (joined.Count > 1 ? "(" + from + ")" : from) + " INNER JOIN [" + table + "] ON " + join;
				joined.Add(table);
			}
			foreach (string table in tables)
				if (!joined.Contains(table))
					from = (from == null ? "" : from + ", ") + "[" + table + "]";
			return "SELECT " + string.Join(", ", columns.ToArray()) + " FROM " + from;
		}

		public int Count
		{
			get
			{
				return Database.GetCount("SELECT Count(*) FROM (" + GetSelectText() + ") AS q");
			}
		}

		/// <summary>
		/// The rows on a connection of their own, for a sending thread; closing the recordset
		/// closes the connection.
		/// </summary>
		public Recordset GetThreadRecordset()
		{
			Recordset rs = new Recordset();
			rs.CursorLocation = Database.GetCursorLocation();
			rs.Open(GetSelectText(), Database.cnstring, CursorTypeEnum.adOpenStatic, LockTypeEnum.adLockReadOnly, -1);
			return rs;
		}
	}
}
