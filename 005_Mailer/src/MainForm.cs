using System;
using System.Windows.Forms;

namespace Mailer
{
	/// <summary>
	/// The Mailer's main window: a navigation tree on the left, the selected screen on the right.
	/// </summary>
	public class MainForm : Form
	{
		public TreeView treeView;
		public Panel panelScreen;
		public ContactLists.ContactListsBox contactListsBox;

		public MainForm()
		{
			treeView = new TreeView { Dock = DockStyle.Left, Width = 220, HideSelection = false };
			panelScreen = new Panel { Dock = DockStyle.Fill };
			Controls.Add(panelScreen);
			Controls.Add(treeView);
			contactListsBox = new ContactLists.ContactListsBox { Dock = DockStyle.Fill };
			m.Lists.ContactListsBox = contactListsBox;
			contactListsBox.Bind(m.Lists);
			treeView.Nodes.Add("Contact lists");
			treeView.AfterSelect += delegate
			{
				panelScreen.Controls.Clear();
				if (treeView.SelectedNode.Text == "Contact lists")
					panelScreen.Controls.Add(contactListsBox);
			};
			Text = "Mailer";
			ClientSize = new System.Drawing.Size(900, 600);
		}
	}
}
