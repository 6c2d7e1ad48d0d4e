// Stand-in for DevExpress.XtraBars.PopupMenu (DevExpress WinForms, not served here): a ContextMenuStrip
// showing its item links as menu items; it raises Popup as it opens.
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraBars.Ribbon;

namespace DevExpress.XtraBars
{
	public class PopupMenu : ContextMenuStrip, ISupportInitialize
	{
		public PopupMenu()
		{
			ItemLinks.Changed = Fill;
		}

		public PopupMenu(IContainer container) : base(container)
		{
			ItemLinks.Changed = Fill;
		}

		public BarItemLinkCollection ItemLinks { get; } = new BarItemLinkCollection();
		public RibbonControl Ribbon { get; set; }
		public event EventHandler Popup;

		protected override void OnOpening(CancelEventArgs e)
		{
			Popup?.Invoke(this, EventArgs.Empty);
			e.Cancel = Items.Count == 0;
			base.OnOpening(e);
		}

		void Fill()
		{
			foreach (ToolStripItem v in Items)
				(v.Tag as BarItem)?.Release(v);
			Items.Clear();
			ItemLinks.Fill(Items, true);
		}

		void ISupportInitialize.BeginInit() { }
		void ISupportInitialize.EndInit() { }
	}
}
