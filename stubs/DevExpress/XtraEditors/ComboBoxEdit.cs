// Stand-in for DevExpress.XtraEditors.ComboBoxEdit (DevExpress WinForms, not served here):
// a WinForms ComboBox whose Properties hold its items and whether the text can be typed.
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
	public class ComboBoxEdit : ComboBox
	{
		public RepositoryItemComboBox Properties { get; }

		public ComboBoxEdit()
		{
			Properties = new RepositoryItemComboBox(this);
		}
	}
}
