using System;
using ADODB;
using ADODBComponents;
using Common.Query;

namespace Common
{
	/// <summary>
	/// A recipient source: a table of a database connection whose columns are mapped to the
	/// fields the program reads (ID, Email and Name, or the check results for the verifier).
	/// </summary>
	[Serializable]
	public class DBSource : ASource
	{
		public static bool Verifier = false;

		public Database Database;
		public Table table;
		public FieldMappings fieldMappings;
		public string SelectAllQueryText = "";
		public string SelectCountQueryText = "";
		[NonSerialized]
		public int[] statescnt;

		public DBSource()
		{
			fieldMappings = new FieldMappings();
			fieldMappings.Add("ID", true);
			fieldMappings.Add("Email", true);
			if (Verifier)
			{
				fieldMappings.Add("Code", true);
				fieldMappings.Add("Result", true);
				fieldMappings.Add("Description", false);
				fieldMappings.Add("SMTPServer", false);
				fieldMappings.Add("SMTPServerReply", false);
				fieldMappings.Add("Date", true);
				fieldMappings.Add("Log", false);
			}
			else
			{
				fieldMappings.Add("Name", true);
			}
		}

		/// <summary>
		/// The rows of the table, read now; 0 when the database can't be read.
		/// </summary>
		public int Count
		{
			get
			{
				return Database.GetCount(SelectCountQueryText);
			}
		}

		public DBSource Clone()
		{
			DBSource o = (DBSource)MemberwiseClone();
			o.Database = Database.Clone();
			if (table != null)
				o.table = table.Clone();
			o.fieldMappings = fieldMappings.Clone();
			return o;
		}

		/// <summary>
		/// Builds the SELECT texts over the checked columns of the table.
		/// </summary>
		public void CreateSqlText()
		{
			string fields = "";
			for (int i = 0; i < table.Fields.Count; i++)
				if (table.Fields[i].Checked)
					fields += "[" + table.Name + "].[" + table.Fields[i].Name + "],";
			if (fields.Length > 0)
				fields = fields.Remove(fields.Length - 1, 1);
			SelectAllQueryText = "SELECT " + fields + " FROM [" + table.Name + "]";
			SelectCountQueryText = "SELECT Count(*) FROM [" + table.Name + "]";
			if (Database.DataProvider == DataProviderEnum.MySQL || Database.DataProvider == DataProviderEnum.Foxpro)
			{
				SelectAllQueryText = SelectAllQueryText.Replace("[", "").Replace("]", "");
				SelectCountQueryText = SelectCountQueryText.Replace("[", "").Replace("]", "");
			}
		}

		/// <summary>
		/// Opens the database and takes the names of the columns the source gives.
		/// </summary>
		public void Refresh()
		{
			Database.Open();
			fields = table.Fields.FindAll(delegate(Query.Field f) { return f.Checked; }).ConvertAll(delegate(Query.Field f) { return f.Name; }).ToArray();
		}

		public AdoDynamicTable GetTable()
		{
			Database.Open();
			RecordsetClass rs = new RecordsetClass();
			rs.CursorLocation = Database.GetCursorLocation();
			rs.Open(SelectAllQueryText, Database.cn, CursorTypeEnum.adOpenStatic, LockTypeEnum.adLockReadOnly, -1);
			return new AdoDynamicTable(rs);
		}

		/// <summary>
		/// Counts the rows by their check result code, one counter per sending result.
		/// </summary>
		public void GetDBStatistics()
		{
			statescnt = new int[StaticCommon.SendingResults.Count];
			try
			{
				string code = Database.GetCmdFieldName(fieldMappings["Code"].TableField);
				Database.Open();
				object affected;
				Recordset rs = Database.cn.Execute(string.Format("SELECT {1}, Count(*) FROM {0} GROUP BY {1}", Database.GetCmdTableName(table.Name), code), out affected, -1);
				for (; !rs.EOF; rs.MoveNext())
					statescnt[rs.Fields[0].Value == DBNull.Value ? 0 : Convert.ToInt32(rs.Fields[0].Value)] += Convert.ToInt32(rs.Fields[1].Value);
				Tools.Close(rs);
			}
			catch (Exception e)
			{
				ExMgr.Error(e);
			}
		}
	}
}
