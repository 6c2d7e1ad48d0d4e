using System;
using System.Data;
using System.Windows.Forms;

namespace Common.Query
{
	/// <summary>
	/// The rows that the query gives.
	/// </summary>
	public class TestBox : UserControl
	{
		public DataTable dt = new DataTable();
		private DataGridView grid;
		private Query query;

		public TestBox()
		{
			grid = new DataGridView();
			grid.Dock = DockStyle.Fill;
			grid.ReadOnly = true;
			grid.AllowUserToAddRows = false;
			Controls.Add(grid);
		}

		public void InitializeQuery(Query query)
		{
			this.query = query;
		}

		public void Activate()
		{
			dt = new DataTable();
			ADODB.Recordset rs = null;
			try
			{
				rs = query.GetThreadRecordset();
				for (int i = 0; i < rs.Fields.Count; i++)
					dt.Columns.Add(rs.Fields[i].Name);
				for (; !rs.EOF; rs.MoveNext())
				{
					object[] row = new object[rs.Fields.Count];
					for (int i = 0; i < row.Length; i++)
						row[i] = rs.Fields[i].Value;
					dt.Rows.Add(row);
				}
			}
			catch (Exception e)
			{
				Dialogs.Warning(e.Message);
			}
			finally
			{
				Tools.Close(rs);
			}
			grid.DataSource = dt;
		}
	}
}
