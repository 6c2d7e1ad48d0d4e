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

		public MainForm()
		{
			treeView = new TreeView { Dock = DockStyle.Left, Width = 220, HideSelection = false };
			panelScreen = new Panel { Dock = DockStyle.Fill };
			Controls.Add(panelScreen);
			Controls.Add(treeView);
			Text = "Mailer";
			ClientSize = new System.Drawing.Size(900, 600);
		}
	}
}
