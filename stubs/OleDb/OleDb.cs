// Stands in for the System.Data.OleDb classes that Mailer's SendingReport calls (Mono's throw in
// every constructor), over the SQLite layer in stubs/Jet. Compiled as source into Mailer, where it
// wins over System.Data's types (warning CS0436).
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using Microsoft.Data.Sqlite;
using Stubs.Jet;

namespace System.Data.OleDb
{
	public enum OleDbType { Date = 7, Char = 129 }

	public class OleDbConnection : IDisposable
	{
		internal SqliteConnection Db;
		string cnstring;

		public OleDbConnection(string connectionString)
		{
			cnstring = connectionString;
		}

		public ConnectionState State
		{
			get { return Db != null ? ConnectionState.Open : ConnectionState.Closed; }
		}

		public void Open()
		{
			if (Db != null) throw new InvalidOperationException("The connection is already open.");
			Db = JetDb.Open(cnstring);
		}

		public void Close()
		{
			if (Db != null) Db.Dispose();
			Db = null;
		}

		public void Dispose()
		{
			Close();
		}
	}

	public class OleDbParameter
	{
		public string ParameterName;
		public OleDbType OleDbType;
		public object Value;
	}

	public class OleDbParameterCollection
	{
		internal List<OleDbParameter> List = new List<OleDbParameter>();

		public OleDbParameter Add(string name, OleDbType type)
		{
			OleDbParameter p = new OleDbParameter();
			p.ParameterName = name;
			p.OleDbType = type;
			List.Add(p);
			return p;
		}

		public OleDbParameter this[string name]
		{
			get
			{
				OleDbParameter p = List.Find(delegate(OleDbParameter x) { return string.Equals(x.ParameterName, name, StringComparison.OrdinalIgnoreCase); });
				if (p == null) throw new IndexOutOfRangeException("An OleDbParameter with ParameterName '" + name + "' is not contained by this OleDbParameterCollection.");
				return p;
			}
		}
	}

	/// <summary>A statement whose '?' take the parameters in the order they were added.</summary>
	public class OleDbCommand : IDisposable
	{
		public string CommandText;
		public OleDbConnection Connection;
		public OleDbParameterCollection Parameters = new OleDbParameterCollection();

		public OleDbCommand(string cmdText, OleDbConnection connection)
		{
			CommandText = cmdText;
			Connection = connection;
		}

		internal JetDb.Rows Run()
		{
			if (Connection == null || Connection.Db == null) throw new InvalidOperationException("ExecuteReader requires an open and available Connection.");
			List<object> args = new List<object>();
			foreach (OleDbParameter p in Parameters.List)
			{
				object v = p.Value;
				// Any type but Char is converted to a date here, while OleDb converts each value
				// to its own parameter type.
				if (v != null && v != DBNull.Value)
					v = p.OleDbType == OleDbType.Char ? Convert.ToString(v, CultureInfo.InvariantCulture) : (object)Convert.ToDateTime(v, CultureInfo.InvariantCulture);
				args.Add(v);
			}
			using (SqliteCommand cmd = JetDb.Command(Connection.Db, CommandText, args))
				return JetDb.Read(cmd);
		}

		public object ExecuteScalar()
		{
			JetDb.Rows r = Run();
			return r.Data.Count > 0 && r.Names.Length > 0 ? r.Data[0][0] : null;
		}

		public int ExecuteNonQuery()
		{
			return Run().Affected;
		}

		public void Dispose()
		{
		}
	}

	public class OleDbDataAdapter : IDisposable
	{
		OleDbCommand select;

		public OleDbDataAdapter(OleDbCommand selectCommand)
		{
			select = selectCommand;
		}

		public int Fill(DataTable dataTable)
		{
			JetDb.Rows r = select.Run();
			for (int i = 0; i < r.Names.Length; i++)
				if (!dataTable.Columns.Contains(r.Names[i]))
					dataTable.Columns.Add(r.Names[i], JetDb.ClrType(r.Types[i]));
			foreach (object[] row in r.Data)
			{
				DataRow dr = dataTable.NewRow();
				for (int i = 0; i < row.Length; i++) dr[r.Names[i]] = row[i];
				dataTable.Rows.Add(dr);
			}
			return r.Data.Count;
		}

		public void Dispose()
		{
		}
	}
}
