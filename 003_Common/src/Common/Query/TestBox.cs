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
			// A new table each time, so the columns of an earlier query do not remain; a caller
			// still holding the old dt keeps the old rows.
			dt = new DataTable();
			ADODB.Recordset rs = null;
			try
			{
				rs = query.GetThreadRecordset();
				Data.DBTools.Fill(dt, rs);
			}
			catch (Exception e)
			{
				// The grid then shows whatever was filled before the failure, possibly nothing.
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
