using System;
using System.Data;
using System.Windows.Forms;

namespace Common
{
	/// <summary>
	/// Shows the first rows of a table of a database.
	/// </summary>
	public class TableBox : UserControl
	{
		public DataTable dt = new DataTable();
		private DataGridView grid;

		public TableBox()
		{
			grid = new DataGridView();
			grid.Dock = DockStyle.Fill;
			grid.ReadOnly = true;
			grid.AllowUserToAddRows = false;
			Controls.Add(grid);
		}

		public void Open(Database database, string tableName)
		{
			// A new table each time, so the columns of an earlier table do not remain.
			dt = new DataTable();
			// Outside the try: a failure opening the recordset goes to the caller rather than to
			// the alert.
			ADODB.Recordset rs = database.GetTop100Recordset(tableName);
			try
			{
				Data.DBTools.Fill(dt, rs);
			}
			catch (Exception e)
			{
				ExMgr.Alert(e);
			}
			finally
			{
				Tools.Close(rs);
			}
			grid.DataSource = dt;
		}
	}
}
