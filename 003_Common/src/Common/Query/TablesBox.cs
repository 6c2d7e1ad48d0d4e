using System.Windows.Forms;

namespace Common.Query
{
	/// <summary>
	/// The tables of the query's database, the ones to query checked.
	/// </summary>
	public class TablesBox : UserControl
	{
		public CheckedListBox cbTables;
		private Query query;

		public TablesBox()
		{
			cbTables = new CheckedListBox();
			cbTables.Dock = DockStyle.Fill;
			cbTables.CheckOnClick = true;
			Controls.Add(cbTables);
		}

		public void InitializeQuery(Query query)
		{
			this.query = query;
		}

		public void Activate()
		{
			cbTables.Items.Clear();
			foreach (Table table in query.Tables)
				cbTables.Items.Add(table.Name, table.Checked);
		}
	}
}
