// Stands in for ADODB.Connection / ConnectionClass (ADO over Jet and OLE DB), over the SQLite layer in stubs/Jet.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;
using Stubs.Jet;

namespace ADODB
{
	public class Connection
	{
		internal SqliteConnection Db;
		public string ConnectionString = "";
		public CursorLocationEnum CursorLocation = CursorLocationEnum.adUseServer;
		/// <summary>
		/// This stub never applies CommandTimeout; ADO uses it as the time limit for commands run
		/// on the connection.
		/// </summary>
		public int CommandTimeout = 30;
		public List<Error> Errors = new List<Error>();

		public int State
		{
			get { return Db != null ? (int)ObjectStateEnum.adStateOpen : (int)ObjectStateEnum.adStateClosed; }
		}

		/// <summary>
		/// UserID and Password are ignored in this stub; ADO passes them to the provider along with
		/// the connection string.
		/// </summary>
		public void Open(string ConnectionString, string UserID, string Password, int Options)
		{
			if (Db != null) throw Fail("Operation is not allowed when the object is open.", null);
			if (!string.IsNullOrEmpty(ConnectionString)) this.ConnectionString = ConnectionString;
			try { Db = JetDb.Open(this.ConnectionString); }
			catch (Exception e) { throw Fail(e.Message, e); }
		}

		public void Close()
		{
			if (Db == null) throw Fail("Operation is not allowed when the object is closed.", null);
			Db.Dispose();
			Db = null;
		}

		/// <summary>Runs a statement (or reads a table, with adCmdTable); rows come back forward-only.</summary>
		public Recordset Execute(string CommandText, out object RecordsAffected, int Options)
		{
			return Run(CommandText, null, out RecordsAffected, Options);
		}

		internal Recordset Run(string text, IList<object> args, out object affected, int options)
		{
			Recordset rs = new Recordset();
			rs.CursorLocation = CursorLocation;
			JetDb.Rows r;
			try
			{
				if (Db == null) throw new InvalidOperationException("Operation is not allowed when the object is closed.");
				if (IsTable(text, options)) text = "SELECT * FROM [" + text.Trim().Trim('[', ']') + "]";
				using (SqliteCommand cmd = JetDb.Command(Db, text, args))
					r = JetDb.Read(cmd);
			}
			catch (Exception e) { throw Fail(e.Message, e); }
			affected = r.Affected < 0 ? 0 : r.Affected;
			if (r.Names.Length > 0 && (options == -1 || (options & (int)ExecuteOptionEnum.adExecuteNoRecords) == 0))
				rs.Fill(this, r, null, CursorTypeEnum.adOpenForwardOnly, LockTypeEnum.adLockReadOnly);
			return rs;
		}

		internal static bool IsTable(string text, int options)
		{
			if (options != -1) return (options & 0x20F) == (int)CommandTypeEnum.adCmdTable || (options & 0x20F) == 512;
			return Regex.IsMatch(text, @"^\s*(\[[^\]]+\]|[^\s\[\]();]+)\s*$") && !Regex.IsMatch(text, @"^\s*(SELECT|COMMIT|ROLLBACK|VACUUM)\s*$", RegexOptions.IgnoreCase);
		}

		/// <summary>Catalogs, tables or columns, in the columns that OLE DB schema rowsets have.</summary>
		public Recordset OpenSchema(SchemaEnum Schema, object Restrictions, object SchemaID)
		{
			if (Db == null) throw Fail("Operation is not allowed when the object is closed.", null);
			JetDb.Rows r = new JetDb.Rows();
			if (Schema == SchemaEnum.adSchemaCatalogs)
			{
				r.Names = new string[] { "CATALOG_NAME", "DESCRIPTION" };
				r.Types = new int[] { 202, 202 };
				string kind, server;
				string path = JetDb.Resolve(ConnectionString, out kind, out server);
				if (kind != "server")
					r.Data.Add(new object[] { path, DBNull.Value });
				else
				{
					string prefix = System.IO.Path.GetFileNameWithoutExtension(JetDb.Resolve("Data Source=" + server, out kind, out server)) + "_";
					foreach (string f in System.IO.Directory.GetFiles(JetDb.ServerFolder, prefix + "*.db"))
						r.Data.Add(new object[] { System.IO.Path.GetFileNameWithoutExtension(f).Substring(prefix.Length), DBNull.Value });
				}
			}
			else if (Schema == SchemaEnum.adSchemaTables)
			{
				r.Names = new string[] { "TABLE_CATALOG", "TABLE_SCHEMA", "TABLE_NAME", "TABLE_TYPE", "TABLE_GUID", "DESCRIPTION" };
				r.Types = new int[] { 202, 202, 202, 202, 72, 202 };
				foreach (string[] t in JetDb.Tables(Db))
					r.Data.Add(new object[] { DBNull.Value, DBNull.Value, t[0], t[1], DBNull.Value, DBNull.Value });
			}
			else
			{
				r.Names = new string[] { "TABLE_CATALOG", "TABLE_SCHEMA", "TABLE_NAME", "COLUMN_NAME", "COLUMN_GUID", "COLUMN_PROPID", "ORDINAL_POSITION", "COLUMN_HASDEFAULT", "COLUMN_DEFAULT", "COLUMN_FLAGS", "IS_NULLABLE", "DATA_TYPE" };
				r.Types = new int[] { 202, 202, 202, 202, 72, 19, 19, 11, 202, 19, 11, 18 };
				foreach (string[] t in JetDb.Tables(Db))
				{
					int pos = 0;
					foreach (object[] c in JetDb.Columns(Db, t[0]))
						r.Data.Add(new object[] { DBNull.Value, DBNull.Value, t[0], c[0], DBNull.Value, DBNull.Value, ++pos, c[3] != DBNull.Value, c[3], DBNull.Value, Convert.ToInt64(c[2]) == 0, JetDb.AdoType(c[1].ToString()) });
				}
			}
			Recordset rs = new Recordset();
			rs.Fill(this, r, null, CursorTypeEnum.adOpenStatic, LockTypeEnum.adLockReadOnly);
			return rs;
		}

		internal Exception Fail(string message, Exception inner)
		{
			Error e = new Error();
			e.Description = message;
			e.NativeError = inner is SqliteException ? ((SqliteException)inner).SqliteErrorCode : 0;
			e.Number = unchecked((int)0x80004005);
			e.SQLState = "";
			e.Source = "Microsoft JET Database Engine";
			Errors.Clear();
			Errors.Add(e);
			return new COMException(message, e.Number);
		}
	}

	public class ConnectionClass : Connection
	{
	}
}
