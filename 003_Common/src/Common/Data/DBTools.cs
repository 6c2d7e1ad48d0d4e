using System;
using System.Data;
using ADODB;

namespace Common.Data
{
	/// <summary>
	/// Statements and recordsets on ADO connections.
	/// </summary>
	public static class DBTools
	{
		/// <summary>
		/// Runs a statement that returns no rows on an open connection.
		/// </summary>
		public static void Execute(Connection cn, string sql)
		{
			object recordsAffected;
			cn.Execute(sql, out recordsAffected, (int)ExecuteOptionEnum.adExecuteNoRecords);
		}

		/// <summary>
		/// Runs a statement on cn, one caller at a time, with its '?' bound to args in order.
		/// </summary>
		public static Recordset Query(Connection cn, string sql, params object[] args)
		{
			Command cmd = new Command();
			cmd.ActiveConnection = cn;
			cmd.CommandText = sql;
			object affected, parameters = args;
			lock (cn)
				return cmd.Execute(out affected, ref parameters, -1);
		}

		/// <summary>
		/// Adds a column a field to table, and the recordset's rows from where it stands.
		/// </summary>
		public static void Fill(DataTable table, Recordset rs)
		{
			for (int i = 0; i < rs.Fields.Count; i++)
				table.Columns.Add(rs.Fields[i].Name);
			for (; !rs.EOF; rs.MoveNext())
			{
				DataRow row = table.NewRow();
				for (int i = 0; i < rs.Fields.Count; i++)
					row[i] = rs.Fields[i].Value ?? DBNull.Value;
				table.Rows.Add(row);
			}
		}
	}
}
