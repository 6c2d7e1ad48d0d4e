// Stand-in for DevExpress.XtraBars.Ribbon (DevExpress WinForms, not served here): the ribbon is a
// ToolStrip showing the groups of its selected page (the first one if none is set) as large
// buttons, a separator between groups.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraBars.Ribbon
{
	public enum ShowPageHeadersMode { Default, Show, Hide }

	public enum RibbonQuickAccessToolbarLocation { Default, Above, Below, Hidden }

	public class RibbonControl : ToolStrip, ISupportInitialize
	{
		RibbonPage selectedPage;

		public RibbonControl()
		{
			Dock = DockStyle.Top;
			GripStyle = ToolStripGripStyle.Hidden;
			ImageScalingSize = new Size(32, 32);
			// Buttons that do not fit wrap to a second row, as Mono paints overflowed items over the first ones.
			LayoutStyle = ToolStripLayoutStyle.Flow;
		}

		public BarButtonItem ExpandCollapseItem { get; } = new BarButtonItem();
		public new List<BarItem> Items { get; } = new List<BarItem>();
		public List<RibbonPage> Pages { get; } = new List<RibbonPage>();
		public int MaxItemId { get; set; }
		public ShowPageHeadersMode ShowPageHeadersMode { get; set; }
		public RibbonQuickAccessToolbarLocation ToolbarLocation { get; set; }
		public Image ApplicationIcon { get; set; }

		public RibbonPage SelectedPage
		{
			get { return selectedPage; }
			set { selectedPage = value; Build(); }
		}

		void Build()
		{
			foreach (ToolStripItem v in base.Items)
				(v.Tag as BarItem)?.Release(v);
			base.Items.Clear();
			RibbonPage page = selectedPage ?? (Pages.Count > 0 ? Pages[0] : null);
			if (page == null) return;
			foreach (RibbonPageGroup group in page.Groups)
			{
				if (base.Items.Count > 0) base.Items.Add(new ToolStripSeparator());
				group.ItemLinks.Fill(base.Items, false);
			}
			// Tall enough for a large glyph above its caption (a ToolStrip under Mono does not grow to its buttons).
			AutoSize = false;
			Height = ImageScalingSize.Height + Font.Height + 12;
		}

		protected override void OnLayout(LayoutEventArgs e)
		{
			base.OnLayout(e);
			int bottom = 0;
			foreach (ToolStripItem v in base.Items)
				if (v.Available) bottom = Math.Max(bottom, v.Bounds.Bottom);
			if (bottom > 0 && Height != bottom + Padding.Bottom + 2)
				Height = bottom + Padding.Bottom + 2;
		}

		void ISupportInitialize.BeginInit() { }

		void ISupportInitialize.EndInit()
		{
			Build();
		}
	}

	public class RibbonPage : Component
	{
		public string Name { get; set; }
		public List<RibbonPageGroup> Groups { get; } = new List<RibbonPageGroup>();
	}

	public class RibbonPageGroup : Component
	{
		public string Name { get; set; }
		public bool ShowCaptionButton { get; set; }
		public BarItemLinkCollection ItemLinks { get; } = new BarItemLinkCollection();
	}
}
