/*
 * Holds the settings for one data source, builds an ADO connection string from them, and keeps one
 * ADODB connection in cn that the schema readers, sample queries and counts all go through, so
 * Open must succeed before those calls. SQL text is shaped per provider: names are bracket-quoted
 * for most providers and left bare for MySQL and Foxpro, and the sample query selects 25 rows.
 * Databases is a name-sorted collection that writes itself to the file in fileName after each
 * change through its own members. DBConnectionsManager lets Database objects with the same
 * connection string share one open connection. Most failures go to ExMgr and the method returns
 * what it has so far, an empty or closed result, or 0.
 */
using System;
using ADODB;
using Microsoft.Win32;
using Common.Query;
using System.IO;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;
using System.Security.Permissions;
using System.Runtime.Serialization;


namespace Common
{
    /// <summary>
    /// Data provider
    /// </summary>
    [Serializable]
    public class Database : ISerializable
    {
        public static string[] DataProviderNames = { "Access", "MSSQL", "Oracle", "MySQL", "Excel", "DBase", "Text", "Other", "Foxpro" };
        /// <summary>
        /// Chooses the connection string format, name quoting, cursor location and which schema
        /// rows count as tables.
        /// </summary>
        public DataProviderEnum DataProvider;
        public string Name = "";
        /// <summary>
        /// Either passed to the constructor or rebuilt by InitConnectionString;
        /// DBConnectionsManager uses it as its key, so equal strings share a connection.
        /// </summary>
        public string cnstring = "";
        /// <summary>
        /// A file path for file-based providers (only its directory is used for DBase and Text),
        /// otherwise the server or source name.
        /// </summary>
        public string DataSource = "";
        public string UserID = "";
        public string Password = "";
        public string DatabaseName = "";

        public Database()
        {
        }

        /// <summary>
        /// Sets only name, connection string and provider; DataSource and the credentials stay
        /// empty, so cnstring is used as given rather than built.
        /// </summary>
        public Database(string name, string cnstring, DataProviderEnum DataProvider, DBConnectionsManager DatabaseManager)
        {
            this.Name = name;
            this.cnstring = cnstring;
            this.DataProvider = DataProvider;
        }

        /// <summary>
        /// Copies the settings but not cn or Tables, so the copy reports Closed and must be opened
        /// on its own; null Name or cnstring become empty strings.
        /// </summary>
        public Database Clone()
        {
            Database db = new Database();
            db.Name = Name != null ? string.Copy(Name) : "";
            db.cnstring = cnstring != null ? string.Copy(cnstring) : "";
            db.DataProvider = DataProvider;
            db.DataSource = string.Copy(DataSource);
            db.UserID = string.Copy(UserID);
            db.Password = string.Copy(Password);
            db.DatabaseName = string.Copy(DatabaseName);
            return db;
        }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Rebuilds cnstring from DataProvider, DataSource and the credentials. Example: Access
        /// with DataSource "C:\d\a.mdb" yields "Provider=Microsoft.Jet.OLEDB.4.0; User ID=Admin;
        /// Data Source=C:\d\a.mdb". Access with any other extension, and the Other provider, match
        /// no branch, so cnstring keeps its old value.
        /// </summary>
        public void InitConnectionString()
        {
            if (DataProvider == DataProviderEnum.Access)
            {
                // The extension includes the dot and the comparisons below are case-sensitive, so
                // ".MDB" matches neither branch.
                string ext = Path.GetExtension(DataSource);
                if (ext == ".mdb")
                {
                    cnstring = "Provider=Microsoft.Jet.OLEDB.4.0; User ID=Admin; Data Source=" + DataSource;
                    return;
                }
                else if (ext == ".accdb")
                {
                    cnstring = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + DataSource;
                    return;
                }
            }
            if (DataProvider == DataProviderEnum.Excel)
            {
                cnstring = "Driver={Microsoft Excel Driver (*.xls)}; ReadOnly=0; DBQ=" + DataSource;
            }
            else if (DataProvider == DataProviderEnum.DBase)
            {
                // dBase and Text drivers treat a directory as the database and its files as
                // tables. Example: "C:\d\t.dbf" gives DBQ=C:\d and DefaultDir=C:\d.
                cnstring = "Driver={Microsoft dBase Driver (*.dbf)}; DBQ=" + Path.GetDirectoryName(DataSource) + "; DefaultDir=" + Path.GetDirectoryName(DataSource);
            }
            else if (DataProvider == DataProviderEnum.Text)
            {
                cnstring = "Driver={Microsoft Text Driver (*.txt; *.csv)}; FIL=text; DBQ=" + Path.GetDirectoryName(DataSource);
            }
            else if (DataProvider == DataProviderEnum.MSSQL)
            {
                cnstring = string.Format("Provider=SQLOLEDB.1; User ID={0}; Password={1}; Data Source={2}", UserID, Password, DataSource);
            }
            else if (DataProvider == DataProviderEnum.Oracle)
            {
                cnstring = string.Format("Provider=MSDAORA; User ID={0}; Password={1}; Data Source={2}", UserID, Password, DataSource);
            }
            else if (DataProvider == DataProviderEnum.MySQL)
            {
                // The driver name comes from the installed ODBC driver list, so the string matches
                // whatever MySQL ODBC driver is present.
                cnstring = "DRIVER={" + GetMySqlDriver() + "}; " + string.Format("SERVER={0}; UID={1}; PWD={2}", DataSource, UserID, Password);
            }
            else if (DataProvider == DataProviderEnum.Foxpro)
            {
                cnstring = string.Format("Provider=VFPOLEDB.1; Data Source={0}", DataSource);
            }
        }

        /// <summary>
        /// Scans installed driver names and keeps the last one containing "MySQL ODBC"; when none
        /// matches, a fixed driver name is returned instead.
        /// </summary>
        string GetMySqlDriver()
        {
            string driver = string.Empty;
            List<string> list = GetSystemDriverList();
            foreach (string s in list)
            {
                if (s.IndexOf("MySQL ODBC") >= 0)
                {
                    driver = s;
                }
            }
            if (driver.Length == 0)
            {
                driver = "MySQL ODBC 5.1 Driver";
            }
            return driver;
        }

        /// <summary>
        /// Reads the value names under HKLM\Software\ODBC\ODBCINST.INI\ODBC Drivers, one per
        /// installed driver. If any key on the path is missing, the result is an empty list.
        /// </summary>
        public List<string> GetSystemDriverList()
        {
            List<string> list = new List<string>();
            RegistryKey rk = Registry.LocalMachine.OpenSubKey("Software");
            if (rk != null)
            {
                rk = rk.OpenSubKey("ODBC");
                if (rk != null)
                {
                    rk = rk.OpenSubKey("ODBCINST.INI");
                    if (rk != null)
                    {
                        rk = rk.OpenSubKey("ODBC Drivers");
                        if (rk != null)
                        {
                            string[] KeyNames = rk.GetValueNames();
                            foreach (string s in KeyNames)
                            {
                                list.Add(s);
                            }
                        }
                        // Errors from closing the key are ignored so the list gathered so far is
                        // still returned.
                        try
                        {
                            rk.Close();
                        }
                        catch { }
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Creates a new connection only when Status is not Open, so a repeat call is harmless. cn
        /// is assigned before Open runs, so if opening throws, cn holds a closed connection and
        /// Status reads Failed rather than Closed.
        /// </summary>
        public void Open()
        {
            try
            {
                if (Status != DatabaseStatusEnum.Open)
                {
                    cn = new ConnectionClass();
                    // -1 leaves the ADO connect options unspecified; user and password come from
                    // the connection string.
                    cn.Open(cnstring, "", "", -1);
                }
            }
            catch (System.Exception e)
            {
                ExMgr.Alert(e);
            }
        }

        /// <summary>
        /// Not serialized, so a deserialized Database starts with cn null and Status Closed.
        /// </summary>
        [NonSerialized]
        public ConnectionClass cn;

        /// <summary>
        /// Closes the connection only if it is open, then drops it so Status reads Closed. When cn
        /// came from DBConnectionsManager, it is the same object other Database instances hold.
        /// </summary>
        public void Close()
        {
            try
            {
                if (cn != null)
                {
                    if (cn.State == (int)ObjectStateEnum.adStateOpen)
                    {
                        Tools.Close(cn);
                    }
                    cn = null;
                }
            }
            catch (System.Exception e)
            {
                ExMgr.Alert(e);
            }
        }

        /// <summary>
        /// Opens a separate local connection, so cn and Status are untouched. On failure it shows
        /// the provider message and returns false, and the finally block closes the probe
        /// connection in both outcomes.
        /// </summary>
        public bool TestConnection()
        {
            ConnectionClass cn = new ConnectionClass();
            try
            {
                try
                {
                    cn.Open(this.cnstring, null, null, (int)CommandTypeEnum.adCmdUnspecified);
                }
                catch (System.Exception e)
                {
                    Dialogs.Warning("Can't open data source.\r\n" + e.Message);
                    return false;
                }
            }
            finally
            {
                if (cn != null && cn.State == (int)ObjectStateEnum.adStateOpen)
                {
                    Tools.Close(cn);
                }
            }
            return true;
        }

        /// <summary>
        /// Needs an open cn. Catalog names are lowercased; if reading fails partway, the names
        /// gathered so far are returned.
        /// </summary>
        public string[] GetDatabaseNames()
        {
            ArrayList list = new ArrayList();
            Recordset rs = null;
            try
            {
                rs = cn.OpenSchema(SchemaEnum.adSchemaCatalogs, System.Reflection.Missing.Value, System.Reflection.Missing.Value);
                while (!rs.EOF)
                {
                    System.Console.WriteLine("{0} {1}  ", rs.Fields[0].Value, rs.Fields[1].Value);
                    list.Add(rs.Fields["CATALOG_NAME"].Value.ToString().ToLower());
                    rs.MoveNext();
                }
            }
            catch (System.Exception e)
            {
                ExMgr.Alert(e);
            }
            finally
            {
                if (rs != null && rs.State == (int)ObjectStateEnum.adStateOpen)
                {
                    Tools.Close(rs);
                }
            }
            return (string[])list.ToArray(typeof(string));
        }

        /// <summary>
        /// Lists lowercased table names from the schema rowset. Excel keeps rows of type TABLE or
        /// SYSTEM TABLE; every other provider keeps TABLE and VIEW, so system tables are left out
        /// there. A failure returns the names collected up to that row.
        /// </summary>
        public string[] GetTableNames()
        {
            ArrayList list = new ArrayList();
            Recordset rs = null;
            try
            {
                rs = cn.OpenSchema(SchemaEnum.adSchemaTables, System.Reflection.Missing.Value, System.Reflection.Missing.Value);
                while (!rs.EOF)
                {
                    string TableType = rs.Fields["TABLE_TYPE"].Value.ToString();
                    string name = rs.Fields["TABLE_NAME"].Value.ToString().ToLower();
                    switch (DataProvider)
                    {
                        case DataProviderEnum.Excel:
                            if (TableType == "SYSTEM TABLE" || TableType == "TABLE")
                            {
                                list.Add(name);
                            }
                            break;
                        case DataProviderEnum.Access:
                        case DataProviderEnum.MSSQL:
                        case DataProviderEnum.Oracle:
                        case DataProviderEnum.MySQL:
                        case DataProviderEnum.Text:
                        case DataProviderEnum.DBase:
                        default:
                            if (TableType == "TABLE" || TableType == "VIEW")
                            {
                                list.Add(name);
                            }
                            break;
                    }
                    rs.MoveNext();
                }
            }
            catch (System.Exception e)
            {
                ExMgr.Error(e);
            }
            finally
            {
                if (rs != null && rs.State == (int)ObjectStateEnum.adStateOpen)
                {
                    Tools.Close(rs);
                }
            }
            return (string[])list.ToArray(typeof(string));
        }

        /// <summary>
        /// Takes column names from the fields of the sample query, so they keep their result order
        /// and original case. array stays null if an exception occurs before it is created.
        /// </summary>
        public string[] GetColumnNames(string tablename)
        {
            string[] array = null;
            Recordset rs = null;
            try
            {
                rs = GetTop100Recordset(tablename);
                array = new string[rs.Fields.Count];
                for (int i = 0; i < rs.Fields.Count; i++)
                {
                    array[i] = rs.Fields[i].Name;
                }
            }
            catch (System.Exception e)
            {
                ExMgr.Alert(e);
            }
            finally
            {
                if (rs != null && rs.State == (int)ObjectStateEnum.adStateOpen)
                {
                    Tools.Close(rs);
                }
            }
            return array;
        }

        /// <summary>
        /// Reads the columns schema and keeps rows whose lowercased TABLE_NAME equals tablename
        /// exactly, so the caller must pass a lowercase name such as one from GetTableNames;
        /// "Orders" would match nothing. Returned names are lowercased.
        /// </summary>
        public string[] GetColumnNames2(string tablename)
        {
            ArrayList list = new ArrayList();
            Recordset rs = null;
            try
            {
                rs = cn.OpenSchema(SchemaEnum.adSchemaColumns, System.Reflection.Missing.Value, System.Reflection.Missing.Value);
                while (!rs.EOF)
                {
                    if (rs.Fields["TABLE_NAME"].Value.ToString().ToLower() == tablename)
                    {
                        list.Add(rs.Fields["COLUMN_NAME"].Value.ToString().ToLower());
                    }
                    rs.MoveNext();
                }
            }
            catch (System.Exception e)
            {
                ExMgr.Alert(e);
            }
            finally
            {
                if (rs != null && rs.State == (int)ObjectStateEnum.adStateOpen)
                {
                    Tools.Close(rs);
                }
            }
            return (string[])list.ToArray(typeof(string));
        }

        /// <summary>
        /// Runs one schema query, then one sample query per table, so the cost grows with the
        /// number of tables; table names are the lowercased ones from GetTableNames.
        /// </summary>
        public Common.Query.Tables GetTables()
        {
            Common.Query.Tables tables = new Tables();
            string[] tableNames = GetTableNames();
            for (int i = 0; i < tableNames.Length; i++)
            {
                Common.Query.Table table = GetTable(tableNames[i]);
                tables.Add(table);
            }
            return tables;
        }

        /// <summary>
        /// Builds the field list from the sample query's columns; if that query fails, the table
        /// comes back with no fields.
        /// </summary>
        public Table GetTable(string tableName)
        {
            Table table = new Table(tableName);
            Recordset rs = null;
            try
            {
                rs = GetTop100Recordset(tableName);
                for (int i = 0; i < rs.Fields.Count; i++)
                {
                    Query.Field field = new Query.Field(rs.Fields[i].Name);
                    table.Fields.Add(field);
                }
            }
            catch (System.Exception e)
            {
                ExMgr.Alert(e);
            }
            finally
            {
                if (rs != null && rs.State == (int)ObjectStateEnum.adStateOpen)
                {
                    Tools.Close(rs);
                }
            }
            return table;
        }

        /// <summary>
        /// Doubles each closing bracket so the name cannot end the [ ] quoting early. Example:
        /// "a]b" becomes "a]]b", quoted as "[a]]b]".
        /// </summary>
        static string EscapeBracketName(string name)
        {
            return name == null ? null : name.Replace("]", "]]");
        }

        const string SelectTempl = "SELECT * FROM [{0}]";
        const string SelectMySQLTempl = "SELECT * FROM {0}";
        /// <summary>
        /// Despite the method names below, the sample size is 25 rows.
        /// </summary>
        const string SelectTopTempl = "SELECT TOP 25 * FROM [{0}]";
        const string SelectTopMySQLTempl = "SELECT * FROM {0} LIMIT 25";
        /// <summary>
        /// Traces for "orders": MySQL gives "SELECT * FROM orders LIMIT 25", Foxpro "SELECT * FROM
        /// [orders]" with no row limit, and every other provider "SELECT TOP 25 * FROM [orders]".
        /// </summary>
        public string GetSelectTop100Cmd(string tablename)
        {
            string cmd;
            if (this.DataProvider == DataProviderEnum.MySQL)
            {
                cmd = string.Format(SelectTopMySQLTempl, tablename);
            }
            else if (this.DataProvider == DataProviderEnum.Foxpro)
            {
                cmd = string.Format(SelectTempl, EscapeBracketName(tablename));
            }
            else
            {
                cmd = string.Format(SelectTopTempl, EscapeBracketName(tablename));
            }
            return cmd;
        }

        /// <summary>
        /// Selects every row; MySQL and Foxpro get the bare name, and the rest get the
        /// bracket-escaped name.
        /// </summary>
        public string GetSelectCmd(string tablename)
        {
            string cmd;
            if (this.DataProvider == DataProviderEnum.MySQL || this.DataProvider == DataProviderEnum.Foxpro)
            {
                cmd = string.Format(SelectMySQLTempl, tablename);
            }
            else
            {
                cmd = string.Format(SelectTempl, EscapeBracketName(tablename));
            }
            return cmd;
        }

        /// <summary>
        /// Client-side cursors for MySQL, MSSQL and Foxpro, server-side cursors for the rest.
        /// </summary>
        public CursorLocationEnum GetCursorLocation()
        {
            if (this.DataProvider == DataProviderEnum.MySQL || this.DataProvider == DataProviderEnum.MSSQL || this.DataProvider == DataProviderEnum.Foxpro)
            {
                return CursorLocationEnum.adUseClient;
            }
            else
            {
                return CursorLocationEnum.adUseServer;
            }
        }

        /// <summary>
        /// Opens the whole table with a dynamic, optimistically locked cursor so rows can be
        /// edited. If opening fails, the recordset is still returned but closed, so callers should
        /// check its State; the caller owns it and closes it.
        /// </summary>
        public RecordsetClass GetRecordset(string tablename)
        {
            RecordsetClass rs = new RecordsetClass();
            try
            {
                string cmd = this.GetSelectCmd(tablename);
                rs.CursorLocation = this.GetCursorLocation();
                rs.Open(cmd, this.cn, ADODB.CursorTypeEnum.adOpenDynamic, LockTypeEnum.adLockOptimistic, (int)CommandTypeEnum.adCmdUnspecified);
            }
            catch (System.Exception e)
            {
                ExMgr.Alert(e);
            }
            return rs;
        }

        /// <summary>
        /// Same as GetRecordset but over the 25-row sample query; GetColumnNames and GetTable rely
        /// on it.
        /// </summary>
        public RecordsetClass GetTop100Recordset(string tablename)
        {
            RecordsetClass rs = new RecordsetClass();
            try
            {
                string cmd = this.GetSelectTop100Cmd(tablename);
                rs.CursorLocation = this.GetCursorLocation();
                rs.Open(cmd, this.cn, ADODB.CursorTypeEnum.adOpenDynamic, LockTypeEnum.adLockOptimistic, (int)CommandTypeEnum.adCmdUnspecified);
            }
            catch (System.Exception e)
            {
                ExMgr.Alert(e);
            }
            return rs;
        }

        /// <summary>
        /// Unlike most methods here, errors are not caught and reach the caller; cn must already be
        /// open. Convert.ToInt32 accepts whatever numeric type the provider returns for count(*).
        /// </summary>
        public int GetRecordsCount(string tablename)
        {
            string query;
            if (DataProvider == DataProviderEnum.MySQL || DataProvider == DataProviderEnum.Foxpro)
            {
                query = string.Format("SELECT count(*) FROM {0}", tablename);
            }
            else
            {
                query = string.Format("SELECT count(*) FROM [{0}]", EscapeBracketName(tablename));
            }
            object objRecordsAffected = null;
            ADODB.Recordset rs = cn.Execute(query, out objRecordsAffected, (int)CommandTypeEnum.adCmdUnspecified);
            int cnt = Convert.ToInt32(rs.Fields[0].Value);
            return cnt;
        }

        /// <summary>
        /// Opens the database and runs a statement that counts; 0 when it can't be read.
        /// </summary>
        public int GetCount(string sql)
        {
            try
            {
                // Open does nothing when the connection is already open, so this can be called on
                // an open or closed database.
                Open();
                object affected;
                Recordset rs = cn.Execute(sql, out affected, -1);
                int count = Convert.ToInt32(rs.Fields[0].Value);
                Tools.Close(rs);
                return count;
            }
            catch (Exception e)
            {
                ExMgr.Alert(e);
                // A failure returns 0, which callers cannot tell apart from a real count of zero.
                return 0;
            }
        }

        /// <summary>
        /// Runs the statements in order on the given connection; a failing statement is reported
        /// and the rest still run, so later statements must tolerate an earlier one failing.
        /// </summary>
        public static void Upgrade(string[] upgradeDbCommands, ConnectionClass cn)
        {
            object objRecordsAffected;
            foreach (string query in upgradeDbCommands)
            {
                try
                {
                    cn.Execute(query, out objRecordsAffected, -1);
                }
                catch (System.Exception e)
                {
                    ExMgr.Alert(e);
                }
            }
        }

        /// <summary>
        /// Reads Version from the first row of the Constants table. If that fails, it returns 1 and
        /// tries to create the table holding version 1; if creating fails, it adds the column to
        /// the existing table and sets every row to 1.
        /// </summary>
        public static int GetDBVersion(ConnectionClass cn)
        {
            int ver;
            object objRecordsAffected;
            Recordset rs = null;
            try
            {
                rs = cn.Execute("SELECT Version FROM [Constants]", out objRecordsAffected, -1);
                ver = Convert.ToInt32(((Recordset)rs).Fields["Version"].Value);
                Tools.Close(rs);
            }
            catch (Exception e)
            {
                ver = 1;
                ExMgr.Alert(e);
                try
                {
                    try
                    {
                        cn.Execute("CREATE TABLE [Constants] (Version Number)", out objRecordsAffected, -1);
                        cn.Execute("INSERT INTO  [Constants] (Version) VALUES (1) ", out objRecordsAffected, -1);
                    }
                    catch
                    {
                        cn.Execute("ALTER TABLE [Constants] ADD COLUMN Version Number", out objRecordsAffected, -1);
                        cn.Execute("UPDATE [Constants] Set Version = 1", out objRecordsAffected, -1);
                    }
                }
                catch (Exception ex)
                {
                    ExMgr.Alert(ex);
                }
            }
            return ver;
        }

        /// <summary>
        /// Example: "order details" becomes "[order details]" for Access, MSSQL, Excel, DBase and
        /// Text; Oracle, MySQL, Foxpro and Other get the name unchanged.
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
                    return "[" + EscapeBracketName(name) + "]";
                case DataProviderEnum.Oracle:
                case DataProviderEnum.MySQL:
                default:
                    return name;
            }
        }

        /// <summary>
        /// Uses the same provider split and escaping as GetCmdTableName.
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
                    return "[" + EscapeBracketName(name) + "]";
                case DataProviderEnum.Oracle:
                case DataProviderEnum.MySQL:
                default:
                    return name;
            }
        }

        /// <summary>
        /// Not serialized and not assigned anywhere in this class.
        /// </summary>
        [NonSerialized]
        public Query.Tables Tables;

        /// <summary>
        /// Null cn reads Closed, and a connection object in the closed state reads Failed, as after
        /// a failed Open. Any nonzero ADO state, including connecting or executing, counts as Open.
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
                    if (cn.State == (int)ObjectStateEnum.adStateClosed)
                    {
                        return DatabaseStatusEnum.Failed;
                    }
                    else
                    {
                        return DatabaseStatusEnum.Open;
                    }
                }
                catch (Exception e)
                {
                    ExMgr.Alert(e);
                    return DatabaseStatusEnum.Failed;
                }
            }
        }

        /// <summary>
        /// Display text for Status; "?" covers any enum value not listed.
        /// </summary>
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

        /// <summary>
        /// Serialization helper
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        [SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter = true)]
        private Database(SerializationInfo info, StreamingContext context)
        {
            // Restoring the fields is handed to SerialHelper, paired with GetObjectData below so
            // both directions use the same helper.
            SerialHelper.SetObjectData(this, info, context);
        }

        /// <summary>
        /// ISerializable implementation
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        [SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter = true)]
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerialHelper.GetObjectData(this, info, context);
        }
    }

    /// <summary>
    /// Databases collection
    /// </summary>
    [Serializable]
    public class Databases : SortedList
    {
        /// <summary>
        /// Databases collection constructor
        /// </summary>
        public Databases() { }
        /// <summary>
        /// Gets or sets database with specified name
        /// </summary>
        public new Database this[string name]
        {
            // Setting by name stores under that key and immediately rewrites the whole collection
            // to fileName.
            set { base[name] = value; Serialize(); }
            get { return (Database)base[name]; }
        }
        /// <summary>
        /// Gets or sets database at specified position
        /// </summary>
        public new Database this[int index]
        {
            // Replaces the value at that sorted position but keeps its key, so a database whose
            // Name differs stays listed under the old key.
            set { base.SetByIndex(index, value); Serialize(); }
            get { return (Database)base.GetByIndex(index); }
        }
        /// <summary>
        /// Adds database
        /// </summary>
        /// <param name="item"></param>
        public void Add(Database item)
        {
            // Keys by item.Name; SortedList rejects a duplicate or null key with an exception, and
            // then nothing is written.
            base.Add(item.Name, item);
            Serialize();
        }
        /// <summary>
        /// Removes database at specified position
        /// </summary>
        /// <param name="i"></param>
        public new void RemoveAt(int i)
        {
            // Each removal rewrites the file, as adding and setting do.
            base.RemoveAt(i);
            Serialize();
        }

        public new void Remove(string key)
        {
            base.Remove(key);
            Serialize();
        }
        /// <summary>
        /// Serializes this object to specified file
        /// </summary>
        public void Serialize()
        {
            // Writes to fileName, which Deserialize sets; a collection made with the constructor
            // needs fileName assigned before any change.
            BinarySerializer.Serialize(fileName, this);
        }

        /// <summary>
        /// Deserializes object from specified file
        /// </summary>
        /// <param name="fileName">file name</param>
        /// <returns>deserialized object or an empty collection if it can't be read</returns>
        public static Databases Deserialize(string fileName)
        {
            // Any read failure or null result gives an empty collection. fileName is assigned in
            // both cases, so the next change writes back to that same path and replaces the
            // unreadable file.
            Databases dbs = null;
            try
            {
                dbs = (Databases)BinarySerializer.Deserialize(fileName);
            }
            catch (System.Exception e)
            {
                ExMgr.Alert(e);
            }
            if (dbs == null)
            {
                dbs = new Databases();
            }
            dbs.fileName = fileName;
            return dbs;
        }
        /// <summary>
        /// Not serialized and not called in this class.
        /// </summary>
        [NonSerialized]
        public IsUsed isUsed = null;
        public string fileName;

        public delegate bool IsUsed(string name);
    }

    /// <summary>
    /// Maps a connection string to its open connection so Database objects with equal cnstring
    /// share one ADODB connection.
    /// </summary>
    public class DBConnectionsManager : Hashtable
    {
        public new ConnectionClass this[string cnstring]
        {
            get
            {
                // Hashtable returns null for a missing key, so lookups do not throw.
                return (ConnectionClass)base[cnstring];
            }
        }

        public void Add(Database db)
        {
            // Hashtable.Add throws on a duplicate key; Open adds only after the lookup has found
            // nothing.
            base.Add(db.cnstring, db.cn);
        }

        /// <summary>
        /// Reuses a cached connection when one exists; otherwise opens the database and caches the
        /// connection only if it ends up Open, so a failed attempt is retried on the next call.
        /// </summary>
        public void Open(Database db)
        {
            ConnectionClass cn = this[db.cnstring];
            if (cn != null)
            {
                db.cn = cn;
                return;
            }
            db.Open();
            if (db.Status == DatabaseStatusEnum.Open)
            {
                Add(db);
            }
        }
    }
}
