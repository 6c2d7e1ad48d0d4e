// Stand-in for DevExpress.XtraBars.BarStaticItem (DevExpress WinForms, not served here): a caption
// shown as a label in a status bar.
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
	public class BarStaticItem : BarItem
	{
		protected override ToolStripItem CreateView(bool inMenu)
		{
			return new ToolStripStatusLabel();
		}
	}
}
