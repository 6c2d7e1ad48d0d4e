using System;
using System.Drawing;
using System.Windows.Forms;

namespace Common
{
  /// <summary>
  /// Edits a POP3 account: server, port, SSL, user name, password, and whether the messages read
  /// stay on the server.
  /// </summary>
  public class AccountDlg : DialogBase
  {
    public TextBox textBoxHost = new TextBox();
    public NumericUpDown numericUpDownPort = new NumericUpDown();
    public CheckBox checkBoxSSL = new CheckBox();
    public TextBox textBoxUser = new TextBox();
    public TextBox textBoxPassword = new TextBox();
    public CheckBox checkBoxLeaveMessagesOnServer = new CheckBox();
    public Button buttonOK = new Button();
    private Button buttonCancel = new Button();

    public AccountDlg()
    {
      Text = "POP3 account";
      FormBorderStyle = FormBorderStyle.FixedDialog;
      MaximizeBox = MinimizeBox = ShowInTaskbar = false;
      StartPosition = FormStartPosition.CenterParent;
      ClientSize = new Size(320, 210);
      AddField(0, "Server:", textBoxHost);
      AddField(1, "Port:", numericUpDownPort);
      AddField(2, "User name:", textBoxUser);
      AddField(3, "Password:", textBoxPassword);
      AddField(4, "", checkBoxSSL);
      AddField(5, "", checkBoxLeaveMessagesOnServer);
      // Set before Open assigns Value: NumericUpDown throws on a Value above Maximum, and its
      // default Maximum of 100 would reject a port such as 110.
      numericUpDownPort.Maximum = 65535;
      textBoxPassword.PasswordChar = '*';
      checkBoxSSL.Text = "Use SSL";
      checkBoxLeaveMessagesOnServer.Text = "Leave messages on server";
      buttonOK.Text = "OK";
      buttonOK.DialogResult = DialogResult.OK;
      buttonOK.Location = new Point(152, 178);
      buttonCancel.Text = "Cancel";
      buttonCancel.DialogResult = DialogResult.Cancel;
      buttonCancel.Location = new Point(235, 178);
      Controls.Add(buttonOK);
      Controls.Add(buttonCancel);
      AcceptButton = buttonOK;
      CancelButton = buttonCancel;
    }

    private void AddField(int row, string caption, Control control)
    {
      Label label = new Label();
      label.Text = caption;
      // Rows are 27 pixels apart and each label sits 3 pixels below its control, so the texts line
      // up; row 5 puts the control at 147 to 167, clear of the buttons at 178.
      label.SetBounds(12, 15 + row * 27, 90, 20);
      control.SetBounds(105, 12 + row * 27, 200, 20);
      Controls.Add(label);
      Controls.Add(control);
    }

    /// <summary>
    /// The account changes only when the user presses OK.
    /// </summary>
    public DialogResult Open(Account account)
    {
      textBoxHost.Text = account.Host;
      // A port outside 0 to 65535 throws here, before the dialog shows.
      numericUpDownPort.Value = account.Port;
      checkBoxSSL.Checked = account.UseSSL;
      textBoxUser.Text = account.User;
      textBoxPassword.Text = account.Password;
      checkBoxLeaveMessagesOnServer.Checked = account.LeaveMessagesOnServer;
      // Both buttons carry a DialogResult, so either one closes the dialog and Escape gives
      // Cancel.
      DialogResult result = ShowDialog();
      if (result == DialogResult.OK)
      {
        account.Host = textBoxHost.Text;
        // The value is a whole number from 0 to 65535, so the cast to int loses nothing.
        account.Port = (int)numericUpDownPort.Value;
        account.UseSSL = checkBoxSSL.Checked;
        account.User = textBoxUser.Text;
        account.Password = textBoxPassword.Text;
        account.LeaveMessagesOnServer = checkBoxLeaveMessagesOnServer.Checked;
      }
      return result;
    }
  }
}
