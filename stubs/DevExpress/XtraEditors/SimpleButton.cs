// Stand-in for DevExpress.XtraEditors.SimpleButton (DevExpress WinForms, not served here):
// a WinForms Button with an Appearance whose back colour and image it takes when shown.
using System;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraEditors
{
	public class SimpleButton : Button
	{
		public AppearanceObject Appearance { get; } = new AppearanceObject();

		protected override void OnCreateControl()
		{
			if (Appearance.Options.UseBackColor) BackColor = Appearance.BackColor;
			if (Appearance.Image != null) Image = Appearance.Image;
			base.OnCreateControl();
		}
	}
}
