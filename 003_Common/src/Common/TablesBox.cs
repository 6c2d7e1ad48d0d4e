using System.Windows.Forms;

namespace Common
{
	/// <summary>
	/// The list of a database's tables, as the explorer boxes show it.
	/// </summary>
	public class TablesBox : UserControl
	{
		public ListView listView;

		public TablesBox()
		{
			listView = new ListView();
			listView.Dock = DockStyle.Fill;
			listView.View = View.Details;
			listView.FullRowSelect = true;
			listView.HideSelection = false;
			listView.MultiSelect = false;
			listView.Columns.Add("Table", 200);
			Controls.Add(listView);
		}

		/// <summary>
		/// The selected table's name, or null.
		/// </summary>
		public string SelectedTableName
		{
			get { return listView.SelectedItems.Count > 0 ? listView.SelectedItems[0].Text : null; }
		}

		public void Open(string[] tableNames)
		{
			listView.Items.Clear();
			foreach (string name in tableNames)
				listView.Items.Add(name);
			if (listView.Items.Count > 0)
				listView.Items[0].Selected = true;
		}
	}
}
