// Stands in for the Jet / ACE database engine (and the OLE DB and ODBC providers behind the
// connection strings) that ADODB and System.Data.OleDb reach: a shared SQLite layer.
// An Access file (.mdb, .accdb) is a SQLite file at that path; an Excel file is read with
// ExcelDataReader into memory, each sheet a table "Name$"; a server or ODBC source (SQL Server,
// Oracle, MySQL, FoxPro, dBase, Text) is the SQLite file "<server>[_<catalog>].db" in the folder
// that the environment variable BACKEND_SERVER_DBS names (default: <LocalApplicationData>/BackEnd/servers).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace Stubs.Jet
{
	public static class JetDb
	{
		static JetDb()
		{
			SQLitePCL.raw.SetProvider(new SQLitePCL.SQLite3Provider_sqlite3());
		}

		/// <summary>Key/value pairs of an OLE DB or ODBC connection string, keys in lower case.</summary>
		public static Dictionary<string, string> Parse(string cnstring)
		{
			Dictionary<string, string> d = new Dictionary<string, string>();
			foreach (Match m in Regex.Matches(cnstring ?? "", @"\s*([^=;]+?)\s*=\s*(\{[^}]*\}|""[^""]*""|'[^']*'|[^;]*)\s*(;|$)"))
			{
				string v = m.Groups[2].Value.Trim();
				if (v.Length > 1 && (v[0] == '{' || v[0] == '"' || v[0] == '\'')) v = v.Substring(1, v.Length - 2);
				d[m.Groups[1].Value.ToLowerInvariant()] = v;
			}
			return d;
		}

		static string Get(Dictionary<string, string> d, params string[] keys)
		{
			foreach (string k in keys)
				if (d.ContainsKey(k) && d[k].Length > 0) return d[k];
			return "";
		}

		/// <summary>The folder that holds the stand-ins of server and ODBC sources.</summary>
		public static string ServerFolder
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("BACKEND_SERVER_DBS");
				if (string.IsNullOrEmpty(dir))
					dir = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "BackEnd"), "servers");
				return dir;
			}
		}

		static string Safe(string s)
		{
			return Regex.Replace(s.Trim().TrimEnd('\\', '/'), @"[^\w.-]+", "_").Trim('_');
		}

		/// <summary>What a connection string points at: kind is "file", "excel" or "server".</summary>
		public static string Resolve(string cnstring, out string kind, out string server)
		{
			Dictionary<string, string> d = Parse(cnstring);
			string provider = Get(d, "provider").ToLowerInvariant();
			string driver = Get(d, "driver").ToLowerInvariant();
			string ext = Get(d, "extended properties").ToLowerInvariant();
			string source = Get(d, "data source", "dbq", "server", "dsn");
			string catalog = Get(d, "initial catalog", "database");
			server = source;
			kind = "server";
			if ((provider.Contains("jet") || provider.Contains("ace")) && ext.Contains("excel") || driver.Contains("excel"))
				kind = "excel";
			else if ((provider.Contains("jet") || provider.Contains("ace")) && ext.Length == 0 || driver.Contains("access"))
				kind = "file";
			if (kind != "server") return source;
			if (source.Length == 0) throw new ArgumentException("Data source name not found in the connection string.");
			string name = Safe(source) + (catalog.Length > 0 ? "_" + Safe(catalog) : "") + ".db";
			return Path.Combine(ServerFolder, name);
		}

		/// <summary>Opens the SQLite database that the connection string names.</summary>
		public static SqliteConnection Open(string cnstring)
		{
			string kind, server;
			string path = Resolve(cnstring, out kind, out server);
			SqliteConnectionStringBuilder b = new SqliteConnectionStringBuilder();
			b.Pooling = false;
			if (kind == "excel")
				b.DataSource = ":memory:";
			else
			{
				b.DataSource = path;
				b.Mode = SqliteOpenMode.ReadWrite;
				if (kind == "server")
				{
					Directory.CreateDirectory(Path.GetDirectoryName(path));
					b.Mode = SqliteOpenMode.ReadWriteCreate;
				}
				else if (!File.Exists(path))
					throw new FileNotFoundException("Could not find file '" + path + "'.", path);
			}
			SqliteConnection cn = new SqliteConnection(b.ToString());
			cn.Open();
			using (SqliteCommand check = cn.CreateCommand())
			{
				check.CommandText = "SELECT count(*) FROM sqlite_master";
				try { check.ExecuteScalar(); }
				catch { cn.Dispose(); throw new InvalidDataException("Unrecognized database format '" + path + "'."); }
			}
			if (kind == "excel")
				JetExcel.Load(cn, path, !Regex.IsMatch(cnstring, @"HDR\s*=\s*No", RegexOptions.IgnoreCase));
			return cn;
		}

		/// <summary>Jet SQL turned into a SQLite command; each '?' is bound to the next of args.</summary>
		public static SqliteCommand Command(SqliteConnection cn, string jetSql, IList<object> args)
		{
			SqliteCommand cmd = cn.CreateCommand();
			int n;
			cmd.CommandText = JetSql.Translate(jetSql, out n);
			for (int i = 0; i < n; i++)
				cmd.Parameters.AddWithValue("@p" + (i + 1), ToDb(args != null && i < args.Count ? args[i] : null));
			return cmd;
		}

		/// <summary>A .NET value as SQLite stores it.</summary>
		public static object ToDb(object v)
		{
			if (v == null || v is System.Reflection.Missing) return DBNull.Value;
			if (v is bool) return (bool)v ? 1 : 0;
			if (v is decimal || v is float) return Convert.ToDouble(v);
			if (v is DateTime) return ((DateTime)v).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
			if (v is Guid || v is char) return v.ToString();
			return v;
		}

		/// <summary>A result set read whole: column names, ADO types and rows of ADO-typed values.</summary>
		public class Rows
		{
			public string[] Names;
			public int[] Types;
			public List<object[]> Data = new List<object[]>();
			public int Affected;
		}

		public static Rows Read(SqliteCommand cmd)
		{
			Rows r = new Rows();
			using (SqliteDataReader rd = cmd.ExecuteReader())
			{
				int n = rd.FieldCount;
				r.Names = new string[n];
				r.Types = new int[n];
				string[] decl = new string[n];
				for (int i = 0; i < n; i++)
				{
					r.Names[i] = rd.GetName(i);
					try { decl[i] = rd.GetDataTypeName(i); } catch { decl[i] = ""; }
					r.Types[i] = decl[i] == null || decl[i].Length == 0 ? -1 : AdoType(decl[i]);
				}
				while (rd.Read())
				{
					object[] row = new object[n];
					for (int i = 0; i < n; i++)
					{
						object v = rd.GetValue(i);
						if (r.Types[i] == -1 && v != DBNull.Value)
							r.Types[i] = v is long ? ((long)v >= int.MinValue && (long)v <= int.MaxValue ? 3 : 20) : v is double ? 5 : v is byte[] ? 205 : 202;
						row[i] = v;
					}
					r.Data.Add(row);
				}
				r.Affected = rd.RecordsAffected;
			}
			for (int i = 0; i < r.Types.Length; i++)
				if (r.Types[i] == -1) r.Types[i] = 202;
			foreach (object[] row in r.Data)
				for (int i = 0; i < row.Length; i++)
					row[i] = FromDb(row[i], r.Types[i]);
			return r;
		}

		/// <summary>The ADO type code (DataTypeEnum) of a declared column type.</summary>
		public static int AdoType(string decl)
		{
			string t = Regex.Replace(decl.ToUpperInvariant(), @"\(.*$", "").Trim();
			switch (t)
			{
				case "COUNTER": case "AUTOINCREMENT": case "IDENTITY": case "INTEGER": case "INT": case "LONG": case "INTEGER4": case "MEDIUMINT":
					return 3;
				case "SMALLINT": case "SHORT": case "INTEGER2":
					return 2;
				case "BYTE": case "TINYINT": case "INTEGER1":
					return 17;
				case "BIGINT":
					return 20;
				case "REAL": case "SINGLE": case "FLOAT4": case "IEEESINGLE":
					return 4;
				case "DOUBLE": case "FLOAT": case "NUMBER": case "FLOAT8": case "IEEEDOUBLE":
					return 5;
				case "CURRENCY": case "MONEY":
					return 6;
				case "DECIMAL": case "DEC": case "NUMERIC":
					return 131;
				case "BIT": case "YESNO": case "BOOLEAN": case "LOGICAL": case "LOGICAL1":
					return 11;
				case "DATETIME": case "DATE": case "TIME": case "TIMESTAMP":
					return 7;
				case "MEMO": case "LONGTEXT": case "LONGCHAR": case "NOTE": case "NTEXT":
					return 203;
				case "BINARY": case "VARBINARY":
					return 204;
				case "IMAGE": case "LONGBINARY": case "GENERAL": case "OLEOBJECT": case "BLOB":
					return 205;
				case "GUID": case "UNIQUEIDENTIFIER":
					return 72;
				default:
					return 202;
			}
		}

		/// <summary>The CLR type that ADO hands out for an ADO type code.</summary>
		public static Type ClrType(int adoType)
		{
			switch (adoType)
			{
				case 3: return typeof(int);
				case 2: return typeof(short);
				case 17: return typeof(byte);
				case 20: return typeof(long);
				case 4: return typeof(float);
				case 5: return typeof(double);
				case 6: case 131: return typeof(decimal);
				case 11: return typeof(bool);
				case 7: return typeof(DateTime);
				case 204: case 205: return typeof(byte[]);
				case 72: return typeof(Guid);
				default: return typeof(string);
			}
		}

		/// <summary>A stored value as ADO hands it out for the column's type; DBNull stays.</summary>
		public static object FromDb(object v, int adoType)
		{
			if (v == null || v == DBNull.Value) return DBNull.Value;
			Type t = ClrType(adoType);
			if (t.IsInstanceOfType(v)) return v;
			try
			{
				if (t == typeof(DateTime))
					return v is string ? DateTime.Parse((string)v, CultureInfo.InvariantCulture) : DateTime.FromOADate(Convert.ToDouble(v));
				if (t == typeof(bool))
					return v is string ? bool.Parse((string)v) : Convert.ToInt64(v) != 0;
				if (t == typeof(Guid))
					return v is byte[] ? new Guid((byte[])v) : new Guid(v.ToString());
				if (t == typeof(byte[]))
					return v is string ? System.Text.Encoding.UTF8.GetBytes((string)v) : v;
				return Convert.ChangeType(v, t, CultureInfo.InvariantCulture);
			}
			catch
			{
				return v;
			}
		}

		/// <summary>Names and types of the tables ("TABLE", "VIEW", "SYSTEM TABLE").</summary>
		public static List<string[]> Tables(SqliteConnection cn)
		{
			List<string[]> list = new List<string[]>();
			SqliteCommand cmd = cn.CreateCommand();
			cmd.CommandText = "SELECT name, type FROM sqlite_master WHERE type IN ('table','view') ORDER BY name";
			foreach (object[] row in Read(cmd).Data)
			{
				string name = (string)row[0];
				list.Add(new string[] { name, (string)row[1] == "view" ? "VIEW" : name.StartsWith("sqlite_") ? "SYSTEM TABLE" : "TABLE" });
			}
			return list;
		}

		/// <summary>Columns of a table: name, declared type, not-null flag, default value.</summary>
		public static List<object[]> Columns(SqliteConnection cn, string table)
		{
			SqliteCommand cmd = cn.CreateCommand();
			cmd.CommandText = "SELECT name, type, \"notnull\", dflt_value FROM pragma_table_info(@t)";
			cmd.Parameters.AddWithValue("@t", table);
			return Read(cmd).Data;
		}
	}
}
