/*
 * Describes one data source (its provider kind, location and credentials), turns that into an
 * OleDb or ODBC connection string, and then opens a connection and reads schema and rows through
 * it. InitConnectionString must run after the descriptive fields are set, because Open,
 * TestConnection and the query helpers all work from cnstring. Most schema and query helpers also
 * need cn to be open already. Command text is built per provider, with bracketed names for most
 * providers and bare names for MySQL and Foxpro. Most failures are reported through ExMgr.Alert
 * and become empty or default results rather than exceptions, and the static methods keep a
 * version number in a Constants table and run upgrade commands over an ADO connection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Security.Permissions;
using System.Runtime.Serialization;
using Microsoft.Win32;
using ADODB;

namespace Common
{
	[Serializable()]
	public class Database2 : ISerializable
	{
		/// <summary>
		/// MySQL limits preview rows with LIMIT where the other providers use TOP; both limits are
		/// 25 rows.
		/// </summary>
		private const string SelectTempl = "SELECT * FROM [{0}]";
		private const string SelectMySQLTempl = "SELECT * FROM {0}";
		private const string SelectTopTempl = "SELECT TOP 25 * FROM [{0}]";
		private const string SelectTopMySQLTempl = "SELECT * FROM {0} LIMIT 25";

		public DataProviderEnum DataProvider = DataProviderEnum.Access;
		/// <summary>
		/// GetTables builds and returns its own collection and does not fill this field; cn starts
		/// null, so Status reads Closed until Open runs.
		/// </summary>
		[NonSerialized]
		public Common.Query.Tables Tables ;
		[NonSerialized]
		public OleDbConnection cn;

		/// <summary>
		/// Three states are read from the connection object: null is Closed, a connection object in
		/// the closed state is Failed (for example when Open created it but cn.Open threw), and
		/// anything else is Open.
		/// </summary>
		public DatabaseStatusEnum Status
		{
			get
			{
				try
				{
					if (cn == null)
					{
						return DatabaseStatusEnum.Closed;
					}
					if (cn.State == (int)ADODB.ObjectStateEnum.adStateClosed)
					{
						return DatabaseStatusEnum.Failed;
					}
					return DatabaseStatusEnum.Open;
				}
				catch (Exception e)
				{
					ExMgr.Alert(e);
					return DatabaseStatusEnum.Failed;
				}
			}
		}

		public string StatusName
		{
			get
			{
				switch (Status)
				{
					case DatabaseStatusEnum.Open:
						return "OK";
					case DatabaseStatusEnum.Failed:
						return "Failed";
					case DatabaseStatusEnum.Closed:
						return "Closed";
					default:
						return "?";
				}

			}
		}
		public string Name = "";
		public string cnstring = "";
		public string DataSource = "";
		public string UserID = "";
		public string Password = "";
		public string DatabaseName = "";
		public static string[] DataProviderNames = new string[] { "Access", "MSSQL", "Oracle", "MySQL", "Excel", "DBase", "Text", "Other", "Foxpro" };

		public Database2()
		{
		}

		/// <summary>
		/// The connection string is taken as given here rather than built by InitConnectionString.
		/// </summary>
		public Database2(string name, string cnstring, DataProviderEnum DataProvider, DBConnectionsManager2 DatabaseManager)
		{
			this.Name = name;
			this.cnstring = cnstring;
			this.DataProvider = DataProvider;
		}

		/// <summary>
		/// Only the description is copied; cn and Tables are not, so the copy reports Closed. Name
		/// and cnstring fall back to "" when null, but the other four strings go straight to
		/// string.Copy, which throws on null.
		/// </summary>
		public Database2 Clone()
		{
			Database2 o = new Database2();
			o.Name = Name != null ? string.Copy(Name) : "";
			o.cnstring = cnstring != null ? string.Copy(cnstring) : "";
			o.DataProvider = DataProvider;
			o.DataSource = string.Copy(DataSource);
			o.UserID = string.Copy(UserID);
			o.Password = string.Copy(Password);
			o.DatabaseName = string.Copy(DatabaseName);
			return o;
		}
		public override string ToString()
		{
			return Name;
		}

		/// <summary>
		/// Chooses the provider string from DataProvider and, for file-based sources, the file
		/// extension. Example: Access with DataSource "C:\data\sales.accdb" gives the ACE 12.0
		/// provider. Access with any extension other than exactly ".mdb" or ".accdb" (the
		/// comparison is case-sensitive), and providers not listed here, leave cnstring unchanged.
		/// </summary>
		public void InitConnectionString()
		{
			string ext = Path.GetExtension(DataSource);
			if (DataProvider == DataProviderEnum.Access)
			{
				if(ext == ".mdb")
					cnstring = @"Provider=Microsoft.Jet.OLEDB.4.0; User ID=Admin; Data Source=" + DataSource;
				else if (ext == ".accdb")
					cnstring = @"Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + DataSource;
			}
			else if (DataProvider == DataProviderEnum.Excel)
			{
				// Only ".xls" gets Jet with Excel 8.0, and any other extension such as ".xlsx"
				// gets ACE 12.0. HDR=YES takes the first row as column names, and IMEX=1 reads
				// mixed-type columns as text.
				if (ext.Equals(".xls"))
					cnstring = @"Provider=Microsoft.Jet.OLEDB.4.0;Extended Properties=""Excel 8.0;HDR=YES;IMEX=1"";Data Source=" + DataSource;
				else
					cnstring = @"Provider=Microsoft.ACE.OLEDB.12.0;Extended Properties=""Excel 12.0;HDR=YES;IMEX=1"";Data Source=" + DataSource;
			}
			else if (DataProvider == DataProviderEnum.DBase)
			{
				// DBase and Text sources are opened on the folder that holds the file, since each
				// file there is read as a table.
				cnstring = "Driver={Microsoft dBase Driver (*.dbf)}; DBQ=" + Path.GetDirectoryName(DataSource) +
					"; DefaultDir=" + Path.GetDirectoryName(DataSource);
			}
			else if (DataProvider == DataProviderEnum.Text)
			{
				cnstring = @"Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + Path.GetDirectoryName(DataSource) + ";Extended Properties='text;HDR=Yes;FMT=Delimited'";
			}
			else if (DataProvider == DataProviderEnum.MSSQL)
			{
				// An empty UserID selects Windows authentication; otherwise a SQL login with
				// UserID and Password is used.
				if (UserID.Length == 0)
					cnstring = string.Format("Provider=SQLOLEDB.1; Data Source={0}; Integrated Security=SSPI", DataSource); 	// Windows authentication
				else
					cnstring = string.Format("Provider=SQLOLEDB.1; Data Source={0}; User ID={1}; Password={2};", DataSource, UserID, Password);
			}
			else if (DataProvider == DataProviderEnum.Oracle)
			{
				cnstring = string.Format("Provider=MSDAORA; User ID={0}; Password={1}; Data Source={2}", UserID, Password, DataSource);
			}
			else if (DataProvider == DataProviderEnum.MySQL)
			{
				// MySQL goes through ODBC, so the driver name must match one installed on the
				// machine.
				string driver = GetMySqlDriver();
				cnstring =
					@"DRIVER={" + driver + @"}; " +
					string.Format(@"SERVER={0}; UID={1}; PWD={2}", DataSource, UserID, Password);
			}
			else if (DataProvider == DataProviderEnum.Foxpro)
			{
				cnstring = string.Format("Provider=VFPOLEDB.1; Data Source={0}", DataSource);
			}
		}		
		
		/// <summary>
		/// If several installed drivers contain "MySQL ODBC", the last one in registry order wins.
		/// If none does, a fixed driver name is used, which may not be installed.
		/// </summary>
		private string GetMySqlDriver()
		{
			string driver = string.Empty;
			List<string> driverList = GetSystemDriverList();
			foreach (string d in driverList)
			{
				if (d.IndexOf("MySQL ODBC") >= 0)
				{
					driver = d;
				}
			}
			if (driver.Length == 0)
			{
				driver = "MySQL ODBC 5.1 Driver";
			}
			return driver;
		}
		/// <summary>
		/// Reads the value names under HKLM\Software\ODBC\ODBCINST.INI\ODBC Drivers, each of which
		/// names an installed ODBC driver. If any key on that path is missing, the list comes back
		/// empty.
		/// </summary>
		public List<string> GetSystemDriverList()
		{
			List<string> driverList = new List<string>();
			RegistryKey softwareKey = Registry.LocalMachine.OpenSubKey("Software");
			if (softwareKey != null)
			{
				softwareKey = softwareKey.OpenSubKey("ODBC");
				if (softwareKey != null)
				{
					softwareKey = softwareKey.OpenSubKey("ODBCINST.INI");
					if (softwareKey != null)
					{
						softwareKey = softwareKey.OpenSubKey("ODBC Drivers");
						if (softwareKey != null)
						{
							foreach (string driverName in softwareKey.GetValueNames())
							{
								driverList.Add(driverName);
							}
						}

						try { softwareKey.Close(); }
						catch 
						{
						}
					}
				}
			}

			return driverList;
		}

		/// <summary>
		/// A new connection is created only when Status is not Open, so a Failed connection is
		/// replaced. Errors are alerted, not thrown, so callers must check Status afterwards, as
		/// DBConnectionsManager2.Open does.
		/// </summary>
		public void Open()
		{
			try
			{
				if (Status != DatabaseStatusEnum.Open)
				{
					cn = new OleDbConnection(cnstring);
					cn.Open();
				}
			}
			catch (Exception e)
			{
				ExMgr.Alert(e);
			}
		}

		/// <summary>
		/// Clearing cn makes Status report Closed rather than Failed.
		/// </summary>
		public void Close()
		{
			try
			{
				if (cn != null)
				{
					Tools.Close(cn);
					cn = null;
				}
			}
			catch (Exception e)
			{
				ExMgr.Alert(e);
			}
		}

		/// <summary>
		/// Probes cnstring with a separate connection, so cn is untouched. On failure it warns the
		/// user with the provider's message and returns false. The finally block closes the probe
		/// connection on both paths.
		/// </summary>
		public bool TestConnection()
		{
			OleDbConnection connection1 = new OleDbConnection(cnstring);
			try
			{
				try
				{
					connection1.Open();
				}
				catch (Exception ex)
				{
					Dialogs.Warning("Can't open data source.\r\n" + ex.Message);
					return false;
				}
			}
			finally
			{
				if(connection1 != null)
					Tools.Close(connection1);
			}
			return true;
		}

		/// <summary>
		/// MSSQL builds its own SqlClient connection from DataSource and the credentials,
		/// independent of cn. The local cnstring shadows the field, so the saved OleDb string is
		/// unchanged. Other providers need cn already open. Rows whose database_name is null or
		/// empty are skipped. On an error the names gathered so far are returned after the alert.
		/// </summary>
		public List<string> GetDatabaseNames()
		{
			List<string> list = new List<string>();
			DataTable dt = new DataTable();
			try
			{
				if (DataProvider == DataProviderEnum.MSSQL)	// For some reason does not work with OleDb, need to use SqlClient
				{
					string cnstring = "";
					if (UserID.Length == 0)
						cnstring = string.Format("Data Source={0}; Integrated Security=True", DataSource);
					else
						cnstring = string.Format("Data Source={0}; Integrated Security=False; User ID={1}; Password={2};", DataSource, UserID, Password);
					System.Data.SqlClient.SqlConnection cn2 = new System.Data.SqlClient.SqlConnection(cnstring);
					cn2.Open();
					dt = cn2.GetSchema("Databases");
					cn2.Close();
				}
				else
				{
					dt = cn.GetSchema("Databases");
				}
				string database_name;
				foreach (DataRow row in dt.Rows)
				{
					database_name = row["database_name"] != DBNull.Value ? Convert.ToString(row["database_name"]) : "";
					if (database_name.Length > 0)
					{
						list.Add(database_name);
					}
				}
			}
			catch (Exception e)
			{
				ExMgr.Alert(e);
			}
			return list;
		}

		public string[] GetTableNames()
		{
			ArrayList list = new ArrayList();
			DataTable dt = new DataTable();
			// The fourth restriction filters TABLE_TYPE to "TABLE", leaving out views and system
			// tables. This needs cn open, and there is no catch here, so errors reach the caller.
			dt = cn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new object[] { null, null, null, "TABLE" });	// See MSDN
			for (int i = 0; i < dt.Rows.Count; i++)
			{
				list.Add(dt.Rows[i]["TABLE_NAME"].ToString());
			}
			return (string[])list.ToArray(typeof(string));
		}

		/// <summary>
		/// Reads field names from a full-table ADO recordset. Returns null if reading the fields
		/// throws. The recordset is closed only if it actually opened.
		/// </summary>
		public string[] GetColumnNames(string tablename)
		{
			string[] columnNames = null;
			ADODB.Recordset rs = null;
			try
			{
				rs = GetRecordset(tablename);
				columnNames = new string[rs.Fields.Count];
				for (int i = 0; i < rs.Fields.Count; i++)
				{
					columnNames[i] = rs.Fields[i].Name;
				}
			}
			catch (Exception e)
			{
				ExMgr.Alert(e);
			}
			finally
			{
				if (rs != null)
				{
					if (rs.State == (int)ADODB.ObjectStateEnum.adStateOpen)
						Tools.Close(rs);
				}
			}
			return columnNames;
		}

		public string[] GetColumnNames2(string tablename)
		{
			ArrayList list = new ArrayList();

			return (string[])list.ToArray(typeof(string));
		}

		/// <summary>
		/// One Table per name from GetTableNames. A table whose preview query fails still appears,
		/// with no fields, because GetTable catches the error.
		/// </summary>
		public Common.Query.Tables GetTables()
		{
			Common.Query.Tables tables = new Common.Query.Tables();
			string[] tablenames = GetTableNames();
			for (int i = 0; i < tablenames.Length; i++)
			{
				Common.Query.Table table = GetTable(tablenames[i]);
				tables.Add(table);
			}
			return tables;
		}

		/// <summary>
		/// Column names come from the result schema of the 25-row preview query, not from schema
		/// tables. If the command is null or fails, the error is alerted and the table is returned
		/// with no fields.
		/// </summary>
		public Common.Query.Table GetTable(string tableName)
		{
			Common.Query.Table table = new Common.Query.Table(tableName);
			DataTable dt = new DataTable();

			System.Data.OleDb.OleDbCommand cmd = null;
			try
			{
				cmd = GetTop100Recordset(tableName);		
				using(OleDbDataReader rd = cmd.ExecuteReader())
				{
					dt.Load(rd);
				}
				for (int i = 0; i < dt.Columns.Count; i++)
				{
					Common.Query.Field field = new Common.Query.Field(dt.Columns[i].ColumnName);
					table.Fields.Add(field);
				}
			}
			catch (Exception e)
			{
				ExMgr.Alert(e);
			}
			return table;
		}

		/// <summary>
		/// Example for table "Orders": MySQL gives "SELECT * FROM Orders LIMIT 25", Foxpro gives
		/// "SELECT * FROM [Orders]" with no row limit, and all other providers give "SELECT TOP 25
		/// * FROM [Orders]". The name is inserted verbatim.
		/// </summary>
		public string GetSelectTop100Cmd(string tablename)
		{
			string sqlselect;
			if (DataProvider == DataProviderEnum.MySQL)
			{
				sqlselect = string.Format(SelectTopMySQLTempl, tablename);
			}
			else if (DataProvider == DataProviderEnum.Foxpro)
			{
				sqlselect = string.Format(SelectTempl, tablename);
			}
			else
			{
				sqlselect = string.Format(SelectTopTempl, tablename);
			}
			return sqlselect;
		}

		public string GetSelectCmd(string tablename)
		{
			string sqlselect;
			if (DataProvider == DataProviderEnum.MySQL || DataProvider == DataProviderEnum.Foxpro)
			{
				sqlselect = string.Format(SelectMySQLTempl, tablename);
			}
			else
			{
				sqlselect = string.Format(SelectTempl, tablename);
			}
			return sqlselect;
		}

		public ADODB.CursorLocationEnum GetCursorLocation()
		{
			ADODB.CursorLocationEnum cursorLocation;
			// MySQL, MSSQL and Foxpro use a client-side cursor; every other provider uses a
			// server-side one.
			if (DataProvider == DataProviderEnum.MySQL || DataProvider == DataProviderEnum.MSSQL || DataProvider == DataProviderEnum.Foxpro)
				cursorLocation = CursorLocationEnum.adUseClient;
			else
				cursorLocation = CursorLocationEnum.adUseServer;
			return cursorLocation;
		}

		/// <summary>
		/// Opens a dynamic, optimistically locked recordset over the whole table on cn. On failure
		/// the alert is shown and an unopened recordset is still returned, so callers should check
		/// State, as GetColumnNames does.
		/// </summary>
		public ADODB.RecordsetClass GetRecordset(string tablename)	
		{
			ADODB.RecordsetClass rs = new RecordsetClass();
			try
			{
				string cmd = GetSelectCmd(tablename);
				rs.CursorLocation = GetCursorLocation();
				rs.Open(cmd, cn, ADODB.CursorTypeEnum.adOpenDynamic, ADODB.LockTypeEnum.adLockOptimistic, -1);
			}
			catch (Exception e)
			{
				ExMgr.Alert(e);
			}
			return rs;
		}

		/// <summary>
		/// Returns OleDbCommand to retrieve only the first 25 records to show in preview
		/// </summary>
		/// <param name="tablename"></param>
		/// <returns></returns>
		public OleDbCommand GetTop100Recordset(string tablename)
		{
			// The command is only created and bound to cn, not run. The caller executes and
			// disposes it, and cn must be open by then. The result is null only if construction
			// throws.
			OleDbCommand cmd = null;
			try
			{
				string sqltop = GetSelectTop100Cmd(tablename);
				cmd = new OleDbCommand(sqltop, cn);
			}
			catch (Exception e)
			{
				ExMgr.Alert(e);
			}
			return cmd;
		}

		/// <summary>
		/// Any failure yields 0 with no alert, so 0 can mean either an empty table or an error.
		/// Name quoting follows GetSelectCmd.
		/// </summary>
		public int GetRecordsCount(string tablename)
		{
			string sqlparam;

			if (DataProvider == DataProviderEnum.MySQL || DataProvider == DataProviderEnum.Foxpro)
				sqlparam = string.Format("SELECT count(*) FROM {0}", tablename);
			else
				sqlparam = string.Format("SELECT count(*) FROM [{0}]", tablename);

			int count = 0;
			try
			{
				using (OleDbCommand cmd1 = new System.Data.OleDb.OleDbCommand(sqlparam, cn))
				{
					using (System.Data.OleDb.OleDbDataReader dr1 = cmd1.ExecuteReader())
					{
						// A COUNT query returns a single row, so the result of Read is not
						// checked.
						dr1.Read();
						count = Convert.ToInt32(dr1[0]);
					}
				}
			}
			catch { }
			return count;
		}

		/// <summary>
		/// Quotes a table name for command text. Example: "Order Details" becomes "[Order Details]"
		/// for Access and stays as it is for Oracle, MySQL, Foxpro and any unlisted provider.
		/// </summary>
		public string GetCmdTableName(string name)
		{
			switch (DataProvider)
			{
				case DataProviderEnum.Access:
				case DataProviderEnum.MSSQL:
				case DataProviderEnum.Excel:
				case DataProviderEnum.DBase:
				case DataProviderEnum.Text:
					return "[" + name + "]";
				case DataProviderEnum.Oracle:
				case DataProviderEnum.MySQL:
				case DataProviderEnum.Foxpro:
				default:
					return name;
			}
		}

		/// <summary>
		/// Same quoting rule as GetCmdTableName, applied to field names.
		/// </summary>
		public string GetCmdFieldName(string name)
		{
			switch (DataProvider)
			{
				case DataProviderEnum.Access:
				case DataProviderEnum.MSSQL:
				case DataProviderEnum.Excel:
				case DataProviderEnum.DBase:
				case DataProviderEnum.Text:
					return "[" + name + "]";
				case DataProviderEnum.Oracle:
				case DataProviderEnum.MySQL:
				case DataProviderEnum.Foxpro:
				default:
					return name;
			}
		}

		/// <summary>
		/// This is the deserialization constructor that ISerializable needs; SerialHelper fills the
		/// fields from info, matching GetObjectData below.
		/// </summary>
		[SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
		private Database2(SerializationInfo info, StreamingContext context)
		{
			SerialHelper.SetObjectData(this, info, context);
		}

		[SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			SerialHelper.GetObjectData(this, info, context);
		}

		/// <summary>
		/// Runs the commands in array order. A failing command is alerted and later commands still
		/// run.
		/// </summary>
		static public void Upgrade(string[] upgradeDbCommands, ADODB.ConnectionClass cn)
		{
			foreach (string cmd in upgradeDbCommands)
			{
				try
				{
					object eff;
					cn.Execute(cmd, out eff, (int)ADODB.ExecuteOptionEnum.adOptionUnspecified);
				}
				catch (Exception e)
				{
					ExMgr.Alert(e);
				}
			}
		}
		/// <summary>
		/// Returns the Version stored in the Constants table. If reading fails, for example because
		/// the table, the column or a row is missing, the result is 1 and it tries to create the
		/// table with Version 1. If that fails because the table already exists, it adds the column
		/// and sets it to 1. So a result of 1 means either a stored 1 or a fresh initialization.
		/// </summary>
		static public int GetDBVersion(ADODB.ConnectionClass cn)
		{
			int version;
			object eff;
			ADODB.Recordset rs = null;
			try
			{
				rs = cn.Execute("SELECT Version FROM [Constants]", out eff, (int)ADODB.ExecuteOptionEnum.adOptionUnspecified);
				version = Convert.ToInt32(rs.Fields["Version"].Value);
				Tools.Close(rs);
			}
			catch (Exception e1)
			{
				version = 1;
				ExMgr.Alert(e1);
				try
				{
					cn.Execute("CREATE TABLE [Constants] (Version Number)", out eff, (int)ADODB.ExecuteOptionEnum.adOptionUnspecified);
					cn.Execute("INSERT INTO  [Constants] (Version) VALUES (1) ", out eff, (int)ADODB.ExecuteOptionEnum.adOptionUnspecified);
				}
				catch	// table exists
				{
					try
					{
						cn.Execute("ALTER TABLE [Constants] ADD COLUMN Version Number", out eff, (int)ADODB.ExecuteOptionEnum.adOptionUnspecified);
						cn.Execute("UPDATE [Constants] Set Version = 1", out eff, (int)ADODB.ExecuteOptionEnum.adOptionUnspecified);
					}
					catch (Exception e)
					{
						ExMgr.Alert(e);
					}
				}
			}
			return version;
		}

	}
}
