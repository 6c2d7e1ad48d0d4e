using System;
using System.Drawing;
using System.Windows.Forms;

namespace Common
{
	/// <summary>
	/// Shows the full details of an exception (type, message, stack and inner exceptions).
	/// </summary>
	public class ExceptionDlg : Form
	{
		private TextBox textBoxDetails;
		private Button buttonClose;

		public ExceptionDlg()
		{
			textBoxDetails = new TextBox();
			buttonClose = new Button();
			textBoxDetails.Multiline = true;
			textBoxDetails.ReadOnly = true;
			textBoxDetails.ScrollBars = ScrollBars.Both;
			textBoxDetails.WordWrap = false;
			textBoxDetails.Dock = DockStyle.Fill;
			buttonClose.Text = "Close";
			buttonClose.Dock = DockStyle.Bottom;
			buttonClose.DialogResult = DialogResult.OK;
			// The Fill text box goes in first, so the bottom button is laid out before it.
			Controls.Add(textBoxDetails);
			Controls.Add(buttonClose);
			AcceptButton = buttonClose;
			ClientSize = new Size(560, 320);
			Text = "Exception details";
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
		}

		public void Open(Exception e)
		{
			// Turning every CRLF into LF first, then every LF into CRLF, leaves only CRLF breaks,
			// which the TextBox needs: "a\nb\r\nc" becomes "a\r\nb\r\nc", where one step alone
			// would give "\r\r\n".
			textBoxDetails.Text = e == null ? "" : e.ToString().Replace("\r\n", "\n").Replace("\n", "\r\n");
			ShowDialog();
			Close();
		}
	}
}
