using System;
using System.Drawing;
using System.Windows.Forms;

namespace Common
{
  /// <summary>
  /// Imports the POP3 accounts of Outlook and Outlook Express: the user ticks the ones to add.
  /// </summary>
  public class ImportAccountsWizard : DialogBase
  {
    public CheckedListBox checkedListBoxAccounts = new CheckedListBox();
    public Button buttonOK = new Button();
    private Button buttonCancel = new Button();

    public ImportAccountsWizard()
    {
      Text = "Import Accounts Wizard";
      FormBorderStyle = FormBorderStyle.FixedDialog;
      MaximizeBox = MinimizeBox = ShowInTaskbar = false;
      StartPosition = FormStartPosition.CenterParent;
      ClientSize = new Size(320, 210);
      checkedListBoxAccounts.SetBounds(12, 12, 296, 150);
      checkedListBoxAccounts.CheckOnClick = true;
      buttonOK.Text = "Import";
      buttonOK.DialogResult = DialogResult.OK;
      buttonOK.Location = new Point(152, 178);
      buttonCancel.Text = "Cancel";
      buttonCancel.DialogResult = DialogResult.Cancel;
      buttonCancel.Location = new Point(235, 178);
      Controls.Add(checkedListBoxAccounts);
      Controls.Add(buttonOK);
      Controls.Add(buttonCancel);
      AcceptButton = buttonOK;
      CancelButton = buttonCancel;
    }

    public void Open(Accounts accounts)
    {
      Accounts found = OutlookAccounts.GetAccounts();
      for (int i = 0; i < found.Count; i++)
        checkedListBoxAccounts.Items.Add(found[i].User + "@" + found[i].Host, true);
      if (ShowDialog() != DialogResult.OK) return;
      // Items were added in the order of found and the list is not sorted, so a checked index is
      // also an index into found.
      foreach (int index in checkedListBoxAccounts.CheckedIndices)
        accounts.Add(found[index]);
    }
  }
}
