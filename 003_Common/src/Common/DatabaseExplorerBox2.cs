using System.Windows.Forms;

namespace Common
{
	/// <summary>
	/// The tables of an OleDb database (Database2).
	/// </summary>
	public class DatabaseExplorerBox2 : UserControl
	{
		public TablesBox tablesBox;

		public DatabaseExplorerBox2()
		{
			tablesBox = new TablesBox();
			tablesBox.Dock = DockStyle.Fill;
			Controls.Add(tablesBox);
		}

		public void Open(Database2 database)
		{
			tablesBox.Open(database.GetTableNames());
		}
	}
}
