using System.Windows.Forms;

namespace Common
{
	/// <summary>
	/// The old name, and a box for the new one.
	/// </summary>
	public class RenameBox : UserControl
	{
		private Label labelOldName;
		private TextBox textBoxNewName;

		public RenameBox()
		{
			Label labelNew = new Label();
			labelNew.Text = "New name:";
			labelNew.SetBounds(8, 32, 80, 16);
			labelOldName = new Label();
			labelOldName.SetBounds(8, 8, 300, 16);
			textBoxNewName = new TextBox();
			textBoxNewName.SetBounds(8, 50, 300, 20);
			// Anchored right, so the box widens with the control.
			textBoxNewName.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
			Controls.AddRange(new Control[] { labelOldName, labelNew, textBoxNewName });
		}

		public string OldName
		{
			// Write-only; sets the label to, for example, "Old name: Orders".
			set { labelOldName.Text = "Old name: " + value; }
		}

		public string NewName
		{
			get { return textBoxNewName.Text; }
			set { textBoxNewName.Text = value; }
		}
	}
}
