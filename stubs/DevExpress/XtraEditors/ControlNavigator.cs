// Stand-in for the embedded navigator of a DevExpress grid (DevExpress WinForms, not served here):
// its look as the designer sets it; it is not shown.
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraEditors
{
	public enum NavigatorButtonsTextLocation { None }

	public class ControlNavigator
	{
		public string AccessibleDescription { get; set; }
		public string AccessibleName { get; set; }
		public DefaultBoolean AllowHtmlTextInToolTip { get; set; }
		public AnchorStyles Anchor { get; set; }
		public Image BackgroundImage { get; set; }
		public ImageLayout BackgroundImageLayout { get; set; }
		public ImeMode ImeMode { get; set; }
		public NavigatorButtonsTextLocation TextLocation { get; set; }
		public string ToolTip { get; set; }
		public ToolTipIconType ToolTipIconType { get; set; }
		public string ToolTipTitle { get; set; }
	}
}
