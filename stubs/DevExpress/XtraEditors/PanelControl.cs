// Stand-in for DevExpress.XtraEditors.LabelControl, PanelControl and GroupControl (DevExpress WinForms,
// not served here): a WinForms Label, a bordered Panel and a GroupBox.
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
	public class LabelControl : Label
	{
	}

	public class PanelControl : Panel, ISupportInitialize
	{
		public PanelControl()
		{
			BorderStyle = BorderStyle.FixedSingle;
		}

		void ISupportInitialize.BeginInit() { }
		void ISupportInitialize.EndInit() { }
	}

	public class GroupControl : GroupBox, ISupportInitialize
	{
		void ISupportInitialize.BeginInit() { }
		void ISupportInitialize.EndInit() { }
	}
}
