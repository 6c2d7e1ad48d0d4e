using System.Windows.Forms;

namespace Mailer.OptInForm
{
	/// <summary>
	/// The generated code of an opt-in form in a dialog of its own, with a button copying it.
	/// </summary>
	public class OptInGenerationDlg : Common.DialogBase
	{
		public OptInGenerationBox optInGenerationBox = new OptInGenerationBox();
		private Button buttonCopy = new Button();
		private Button buttonClose = new Button();

		public OptInGenerationDlg()
		{
			Panel panelButtons = new Panel { Dock = DockStyle.Bottom, Height = 36 };
			buttonCopy.Text = "Copy";
			buttonCopy.SetBounds( 8, 6, 80, 24 );
			// Copies the code as it stands in the box, including any edits.
			buttonCopy.Click += delegate { Clipboard.SetText( optInGenerationBox.textBoxCode.Text ); };
			buttonClose.Text = "Close";
			buttonClose.SetBounds( 96, 6, 80, 24 );
			// Both the Close button and Escape end the dialog with Cancel.
			buttonClose.DialogResult = DialogResult.Cancel;
			panelButtons.Controls.AddRange( new Control[] { buttonCopy, buttonClose } );
			optInGenerationBox.Dock = DockStyle.Fill;
			// The box is added before the button panel, so the panel docks at the bottom first and
			// the box fills the rest.
			Controls.Add( optInGenerationBox );
			Controls.Add( panelButtons );
			CancelButton = buttonClose;
			Text = Properties.messages.HTML_code_generation;
			ClientSize = new System.Drawing.Size( 600, 400 );
			StartPosition = FormStartPosition.CenterParent;
		}

		public void Open( OptInItem optInItem, OptInGenerationType optInGenerationType )
		{
			optInGenerationBox.Open( optInItem, optInGenerationType );
			// The dialog is modal and returns when it is closed.
			ShowDialog();
		}
	}
}
