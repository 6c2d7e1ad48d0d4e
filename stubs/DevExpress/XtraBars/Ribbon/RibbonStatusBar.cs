// Stand-in for DevExpress.XtraBars.Ribbon.RibbonStatusBar (DevExpress WinForms, not served here): a
// StatusStrip showing its item links.
using System.Windows.Forms;

namespace DevExpress.XtraBars.Ribbon
{
	public class RibbonStatusBar : StatusStrip
	{
		public RibbonStatusBar()
		{
			ItemLinks.Changed = delegate
			{
				Items.Clear();
				ItemLinks.Fill(Items, false);
			};
		}

		public BarItemLinkCollection ItemLinks { get; } = new BarItemLinkCollection();
	}
}
