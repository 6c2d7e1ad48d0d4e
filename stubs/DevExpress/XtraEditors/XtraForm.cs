// Stand-in for DevExpress.XtraEditors.XtraForm (DevExpress WinForms, not served here):
// a WinForms Form with an Appearance whose font and back colour it takes when shown.
using System;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraEditors
{
	public class XtraForm : Form
	{
		public AppearanceObject Appearance { get; } = new AppearanceObject();

		protected override void OnLoad(EventArgs e)
		{
			if (Appearance.Options.UseFont && Appearance.Font != null) Font = Appearance.Font;
			if (Appearance.Options.UseBackColor) BackColor = Appearance.BackColor;
			base.OnLoad(e);
		}
	}
}
