/*
 * Describes an external data source (an Access, dBase or Excel file, or an OLE DB Data Link) and
 * turns its format, file name and password into a Jet OLE DB connection string. The two format
 * constructors, Initialize and BuildConnectionString each hold their own copy of the same
 * per-format switch. The DataLink case instead prompts the user through MakeConnString. GetTables
 * reads the schema through ADODB with that string, and GetWorkSheets opens the workbook through
 * Excel automation. Setting TableName marks the table as changed; GetFields reads columns only
 * while that mark is set and clears it afterwards.
 */
using System;
using System.Data;
using System.Collections;
using System.IO;
using Common;
using System.Collections.Generic;
using MSDASC;
using ADODB;
using System.Threading;
using System.Globalization;
using System.Reflection;
using Excel;
using SylaRa;

namespace DataConversion
{
    /// <summary>
    /// Pairs a display name with a file-dialog filter in the "label|pattern" form. The Data Link
    /// entry has an empty filter because it has no file to pick.
    /// </summary>
    public struct DataSourceFileInfo
    {
        public readonly string Name;
        public readonly string Filter;

        public DataSourceFileInfo(string name, string filter)
        {
            Name = name;
            Filter = filter;
        }
    }
    ///<summary>
    ///Store info about data source
    ///</summary>
    [Serializable]
    public class DataSource
    {
        public DataSourceFormat dsFormat;
        public string Name;
        private string tableName;
        public TextFormat txtFormat = null;
        public string ConnectionString;
        /// <summary>
        /// Owner window for the Data Link prompt. MakeConnString assigns it to the DataLinks object
        /// only when it is non-zero.
        /// </summary>
        public int hWnd = 0;
        public int FirstRow;
        public int LastRow;
        public int Col;
        public string EmailColumn;
        public string InfoColumn;
        public string URLColumn;
        public bool MailBoxAsName;
        public bool MoreLists;
        public int NrEmailsInList;
        public string ListName;
        public CommandTypeEnum CommandType;
        
        /// <summary>
        /// Set by every write to TableName, including the empty assignment in each constructor.
        /// GetFields clears it only after it has read the columns successfully.
        /// </summary>
        bool TableChanged = false;

        /// <summary>
        /// The three dBase entries share the *.dbf pattern and differ only in their display name.
        /// </summary>
        public static readonly DataSourceFileInfo[] FileInfos = new DataSourceFileInfo[]
		{
			new DataSourceFileInfo("Access(*.mdb)", "Access(*.mdb)|*.mdb"),
			new DataSourceFileInfo("dBase III(*.dbf)", "dBase III(*.dbf)|*.dbf"),
			new DataSourceFileInfo("dBase IV(*.dbf)","dBase IV(*.dbf)|*.dbf"),
			new DataSourceFileInfo("dBase V(*.dbf)","dBase V(*.dbf)|*.dbf"),
            new DataSourceFileInfo("Excel (*.xls)","Excel (*.xls)|*.xls"),
            new DataSourceFileInfo("Data Link", "")
		};

        /// <summary>
        /// A plain accessor over dsFormat. Changing the format does not rebuild ConnectionString;
        /// BuildConnectionString has to be called for that.
        /// </summary>
        public DataSourceFormat DataSourceFormat
        {
            set
            {
                dsFormat = value;
            }
            get
            {
                return dsFormat;
            }
        }

        public string Password
        {
            set
            {
                password = value;
                // Only Access with a non-blank password rebuilds ConnectionString here, and it
                // uses the current Name. So Name must be set before Password, or the string points
                // at the old file. Other formats, or a blank value, leave ConnectionString as it
                // was. A null value makes Trim throw.
                if (dsFormat == DataSourceFormat.Access && (value.Trim() != null) && (value.Trim().Length != 0))
                {
                    ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + Name + ";Jet OLEDB:Engine Type=4;Jet OLEDB:Database Password=" + value + ";";
                }
            }
            get
            {
                return password;
            }
        }

        public string TableName
        {
            // The table is marked as changed even when the same name is assigned again, so
            // GetFields will reread the columns.
            set
            {
                TableChanged = true;
                tableName = value;
            }
            get
            {
                return tableName;
            }
        }

        /// <summary>
        /// Returns the stored Hashtable itself, so callers fill or change the mapping in place.
        /// </summary>
        public Hashtable ColumnsMapping
        {
            get
            {
                return columnsMapping;
            }
        }

        /// <summary>
        /// Starts as an empty string rather than null, because the Access branches call Trim on it.
        /// </summary>
        string password = "";
        Hashtable columnsMapping = new Hashtable();

        public string CommandText = "";

        public enum CommandTypeEnum
        {
            cmdText = 0,
            cmdTable = 1
        }
        /// <summary>
        /// Creates an Access source with no file. Name, and Password if needed, must be set and
        /// BuildConnectionString called before the connection string is usable.
        /// </summary>
        public DataSource()
        {
            ConnectionString = "";
            TableName = "";
            dsFormat = DataSourceFormat.Access;
        }

        /// <summary>
        /// Builds the connection string without a password. Any format that has no case here leaves
        /// ConnectionString null on a new instance.
        /// </summary>
        public DataSource(DataSourceFormat dsFormat, string sourceName)
        {
            this.dsFormat = dsFormat;
            Name = sourceName;
            TableName = "";
            txtFormat = null;
            hWnd = 0;
            // hWnd is already 0 at this point, so a DataLink prompt opened from this constructor
            // has no owner window.
            switch (dsFormat)
            {
                case DataSourceFormat.Access:
                    ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + sourceName + ";" + "Jet OLEDB:Engine Type=4;";
                    break;
                // For the dBase formats, Data Source is the value from
                // DataConverter.GetPath(sourceName) and the table name comes from
                // GetBaseName(Name). Jet's dBase driver treats a folder of .dbf files as the
                // database and each file as a table.
                case DataSourceFormat.dBaseIII:
                    ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + DataConverter.GetPath(sourceName) + ";Extended Properties=dBase III" + ";Persist Security Info=False";
                    TableName = DataConverter.GetBaseName(Name);
                    break;
                case DataSourceFormat.dBaseIV:
                    ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + DataConverter.GetPath(sourceName) + ";Extended Properties=dBase IV" + ";Persist Security Info=False";
                    TableName = DataConverter.GetBaseName(Name);
                    break;
                case DataSourceFormat.dBaseV:
                    ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + DataConverter.GetPath(sourceName) + ";Extended Properties=dBase V" + ";Persist Security Info=False";
                    TableName = DataConverter.GetBaseName(Name);
                    break;
                // The Excel cases pass the file itself as Data Source and select the Jet Excel
                // driver version through Extended Properties.
                case DataSourceFormat.Excel3:
                    ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + sourceName + ";Extended Properties=Excel 3.0;";
                    break;
                // Shows the Data Link dialog while the object is being constructed. Failures
                // surface as the exception thrown by MakeConnString.
                case DataSourceFormat.DataLink:
                    this.ConnectionString = MakeConnString();
                    break;
                case DataSourceFormat.Excel4:
                    ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + sourceName + ";Extended Properties=Excel 4.0;";
                    break;
                case DataSourceFormat.Excel5:
                    ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + sourceName + ";Extended Properties=Excel 5.0;";
                    break;
                case DataSourceFormat.Excel97:
                    ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + sourceName + ";Extended Properties=Excel 97;";
                    break;
                // Excel2000 maps to Extended Properties "Excel 8.0", while Excel97 passes the
                // literal "Excel 97".
                case DataSourceFormat.Excel2000:
                    ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + sourceName + ";Extended Properties=Excel 8.0;";
                    break;
            }
        }

        /// <summary>
        /// Same as the two-argument constructor, except that the password is stored for every
        /// format and the Access branch adds Jet OLEDB:Database Password when it is non-blank. A
        /// null password throws in the Access branch, where Trim is called.
        /// </summary>
        public DataSource(DataSourceFormat dsFormat, string sourceName, string password)
        {
            this.dsFormat = dsFormat;
            this.password = password;
            Name = sourceName;
            TableName = "";
            txtFormat = null;
            hWnd = 0;
            switch (dsFormat)
            {
                case DataSourceFormat.Access:
                    if ((password.Trim() != null) && (password.Trim().Length != 0))
                    {
                        ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + sourceName + ";Jet OLEDB:Engine Type=4;Jet OLEDB:Database Password=" + password + ";";
                    }
                    else
                    {
                        ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + sourceName + ";Jet OLEDB:Engine Type=4;";
                    }
                    break;
                case DataSourceFormat.dBaseIII:
                    ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + DataConverter.GetPath(sourceName) + ";Extended Properties=dBase III" + ";Persist Security Info=False";
                    TableName = DataConverter.GetBaseName(Name);
                    break;
                case DataSourceFormat.dBaseIV:
                    ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + DataConverter.GetPath(sourceName) + ";Extended Properties=dBase IV" + ";Persist Security Info=False";
                    TableName = DataConverter.GetBaseName(Name);
                    break;
                case DataSourceFormat.dBaseV:
                    ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + DataConverter.GetPath(sourceName) + ";Extended Properties=dBase V" + ";Persist Security Info=False";
                    TableName = DataConverter.GetBaseName(Name);
                    break;
                case DataSourceFormat.Excel3:
                    ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + sourceName + ";Extended Properties=Excel 3.0;";
                    break;
                case DataSourceFormat.DataLink:
                    this.ConnectionString = MakeConnString();
                    break;
                case DataSourceFormat.Excel4:
                    ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + sourceName + ";Extended Properties=Excel 4.0;";
                    break;
                case DataSourceFormat.Excel5:
                    ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + sourceName + ";Extended Properties=Excel 5.0;";
                    break;
                case DataSourceFormat.Excel97:
                    ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + sourceName + ";Extended Properties=Excel 97;";
                    break;
                case DataSourceFormat.Excel2000:
                    ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + sourceName + ";Extended Properties=Excel 8.0;";
                    break;
            }
        }

        /// <summary>
        /// Sets hWnd before calling MakeConnString, so that window owns the Data Link prompt. Name
        /// stays empty, so GetWorkSheets returns nothing for this source.
        /// </summary>
        public DataSource(int hWnd)
        {
            this.dsFormat = DataSourceFormat.DataLink;
            Name = "";
            TableName = "";
            txtFormat = null;
            this.hWnd = hWnd;
            this.ConnectionString = MakeConnString();
        }

        /// <summary>
        /// Opens the OLE DB Data Link dialog through MSDASC's DataLinksClass and returns the
        /// connection string of the ADODB Connection that PromptNew yields. If the object cannot be
        /// created or the prompt fails, the error is rethrown as DataConvertionException 130 with
        /// the native message. A null result from PromptNew makes this method return null.
        /// </summary>
        public string MakeConnString()
        {
            Connection objConn;
            string connectionString;

            try
            {
                DataLinksClass objDataLinks = new DataLinksClass();
                if (hWnd != 0)
                    objDataLinks.hWnd = hWnd;
                objConn = (Connection)objDataLinks.PromptNew();
            }
            catch (Exception e)
            {
                throw new DataConvertionException(130, "Connection string constructor!",
                    "Can not initialise DataLinks object!\n" +
                    "Check if oledb32.dll is installed properly.\n"  + 
                    "Native error:" + e.Message);
            }

            if (objConn != null)
            {
                connectionString = objConn.ConnectionString;
                return connectionString;
            }
            else
                return null;
        }

        /// <summary>
        /// Reinitialises an existing instance exactly as the three-argument constructor does. It
        /// resets TableName, txtFormat and hWnd, so a DataLink prompt opened here has no owner
        /// window. ColumnsMapping, CommandText and the row and column settings are kept.
        /// </summary>
        public void Initialize(DataSourceFormat dsFormat, string sourceName, string password)
        {
            this.dsFormat = dsFormat;
            this.password = password;
            Name = sourceName;
            TableName = "";
            txtFormat = null;
            hWnd = 0;
            switch (dsFormat)
            {
                case DataSourceFormat.Access:
                    if ((password.Trim() != null) && (password.Trim().Length != 0))
                    {
                        ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + sourceName + ";Jet OLEDB:Engine Type=4;Jet OLEDB:Database Password=" + password + ";";
                    }
                    else
                    {
                        ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + sourceName + ";Jet OLEDB:Engine Type=4;";
                    }
                    break;
                case DataSourceFormat.dBaseIII:
                    ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + DataConverter.GetPath(sourceName) + ";Extended Properties=dBase III" + ";Persist Security Info=False";
                    TableName = DataConverter.GetBaseName(Name);
                    break;
                case DataSourceFormat.dBaseIV:
                    ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + DataConverter.GetPath(sourceName) + ";Extended Properties=dBase IV" + ";Persist Security Info=False";
                    TableName = DataConverter.GetBaseName(Name);
                    break;
                case DataSourceFormat.dBaseV:
                    ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + DataConverter.GetPath(sourceName) + ";Extended Properties=dBase V" + ";Persist Security Info=False";
                    TableName = DataConverter.GetBaseName(Name);
                    break;
                case DataSourceFormat.Excel3:
                    ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + sourceName + ";Extended Properties=Excel 3.0;";
                    break;
                case DataSourceFormat.DataLink:
                    this.ConnectionString = MakeConnString();
                    break;
                case DataSourceFormat.Excel4:
                    ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + sourceName + ";Extended Properties=Excel 4.0;";
                    break;
                case DataSourceFormat.Excel5:
                    ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + sourceName + ";Extended Properties=Excel 5.0;";
                    break;
                case DataSourceFormat.Excel97:
                    ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + sourceName + ";Extended Properties=Excel 97;";
                    break;
                case DataSourceFormat.Excel2000:
                    ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + sourceName + ";Extended Properties=Excel 8.0;";
                    break;
            }
        }

        /// <summary>
        /// Rebuilds ConnectionString from the current Name and password without resetting any other
        /// field. In the dBase cases it also overwrites TableName from Name, which sets
        /// TableChanged. The DataLink case prompts again, using whatever hWnd is stored.
        /// </summary>
        public void BuildConnectionString()
        {
            string dsName = this.Name;
            string password = this.password;
            switch (dsFormat)
            {
                case DataSourceFormat.Access:
                    if ((password.Trim() != null) && (password.Trim().Length != 0))
                    {
                        ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + dsName + ";Jet OLEDB:Engine Type=4;Jet OLEDB:Database Password=" + password + ";";
                    }
                    else
                    {
                        ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + dsName + ";Jet OLEDB:Engine Type=4;";
                    }
                    break;
                case DataSourceFormat.dBaseIII:
                    ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + DataConverter.GetPath(dsName) + ";Extended Properties=dBase III" + ";Persist Security Info=False";
                    TableName = DataConverter.GetBaseName(Name);
                    break;
                case DataSourceFormat.dBaseIV:
                    ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + DataConverter.GetPath(dsName) + ";Extended Properties=dBase IV" + ";Persist Security Info=False";
                    TableName = DataConverter.GetBaseName(Name);
                    break;
                case DataSourceFormat.dBaseV:
                    ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + DataConverter.GetPath(dsName) + ";Extended Properties=dBase V" + ";Persist Security Info=False";
                    TableName = DataConverter.GetBaseName(Name);
                    break;
                case DataSourceFormat.Excel3:
                    ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + dsName + ";Extended Properties=Excel 3.0;";
                    break;
                case DataSourceFormat.DataLink:
                    ConnectionString = this.MakeConnString();
                    break;
                case DataSourceFormat.Excel4:
                    ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + dsName + ";Extended Properties=Excel 4.0;";
                    break;
                case DataSourceFormat.Excel5:
                    ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + dsName + ";Extended Properties=Excel 5.0;";
                    break;
                case DataSourceFormat.Excel97:
                    ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + dsName + ";Extended Properties=Excel 97;";
                    break;
                case DataSourceFormat.Excel2000:
                    ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + dsName + ";Extended Properties=Excel 8.0;";
                    break;
            }
        }

        /// <summary>
        /// Starts Excel through COM automation, opens the workbook named by Name read-only and
        /// collects the worksheet names in workbook order. It then closes the workbook without
        /// saving and quits Excel.
        /// </summary>
        public string [] GetWorkSheets()
        {

            CultureInfo cult = Thread.CurrentThread.CurrentCulture;
            // The Excel calls run under the en-US culture. The caller's culture, saved just above,
            // is put back before the method returns.
            Thread.CurrentThread.CurrentCulture = CultureInfo.CreateSpecificCulture("en-US");

            ArrayList sheetsList = new ArrayList();
            // A null or empty Name returns an empty array without starting Excel.
            if (Name != null && !Name.Equals(""))
            {
                string fileName = Name;    
                FileInfo oFI = new FileInfo(fileName);            
                // Excel is started even when the file does not exist. In that case it is quit
                // straight away and an empty array is returned.
                _Application oExcel = new ApplicationClass();            
                Workbooks oBooks = oExcel.Workbooks;               
                if (oFI.Exists)
                {
                    // The third argument is ReadOnly = true; Missing.Value keeps Excel's default
                    // for every other optional parameter.
                    _Workbook oBook = oBooks.Open(fileName,
                            Missing.Value,true, Missing.Value,
                            Missing.Value, Missing.Value,Missing.Value,
                            Missing.Value, Missing.Value,Missing.Value,Missing.Value,
                            Missing.Value, Missing.Value);    
                    Sheets oSheets = oBook.Worksheets;      

                    foreach (Worksheet o in oSheets)
                    {
                        sheetsList.Add(o.Name);
                    }
                    // Passing false closes the workbook without saving any changes.
                    oBook.Close(false, Missing.Value, Missing.Value);
                    oSheets = null;
                    oBook = null;
                }
                oExcel.Quit();
                oBooks = null;
                oExcel = null;
            }

            string[] sheetsArray = (string[])sheetsList.ToArray(typeof(string));

            // The COM references are dropped to null just before this collection runs.
            Tools.GarbageCollect();

            // Reset the current culture:
            Thread.CurrentThread.CurrentCulture = cult;
            return sheetsArray;
        }

        ///<summary>
        ///Return a list of tables in DataSource
        ///</summary>
        ///<return>Tables list</return>
        public string[] GetTables()
        {
            // Opens an ADODB connection with ConnectionString and empty user and password. A
            // failure to open is rethrown as DataConvertionException 131.
            Connection objConn;
            try
            {
                objConn = new Connection();
                objConn.Open(this.ConnectionString, "", "", -1);
            }
            catch (Exception err)
            {
                throw new DataConvertionException(131, "GetTables", 
                    "Can not open connection for getting table list!\n" +
                    "Please verify connection string and data source.\n" +
                    "Native error: " + err.Message);
            }
            
            // The OLE DB TABLES schema rowset has the columns TABLE_CATALOG, TABLE_SCHEMA,
            // TABLE_NAME and TABLE_TYPE, so Fields[2] is the name and Fields[3] the type.
            ADODB.Recordset rstSchema = objConn.OpenSchema(SchemaEnum.adSchemaTables, Missing.Value, Missing.Value);
            // MoveFirst is called only when the rowset has rows. An empty schema skips the loop
            // and returns an empty array.
            if (rstSchema.BOF == false && rstSchema.EOF == false)
            {
                rstSchema.MoveFirst();
            }

            ArrayList arr = new ArrayList();
            while (rstSchema.EOF == false)
            {
                // Only the TABLE and VIEW types are kept, so rows typed as SYSTEM TABLE, ACCESS
                // TABLE and similar are dropped.
                if (rstSchema.Fields[3].Value.ToString().Equals("TABLE")
                    || rstSchema.Fields[3].Value.ToString().Equals("VIEW"))
                {
                    arr.Add(rstSchema.Fields[2].Value);
                }
                rstSchema.MoveNext();
            }
            // The names are copied before both the recordset and the connection are closed.
            if (rstSchema != null) rstSchema.Close();
            string[] retArray = (string[])arr.ToArray(typeof(string));
            if (objConn != null) objConn.Close();
            return retArray;
            
        }

        ///<summary>
        ///Returns the list of columns in the current table
        ///</summary>
        ///<return>Columns list</return>
        public List<string> GetFields()
        {
            // Returns an empty list when TableChanged is false, that is, when TableName has not
            // been set since the last successful call.
            List<string> ret = new List<string>();
            if (TableChanged)
            {
                DataConverter dc = new DataConverter();
                Recordset rst;
                try
                {
                    // Opens the current table through DataConverter.ImportRecordset, only to read
                    // its column names.
                    rst = dc.ImportRecordset(this);
                }
                catch (Exception e)
                {
                    // On failure the error is shown and one retry is made with square brackets
                    // removed; for example, "[Orders]" becomes "Orders". A blank table name throws
                    // instead of retrying, and a second failure propagates to the caller.
                    ExMgr.Alert(e);

                    if (TableName == null || TableName.Trim() == null || TableName.Trim().Length==0)
                    {
                        throw new ApplicationException("Table name not specified!");
                    }

                    TableName = TableName.Replace("[", "").Replace("]", "");
                    rst = dc.ImportRecordset(this);
                }

                // Column names are added in the recordset's field order.
                for (int i = 0; i < rst.Fields.Count; i++)
                    ret.Add(rst.Fields[i].Name);
                // Cleared only after success, so an exception leaves the flag set and the next
                // call tries again.
                TableChanged = false;
            }
            return ret;
        }
    }
}
