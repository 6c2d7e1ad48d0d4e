// Stand-in for DevExpress.XtraEditors.TextEdit and MemoEdit (DevExpress WinForms, not served here):
// WinForms TextBoxes (MemoEdit multiline) whose Properties set their read-only state.
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
	public class TextEdit : TextBox
	{
		public RepositoryItemTextEdit Properties { get; }

		public TextEdit()
		{
			Properties = new RepositoryItemTextEdit(this);
		}
	}

	public class MemoEdit : TextEdit
	{
		public MemoEdit()
		{
			Multiline = true;
			ScrollBars = ScrollBars.Vertical;
		}
	}
}
