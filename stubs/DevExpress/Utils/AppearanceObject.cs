// Stand-in for DevExpress.Utils.AppearanceObject (DevExpress WinForms, not served here):
// the look that a control's Appearance holds; the control applies what is set.
using System.Drawing;
using System.Drawing.Drawing2D;

namespace DevExpress.Utils
{
	public class AppearanceObject
	{
		public AppearanceOptions Options { get; } = new AppearanceOptions();
		public Font Font { get; set; }
		public Color BackColor { get; set; }
		public Color ForeColor { get; set; }
		public LinearGradientMode GradientMode { get; set; }
		public Image Image { get; set; }
	}

	public class AppearanceOptions
	{
		public bool UseFont { get; set; }
		public bool UseBackColor { get; set; }
		public bool UseForeColor { get; set; }
	}
}
