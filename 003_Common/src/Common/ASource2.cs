using System;
using System.Data;
using System.Data.OleDb;

namespace Common
{
	/// <summary>
	/// Base of the OleDb recipient sources: a named source on a Database2 whose subclass builds
	/// the SELECT texts; Refresh reads the first rows and the count through them.
	/// </summary>
	[Serializable]
	public abstract class ASource2
	{
		public string Name = "";
		public Database2 Database;
		public string SelectAllQueryText = "";
		public string SelectTop100QueryText = "";
		public string SelectCountQueryText = "";
		[NonSerialized]
		public DataTable DataTableTop100;
		[NonSerialized]
		public int Count;

		public virtual void CreateSqlText()
		{
		}

		public virtual void CreateSqlText2(string dynamicSql = "")
		{
		}

		public virtual void CreateSqlText3()
		{
		}

		public void Refresh()
		{
			try
			{
				Database.Open();
				DataTable table = new DataTable();
				using (OleDbDataAdapter adapter = new OleDbDataAdapter(SelectTop100QueryText, Database.cn))
					adapter.Fill(table);
				DataTableTop100 = table;
				GetCount(SelectCountQueryText);
			}
			catch (Exception e)
			{
				ExMgr.Alert(e);
			}
		}

		public void GetCount(string sql)
		{
			using (OleDbCommand cmd = new OleDbCommand(sql, Database.cn))
				Count = Convert.ToInt32(cmd.ExecuteScalar());
		}
	}
}
