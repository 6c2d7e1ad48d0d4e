/*
 * Wraps a database connection and a query as a data source that builds SQL text, reads column
 * schemas, pages through rows and inserts, updates or deletes them through OleDb. Paging, schema,
 * statistics and edit methods treat the stored SelectQuery as a derived table through TableName,
 * so SelectQuery must be set before they run. Most methods catch their own exceptions and report
 * them instead of throwing. DBSources2 is a list of sources that writes itself to a file after its
 * typed Add, indexer sets and RemoveAt. DynamicSqlParam and DynamicSqlFields hold a field list
 * that renders as a bracketed column list for the preview query.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ADODB;
using System.Data;
using Common.Query;
using System.Runtime.Serialization;
using System.Data.OleDb;

namespace Common {
    /// <summary>
    /// Serialization goes through the ISerializable members at the end of the class, which hand the
    /// work to SerialHelper.
    /// </summary>
    [Serializable]
    public class DBSource2 : ASource2, ISerializable {

        #region Member.

        /// <summary>
        /// Wraps SelectQuery as an aliased derived table, e.g. "SELECT * FROM Users" becomes
        /// "(SELECT * FROM Users) as q"; paging, schema, statistics and edit commands all use this
        /// text.
        /// </summary>
        public string TableName {
            get { return string.Format("({0}) as q", this.SelectQuery); }
        }
        /// <summary>
        /// Source for CreateSqlText; only its fields marked Checked become columns, and
        /// CreateSqlText needs it to be non-null.
        /// </summary>
        public Table table;
        /// <summary>
        /// Maps logical names such as ID, Email and Code to table fields; later methods look up
        /// "ID", "Email" and "Code" by name.
        /// </summary>
        public FieldMappings fieldMappings;
        /// <summary>
        /// Static and read only by the constructor, so it must be set before a source is created to
        /// get the longer mapping set.
        /// </summary>
        public static bool Verifier = false;

        public bool DynamicSql = false;
        public bool CustomStatement = false;

        public string SelectQuery;
        public string UpdateQuery;
        public DynamicSqlParam DynamicSqlParam;

        /// <summary>
        /// Raw SQL filter that GetTable adds after "Where" or "And"; it is not serialized.
        /// </summary>
        [NonSerialized]
        public string condition = string.Empty;
        /// <summary>
        /// Per-code row counts filled by GetDBStatistics; not serialized.
        /// </summary>
        [NonSerialized]
        public int[] statescnt;

        #endregion.

        #region Constructor.

        /// <summary>
        /// Maps ID and Email in either case, then adds either the Code/Result/Log group or a single
        /// Name mapping, depending on Verifier.
        /// </summary>
        public DBSource2() {
            this.Name = "";
            this.fieldMappings = new FieldMappings();
            this.fieldMappings.Add("ID", true);
            this.fieldMappings.Add("Email", true);
            if (Verifier) {
                this.fieldMappings.Add("Code", true);
                this.fieldMappings.Add("Result", true);
                this.fieldMappings.Add("Description", false);
                this.fieldMappings.Add("SMTPServer", false);
                this.fieldMappings.Add("SMTPServerReply", false);
                this.fieldMappings.Add("Date", true);
                this.fieldMappings.Add("Log", false);
            } else {
                this.fieldMappings.Add("Name", true);
            }
            this.DataTableTop100 = new DataTable();
        }

        #endregion.

        #region Method.

        /// <summary>
        /// Refresh runs only when the open call leaves the database in the Open state, so a failed
        /// open does not reload data.
        /// </summary>
        public void Open() {
            this.Database.Open();
            if (this.Database.Status == DatabaseStatusEnum.Open) {
                this.Refresh();
            }
        }
        /// <summary>
        /// Database, table, mappings and DynamicSqlParam are copied through their own Clone
        /// methods; Database and Name must be non-null, while a null table or DynamicSqlParam stays
        /// null in the copy.
        /// </summary>
        public DBSource2 Clone() {
            DBSource2 o = new DBSource2();
            o.Name = string.Copy(this.Name);
            o.Database = this.Database.Clone();
            if (this.table != null) {
                o.table = this.table.Clone();
            }
            o.fieldMappings = this.fieldMappings.Clone();
            o.DynamicSql = this.DynamicSql;
            o.CustomStatement = this.CustomStatement;
            o.SelectQuery = this.SelectQuery;

            if (this.DynamicSqlParam != null) {
                o.DynamicSqlParam = this.DynamicSqlParam.Clone();
                o.DynamicSql = this.DynamicSql;
            }
            return o;
        }
        /// <summary>
        /// With table Users and checked fields Id and Email this gives "SELECT  [Users].[Id],
        /// [Users].[Email] FROM [Users]"; if no field is checked the column list is empty.
        /// </summary>
        public override void CreateSqlText() {
            string str = "";
            string fields = "";
            this.SelectAllQueryText = "";
            this.SelectTop100QueryText = "";
            this.SelectCountQueryText = "";
            for (int i = 0; i < this.table.Fields.Count; i++) {
                if (this.table.Fields[i].Checked) {
                    str = " [" + this.table.Name + "].[" + this.table.Fields[i].Name + "]";
                    fields += str + ",";
                }
            }
            // Drops the trailing comma left by the loop.
            if (fields.Length > 0) {
                fields = fields.Remove(fields.Length - 1, 1);
            }
            this.SelectAllQueryText += "SELECT " + fields + " FROM [" + this.table.Name + "]";

            // MySQL and Foxpro previews get no TOP clause; other providers limit the preview to 25
            // rows.
            if (this.Database.DataProvider == DataProviderEnum.MySQL) {
                this.SelectTop100QueryText += "SELECT " + fields + " FROM " + this.table.Name;
            } else if (this.Database.DataProvider == DataProviderEnum.Foxpro) {
                this.SelectTop100QueryText += "SELECT " + fields + " FROM " + this.table.Name;
            } else {
                this.SelectTop100QueryText += "SELECT TOP 25 " + fields + " FROM [" + this.table.Name + "]";
            }

            this.SelectCountQueryText += "SELECT Count(*)  FROM [" + this.table.Name + "]";

            // Strips the square-bracket quoting from all three texts for these two providers.
            if (this.Database.DataProvider == DataProviderEnum.MySQL || Database.DataProvider == DataProviderEnum.Foxpro) {
                this.SelectAllQueryText = this.SelectAllQueryText.Replace("[", "").Replace("]", "");
                this.SelectTop100QueryText = this.SelectTop100QueryText.Replace("[", "").Replace("]", "");
                this.SelectCountQueryText = this.SelectCountQueryText.Replace("[", "").Replace("]", "");
            }
        }

        /// <summary>
        /// Builds the texts around SelectQuery instead of a table; DynamicSqlParam must be
        /// non-null. With fields Id and Email the preview is "SELECT Top 25 [Id],[Email] From (...)
        /// as q".
        /// </summary>
        public override void CreateSqlText2(String dynamicSql="") {
            string fields = "";
            this.SelectAllQueryText = "";
            this.SelectTop100QueryText = "";
            this.SelectCountQueryText = "";

            fields = this.DynamicSqlParam.Fields.ToString();
            SelectAllQueryText = SelectQuery;

            if (this.Database.DataProvider == DataProviderEnum.MySQL || Database.DataProvider == DataProviderEnum.Foxpro) {
                SelectTop100QueryText = SelectQuery;
            } else {
                SelectTop100QueryText = string.Format("SELECT Top 25 {0} From ({1}) as q", fields, SelectQuery);
            }
            SelectCountQueryText = string.Format("SELECT Count(*) From ({0}) as q", SelectQuery);

            // Bracket removal also applies to any brackets inside SelectQuery itself.
            if (this.Database.DataProvider == DataProviderEnum.MySQL || Database.DataProvider == DataProviderEnum.Foxpro) {
                this.SelectAllQueryText = this.SelectAllQueryText.Replace("[", "").Replace("]", "");
                this.SelectTop100QueryText = this.SelectTop100QueryText.Replace("[", "").Replace("]", "");
                this.SelectCountQueryText = this.SelectCountQueryText.Replace("[", "").Replace("]", "");
            }
        }

        /// <summary>
        /// Like CreateSqlText2 but the preview selects * and no brackets are removed for any
        /// provider.
        /// </summary>
        public override void CreateSqlText3() {
            SelectAllQueryText = SelectQuery;

            if (this.Database.DataProvider == DataProviderEnum.MySQL || Database.DataProvider == DataProviderEnum.Foxpro) {
                SelectTop100QueryText = SelectQuery;
            } else {
                SelectTop100QueryText = string.Format("SELECT Top 25 * From ({0}) as q", SelectQuery);
            }
            SelectCountQueryText = string.Format("SELECT Count(*) From ({0}) as q", SelectQuery);
        
        }

        public List<string> GetColumns() {
            return GetColumnsByDynamicSql(SelectQuery);
        }

        /// <summary>
        /// Fetches one row and reads its column names; any failure is swallowed and yields an empty
        /// list.
        /// </summary>
        public List<string> GetColumns(string tableName) {
            DataTable table = new DataTable();
            List<string> columns = new List<string>();
            try {
                this.Database.Open();
                using (OleDbDataAdapter adapter
                    = new OleDbDataAdapter(string.Format("Select TOP 1 * From {0}", this.Database.GetCmdTableName(tableName)), this.Database.cn)) {
                    DataSet set = new DataSet();
                    adapter.Fill(set);
                    if (set.Tables.Count > 0) {
                        table = set.Tables[0];
                    }
                }
            } catch {
            }
            foreach (DataColumn column in table.Columns) {
                columns.Add(column.ColumnName);
            }
            return columns;
        }
        /// <summary>
        /// Same as the table version, but wraps the given SQL as derived table q, so it must be a
        /// complete SELECT statement.
        /// </summary>
        public List<string> GetColumnsByDynamicSql(string sql) {
            DataTable table = new DataTable();
            List<string> columns = new List<string>();
            try {
                this.Database.Open();
                using (OleDbDataAdapter adapter
                    = new OleDbDataAdapter(string.Format("Select TOP 1 * From ({0}) as q", sql), this.Database.cn)) {
                    DataSet set = new DataSet();
                    adapter.Fill(set);
                    if (set.Tables.Count > 0) {
                        table = set.Tables[0];
                    }
                }
            } catch {
            }
            foreach (DataColumn column in table.Columns) {
                columns.Add(column.ColumnName);
            }
            return columns;
        }
        /// <summary>
        /// Keyset paging on idColumn rather than row offsets. Page 1 takes the first pagesize rows
        /// ascending; Next takes rows above lastIndex; Previous takes rows below previousIndex.
        /// Example: pagesize 10, ids 1 to 30, previousIndex 21: the inner query takes 20 down to 11
        /// and the outer query returns them as 11 to 20.
        /// </summary>
        public DataTable GetTable(object previousIndex, object lastIndex, int pagesize, int currentpage, bool isNext, string idColumn, Type idColumnType) {
            DataTable table = new DataTable();
            try {
                this.Database.Open();
                string queryString = string.Empty;
                bool hasIndex = false;
                object indexValue = null;

                // currentpage 1 takes priority over isNext, so the index arguments are ignored on
                // the first page.
                if (currentpage == 1) {
                    queryString = string.Format(
                        "Select TOP {0} * FROM {1} {2} ORDER BY [{3}] asc",
                        pagesize,
                        this.TableName,
                        this.condition.Length > 0 ? string.Format("Where {0}", this.condition) : "",
                        idColumn
                    );
                } else if (isNext) {
                    // This throw is inside the try, so it is reported through ExMgr.Alert and the
                    // caller receives an empty table rather than an exception.
                    if (lastIndex == null) {
                        throw new ArgumentNullException("lastIndex");
                    }
                    queryString = string.Format("Select TOP {0} * From {1} Where [{2}] > {3} {4} ORDER BY [{2}] asc",
                        pagesize,
                        this.TableName,
                        idColumn,
                        "?",
                        condition.Length > 0 ? string.Format("And {0}", condition) : ""
                    );
                    hasIndex = true;
                    indexValue = lastIndex;
                } else {
                    if (previousIndex == null) {
                        throw new ArgumentNullException("previousIndex");
                    }
                    queryString = string.Format("Select * From (Select TOP {0} * FROM {1} Where [{2}] < {3} {4} ORDER BY [{2}] desc) as q1 order by [{2}] asc",
                        pagesize,
                        this.TableName,
                        idColumn,
                        "?",
                        condition.Length > 0 ? string.Format("And {0}", condition) : ""
                    );
                    hasIndex = true;
                    indexValue = previousIndex;
                }

                using (OleDbDataAdapter adapter = new OleDbDataAdapter(queryString, this.Database.cn)) {
                    // Each query has at most one "?" placeholder, so one positional parameter
                    // carries the index value.
                    if (hasIndex) {
                        adapter.SelectCommand.Parameters.AddWithValue("?", indexValue);
                    }
                    DataSet set = new DataSet();
                    adapter.Fill(set);
                    if (set.Tables.Count > 0) {
                        table = set.Tables[0];
                    }
                }
            } catch (Exception exception) {
                ExMgr.Alert(exception);
            }
            return table;
        }
        /// <summary>
        /// Returns typeof(int) when no column matches idColumn and null on any failure; it uses
        /// Database.cn without calling Open.
        /// </summary>
        public Type GetIDColumnType(string idColumn) {
            try {
                DataTable table = new DataTable();
                string queryString = string.Empty;
                Type resultType = typeof(int);
                queryString = string.Format("Select TOP 1 * FROM {0}", TableName);
                using (OleDbDataAdapter adapter = new OleDbDataAdapter(queryString, this.Database.cn)) {
                    DataSet set = new DataSet();
                    adapter.Fill(set);
                    if (set.Tables.Count > 0) {
                        table = set.Tables[0];
                    }
                }
                foreach (DataColumn dc in table.Columns) {
                    if (dc.ColumnName == idColumn) {
                        resultType = dc.DataType;
                        break;
                    }
                }
                return resultType;
            } catch {
                return null;
            }
        }

        /// <summary>
        /// Groups rows by the mapped Code field and stores each count at the index equal to the
        /// code value. For example, code 1 with 5 rows and a null code with 2 rows give
        /// statescnt[1]=5 and statescnt[0]=2. A code outside 0 to SendingResults.Count-1 throws,
        /// which ExMgr.Error reports, and counts added before it stay in place.
        /// </summary>
        public void GetDBStatistics() {
            this.statescnt = new int[StaticCommon.SendingResults.Count];

            DataTable table = new DataTable();
            try {
                string Code = this.fieldMappings["Code"].TableField;
                string CodeCmd = this.Database.GetCmdFieldName(Code);
                string tablename = TableName;
                string selCmd = string.Format("SELECT {1} , Count(*) as CNT FROM {0} GROUP BY {1}", tablename, CodeCmd);
                using (OleDbDataAdapter adapter = new OleDbDataAdapter(selCmd, this.Database.cn)) {
                    DataSet set = new DataSet();
                    adapter.Fill(set);
                    if (set.Tables.Count > 0) {
                        table = set.Tables[0];
                    }
                }
                for (int i = 0; i < statescnt.Length; i++) {
                    statescnt[i] = 0;
                }
                foreach (DataRow row in table.Rows) {
                    int codeValue = 0;
                    // A null code is counted under index 0.
                    if (row[Code] != DBNull.Value) {
                        codeValue = Convert.ToInt32(row[Code]);
                    }
                    int cntValue = Convert.ToInt32(row["CNT"]);
                    statescnt[codeValue] += cntValue;
                }
            } catch (Exception exception) {
                ExMgr.Error(exception);
            }
        }

        /// <summary>
        /// Inserts only fields with a non-empty Value, adding one "?" per column in the same order
        /// as values. For example, Email "a@b" and an empty Name give "([Email]) Values (?)". Value
        /// must be non-null, and nothing runs when every value is empty.
        /// </summary>
        public void AddData(List<DBData> list) {
            try {
                StringBuilder strwriter = new StringBuilder();
                StringBuilder strwriter2 = new StringBuilder();
                List<object> values = new List<object>();
                foreach (DBData field in list) {
                    if (field.Value.Length > 0) {
                        strwriter.Append(string.Format("[{0}]", field.Field));
                        strwriter.Append(", ");
                        strwriter2.Append("?");
                        strwriter2.Append(", ");
                        values.Add(field.Value);
                    }
                }
                // Trims the trailing ", " from each list.
                if (strwriter.Length > 1) {
                    strwriter.Remove(strwriter.Length - 2, 2);
                }
                if (strwriter2.Length > 1) {
                    strwriter2.Remove(strwriter2.Length - 2, 2);
                }
                if (strwriter2.Length == 0) {
                    return;
                }
                string sql = string.Format("Insert Into {0} ({1}) Values ({2})", TableName, strwriter.ToString(), strwriter2.ToString());
                OleDbCommand command = new OleDbCommand(sql, this.Database.cn);
                foreach (object value in values) {
                    command.Parameters.AddWithValue("?", value);
                }
                command.ExecuteNonQuery();
            } catch (Exception exception) {
                Dialogs.Error(exception.Message);
            }
        }

        /// <summary>
        /// The field whose name equals the mapped ID field supplies the WHERE value; every other
        /// non-empty field goes into SET. Parameters are bound in SET order followed by the ID
        /// value, matching OleDb's positional placeholders. Example: ID=7 and Email=x give "Set
        /// [Email]=? Where [ID]=?" with "x" then "7".
        /// </summary>
        public void EditData(List<DBData> list, Type idType) {

            try {
                string id = this.fieldMappings["ID"].TableField;
                string value = "";
                StringBuilder strwriter = new StringBuilder();
                List<object> values = new List<object>();
                foreach (DBData field in list) {
                    if (field.Value.Length > 0) {
                        try {
                            if (field.Field == id) {
                                value = field.Value;
                                continue;
                            }
                            strwriter.Append(string.Format("[{0}]=?", field.Field));
                            strwriter.Append(",");
                            values.Add(field.Value);
                        } catch (Exception exception) {
                            ExMgr.Alert(exception);
                        }
                    }
                }
                // With no field to set, no command is sent, even if an ID value was found.
                if (strwriter.Length == 0) {
                    return;
                }

                // Removes the trailing comma from the SET list.
                strwriter.Remove(strwriter.Length - 1, 1);

                string commandtext = string.Format("Update {0} Set {1} Where [{2}]=?", TableName, strwriter.ToString(), id);
                OleDbCommand command = new OleDbCommand(commandtext, this.Database.cn);
                foreach (object v in values) {
                    command.Parameters.AddWithValue("?", v);
                }
                command.Parameters.AddWithValue("?", value);
                command.ExecuteNonQuery();
            } catch (Exception exception) {
                Dialogs.Error(exception.Message);
            }
        }

        /// <summary>
        /// Deletes the rows whose idField matches idValue; a null idValue is sent as DBNull, and
        /// errors are shown through Dialogs.Error.
        /// </summary>
        public void Remove(string idField, string idValue, Type idType) {
            try {
                string commandtext = string.Format("DELETE FROM {0} WHERE [{1}]=?", TableName, idField);
                OleDbCommand command = new OleDbCommand(commandtext, this.Database.cn);
                command.Parameters.AddWithValue("?", (object)idValue ?? DBNull.Value);
                command.ExecuteNonQuery();
            } catch (Exception exception) {
                Dialogs.Error(exception.Message);
            }
        }

        public void BuildSelectQuery(string tableName) {
            string query = string.Format("Select * From {0}", tableName);
        }

        public string BuildUpdateQuery(string tableName) {
            string updateQuery = string.Empty;
            try {
                string Email = this.fieldMappings["Email"].TableField;
                string ID = this.fieldMappings["ID"].TableField;
                StringBuilder builder = new StringBuilder();
                for (int i = 0; i < this.fieldMappings.Count; i++) {
                    string field = this.fieldMappings[i].TableField;
                    if (field.Length == 0 || field == ID) { continue; }
                    builder.Append(string.Format("[{0}]=@{1}", field, field.Replace(" ", "")));
                    builder.Append(", ");
                }
                if (builder.Length > 0) {
                    builder.Remove(builder.Length - 2, 2);
                }
                updateQuery = string.Format("Update {0} Set {1} Where {2} = @Email", tableName, builder.ToString(), Email);
            } catch { }
            return updateQuery;
        }

        #endregion.

        #region Serialization.

        /// <summary>
        /// Deserialization constructor that .NET calls for ISerializable types; SerialHelper fills
        /// the fields.
        /// </summary>
        [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter = true)]
        DBSource2(SerializationInfo info, StreamingContext context) {
            SerialHelper.SetObjectData(this, info, context);
        }

        /// <summary>
        /// Serialization hook paired with the constructor above.
        /// </summary>
        [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter = true)]
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context) {
            SerialHelper.GetObjectData(this, info, context);
        }

        #endregion.

    }

    /// <summary>
    /// Untyped ArrayList of DBSource2 items that saves itself to fileName after the typed mutators
    /// below.
    /// </summary>
    [Serializable]
    public class DBSources2 : System.Collections.ArrayList {

        public delegate bool IsUsed(string name);
        /// <summary>
        /// Not serialized, so it is null after Deserialize until assigned again.
        /// </summary>
        [NonSerialized]
        public IsUsed isUsed;

        /// <summary>
        /// Each assignment writes the whole list to fileName.
        /// </summary>
        public DBSource2 this[int index] {
            get { return (DBSource2)base[index]; }
            set {
                base[index] = value;
                this.Serialize();
            }
        }
        /// <summary>
        /// Getter returns the first item whose Name matches exactly, case-sensitively, or null.
        /// Setter replaces every match and saves once for each one, and does nothing when no name
        /// matches.
        /// </summary>
        public DBSource2 this[string key] {
            get {
                for (int i = 0; i < this.Count; i++) {
                    if (this[i].Name == key) {
                        return this[i];
                    }
                }
                return null;
            }
            set {
                for (int i = 0; i < this.Count; i++) {
                    if (this[i].Name == key) {
                        this[i] = value;
                    }
                }
            }
        }

        /// <summary>
        /// Hides ArrayList.Add(object); only calls through this typed overload save the list.
        /// </summary>
        public void Add(DBSource2 item) {
            base.Add(item);
            this.Serialize();
        }
        public override void RemoveAt(int index) {
            base.RemoveAt(index);
            this.Serialize();
        }

        /// <summary>
        /// Unlike the string indexer, this comparison ignores case; every item must have a non-null
        /// Name.
        /// </summary>
        public bool Contains(string name) {
            name = name.ToLower();
            for (int i = 0; i < this.Count; i++) {
                if (this[i].Name.ToLower() == name) {
                    return true;
                }
            }
            return false;
        }

        public void Open() {
            foreach (DBSource2 dbs in this) {
                dbs.Open();
            }
        }

        /// <summary>
        /// Set by Deserialize; a list built with new has no file name until one is assigned, and
        /// Serialize writes to whatever is here.
        /// </summary>
        public string fileName;
        public void Serialize() {
            BinarySerializer.Serialize(this.fileName, this);
        }
        /// <summary>
        /// A read failure is reported and replaced by an empty list, so callers always get a
        /// non-null list bound to fileName.
        /// </summary>
        public static DBSources2 Deserialize(string fileName) {
            DBSources2 sources = null;
            try {
                sources = (DBSources2)BinarySerializer.Deserialize(fileName);
            } catch (Exception ex) {
                ExMgr.Alert(ex);
            }
            if (sources == null) {
                sources = new DBSources2();
            }
            sources.fileName = fileName;
            return sources;
        }

    }

    /// <summary>
    /// Holds the field list used by CreateSqlText2 for the preview column list.
    /// </summary>
    [Serializable]
    public class DynamicSqlParam {

        public String From { get; set; }
        public DynamicSqlFields Fields;

        public DynamicSqlParam() {
            Fields = new DynamicSqlFields();
            From = "";
        }

        /// <summary>
        /// Copies From and the field list, so From must be non-null.
        /// </summary>
        public DynamicSqlParam Clone() {
            DynamicSqlParam p = new DynamicSqlParam();

            p.From = String.Copy(From);
            p.Fields = Fields.Clone();
            return p;
        }

    }

    /// <summary>
    /// Field names that render as a bracketed column list.
    /// </summary>
    [Serializable]
    public class DynamicSqlFields : List<String> {
        public DynamicSqlFields Clone() {
            DynamicSqlFields Fields = new DynamicSqlFields();
            for (int i = 0; i < this.Count; i++) {
                Fields.Add(this[i]);
            }
            return Fields;
        }
        /// <summary>
        /// ["Id","Email"] renders as "[Id],[Email]"; an empty list renders as an empty string.
        /// </summary>
        public override string ToString() {
            string str = "";
            string fields = "";
            foreach (string s in this) {
                str = string.Format("[{0}]", s);
                fields += str + ",";
            }
            if (fields.Length > 0) {
                fields = fields.Remove(fields.Length - 1, 1);
            }
            return fields;
        }
    }

}
