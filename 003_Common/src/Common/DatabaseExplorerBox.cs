using System;
using System.Windows.Forms;

namespace Common
{
	/// <summary>
	/// A database's tables, and the first rows of the one selected.
	/// </summary>
	public class DatabaseExplorerBox : UserControl
	{
		public static string WizardStepName = "Select table";
		public TablesBox tablesBox;
		private TableBox tableBox;
		private Database database;

		public DatabaseExplorerBox()
		{
			tablesBox = new TablesBox();
			tablesBox.Dock = DockStyle.Left;
			tablesBox.Width = 160;
			tableBox = new TableBox();
			tableBox.Dock = DockStyle.Fill;
			Controls.Add(tableBox);
			Controls.Add(tablesBox);
			tablesBox.listView.SelectedIndexChanged += delegate
			{
				if (tablesBox.SelectedTableName != null)
					tableBox.Open(database, tablesBox.SelectedTableName);
			};
		}

		/// <summary>
		/// Opens the database, if it is not yet, and lists its tables.
		/// </summary>
		public void Open(Database database)
		{
			this.database = database;
			database.Open();
			tablesBox.Open(database.GetTableNames());
		}
	}
}
