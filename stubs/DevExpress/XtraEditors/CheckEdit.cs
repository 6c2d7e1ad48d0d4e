// Stand-in for DevExpress.XtraEditors.CheckEdit (DevExpress WinForms, not served here):
// a WinForms CheckBox whose Properties.Caption is its text and EditValue its state.
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
	public class CheckEdit : CheckBox
	{
		public RepositoryItemCheckEdit Properties { get; }

		public CheckEdit()
		{
			Properties = new RepositoryItemCheckEdit(this);
		}

		public object EditValue
		{
			get { return Checked; }
			set { Checked = Convert.ToBoolean(value); }
		}
	}
}
