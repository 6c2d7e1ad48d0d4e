// Stand-in for DevExpress.XtraEditors.RadioGroup (DevExpress WinForms, not served here):
// a bordered Panel showing one RadioButton per item of Properties.Items; SelectedIndex is the checked one.
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
	public class RadioGroup : Panel
	{
		public RepositoryItemRadioGroup Properties { get; }

		public RadioGroup()
		{
			BorderStyle = BorderStyle.FixedSingle;
			Properties = new RepositoryItemRadioGroup(this);
		}

		public int SelectedIndex
		{
			get
			{
				for (int i = 0; i < Controls.Count; i++)
					if (((RadioButton)Controls[i]).Checked) return i;
				return -1;
			}
			set
			{
				for (int i = 0; i < Controls.Count; i++)
					((RadioButton)Controls[i]).Checked = i == value;
			}
		}

		internal void AddItem(RadioGroupItem item)
		{
			int n = Controls.Count;
			Controls.Add(new RadioButton { Text = item.Description, Tag = item.Value, AutoSize = true, Location = new System.Drawing.Point(8, 6 + n * 22) });
		}
	}
}
