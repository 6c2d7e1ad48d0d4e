using System.Windows.Forms;

namespace Mailer
{
	/// <summary>
	/// Asks whether a saved report holds only the e-mail addresses or every field.
	/// </summary>
	public class SaveOptionsDlg : Form
	{
		private RadioButton radioButtonEmail;
		private RadioButton radioButtonAll;

		public bool saveOnlyEmail
		{
			// True by default; radio buttons on the same form exclude each other, so exactly one
			// is checked.
			get { return radioButtonEmail.Checked; }
		}

		public SaveOptionsDlg()
		{
			radioButtonEmail = new RadioButton();
			radioButtonEmail.Text = "Save only e-mail addresses";
			radioButtonEmail.SetBounds(12, 12, 260, 20);
			radioButtonEmail.Checked = true;
			radioButtonAll = new RadioButton();
			radioButtonAll.Text = "Save all fields";
			radioButtonAll.SetBounds(12, 36, 260, 20);
			Button buttonOK = new Button();
			buttonOK.Text = "OK";
			// OK closes the dialog without a handler; read saveOnlyEmail after ShowDialog returns
			// OK.
			buttonOK.DialogResult = DialogResult.OK;
			buttonOK.SetBounds(116, 68, 75, 23);
			Button buttonCancel = new Button();
			buttonCancel.Text = "Cancel";
			buttonCancel.DialogResult = DialogResult.Cancel;
			buttonCancel.SetBounds(197, 68, 75, 23);
			Controls.AddRange(new Control[] { radioButtonEmail, radioButtonAll, buttonOK, buttonCancel });
			AcceptButton = buttonOK;
			CancelButton = buttonCancel;
			Text = "Save";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new System.Drawing.Size(284, 103);
		}
	}
}
