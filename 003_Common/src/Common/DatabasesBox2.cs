using System.Windows.Forms;

namespace Common
{
	/// <summary>
	/// The OleDb database connections (Databases2), with New through the DatabaseWizard2.
	/// </summary>
	public class DatabasesBox2 : UserControl
	{
		public ListView listView;
		public DatabaseWizard2 DatabaseWizard = new DatabaseWizard2();
		private Databases2 databases;

		public DatabasesBox2()
		{
			listView = new ListView();
			listView.Dock = DockStyle.Fill;
			listView.View = View.Details;
			listView.FullRowSelect = true;
			listView.HideSelection = false;
			listView.MultiSelect = false;
			listView.Columns.Add("Name", 200);
			listView.Columns.Add("Status", 60);
			Button buttonNew = new Button();
			buttonNew.Text = "New...";
			// The Fill list goes in first, so the bottom button is laid out before it.
			buttonNew.Dock = DockStyle.Bottom;
			buttonNew.Click += delegate
			{
				// Works on the field set by Open, which must have run first.
				Database2 db = new Database2();
				if (DatabaseWizard.New(db, databases) == DialogResult.OK)
				{
					databases.Add(db);
					Open(databases);
				}
			};
			Controls.Add(listView);
			Controls.Add(buttonNew);
		}

		public string SelectedListViewItem
		{
			get { return listView.SelectedItems.Count > 0 ? listView.SelectedItems[0].Text : null; }
		}

		public void Open(Databases2 databases)
		{
			this.databases = databases;
			listView.Items.Clear();
			for (int i = 0; i < databases.Count; i++)
				listView.Items.Add(new ListViewItem(new string[] { databases[i].Name, databases[i].StatusName }));
		}

		public void SelectDatabase(string name)
		{
			foreach (ListViewItem item in listView.Items)
				item.Selected = item.Text == name;
		}
	}
}
