using System;
using System.Windows.Forms;
using Common.Properties;

namespace Common
{
	/// <summary>
	/// The database connections, with New, Edit and Remove through the DatabaseWizard.
	/// </summary>
	public class DatabasesBox : UserControl
	{
		/// <summary>
		/// Read once, when the class is first used, in the UI culture of that moment.
		/// </summary>
		public static string WizardStepName = messages.Select_database;
		public static string WizardStepDescription = messages.Please_select_database_or_create_a_new_one;
		public ListView listView;
		public DatabaseWizard DatabaseWizard = new DatabaseWizard();
		protected Button buttonNew;
		protected Button buttonEdit;
		protected Button buttonRemove;
		protected Databases databases;

		public DatabasesBox()
		{
			listView = new ListView();
			listView.Dock = DockStyle.Fill;
			listView.View = View.Details;
			listView.FullRowSelect = true;
			// Keeps the selection visible while a button or the wizard has focus.
			listView.HideSelection = false;
			listView.MultiSelect = false;
			listView.Columns.Add("Name", 200);
			listView.Columns.Add("Provider", 80);
			listView.Columns.Add("Status", 60);
			FlowLayoutPanel buttons = new FlowLayoutPanel();
			buttons.Dock = DockStyle.Right;
			buttons.Width = 90;
			buttonNew = new Button();
			buttonNew.Text = "New...";
			buttonNew.Click += delegate { New(); };
			buttonEdit = new Button();
			buttonEdit.Text = "Edit...";
			buttonEdit.Click += delegate { Edit(); };
			buttonRemove = new Button();
			buttonRemove.Text = "Remove";
			buttonRemove.Click += delegate { Remove(); };
			buttons.Controls.AddRange(new Control[] { buttonNew, buttonEdit, buttonRemove });
			Controls.Add(listView);
			// The Fill control goes in first: docking lays out from the last control, so the
			// buttons take the right edge and the list fills what is left.
			Controls.Add(buttons);
		}

		/// <summary>
		/// The name of the selected connection, or null.
		/// </summary>
		public string SelectedListViewItem
		{
			get { return listView.SelectedItems.Count > 0 ? listView.SelectedItems[0].Text : null; }
		}

		public virtual void Open(Databases databases)
		{
			// New, Edit and Remove work on this reference, so Open must run before any button is
			// used.
			this.databases = databases;
			listView.Items.Clear();
			for (int i = 0; i < databases.Count; i++)
			{
				Database db = databases[i];
				listView.Items.Add(new ListViewItem(new string[] { db.Name, db.DataProvider.ToString(), db.StatusName }));
			}
		}

		public void SelectDatabase(string name)
		{
			foreach (ListViewItem item in listView.Items)
				item.Selected = item.Text == name;
		}

		private void New()
		{
			try
			{
				Database db = new Database();
				if (DatabaseWizard.New(db, databases) == DialogResult.OK)
				{
					databases.Add(db);
					// The items are rebuilt, so the new entry is selected again by its name.
					Open(databases);
					SelectDatabase(db.Name);
				}
			}
			catch (Exception e)
			{
				// A failure in the wizard is reported instead of leaving the click handler.
				ExMgr.Error(e);
			}
		}

		/// <summary>
		/// The wizard edits a copy, which replaces the connection on OK.
		/// </summary>
		private void Edit()
		{
			try
			{
				string name = SelectedListViewItem;
				if (name == null)
					return;
				Database db = databases[name].Clone();
				if (DatabaseWizard.Edit(db, databases) == DialogResult.OK)
				{
					databases[name] = db;
					Open(databases);
					SelectDatabase(name);
				}
			}
			catch (Exception e)
			{
				ExMgr.Error(e);
			}
		}

		private void Remove()
		{
			string name = SelectedListViewItem;
			if (name == null)
				return;
			// isUsed is optional; when it is not set, any connection can be removed.
			if (databases.isUsed != null && databases.isUsed(name))
			{
				Dialogs.Warning(messages.Can_t_remove__data_source_is_currently_in_use_);
				return;
			}
			// Asked only after the in-use check, so the user is never asked about one that cannot
			// go.
			if (Dialogs.Confirm() != DialogResult.OK)
				return;
			databases.Remove(name);
			Open(databases);
		}
	}
}
