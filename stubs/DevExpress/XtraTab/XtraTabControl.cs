// Stand-in for DevExpress.XtraTab.XtraTabControl and XtraTabPage (DevExpress WinForms, not served here):
// a WinForms TabControl and TabPage; a page that is not PageVisible leaves its tab control.
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraTab
{
	public class XtraTabControl : TabControl, ISupportInitialize
	{
		XtraTabPage selected;
		object images;

		public XtraTabPage SelectedTabPage
		{
			get { return SelectedTab as XtraTabPage; }
			set
			{
				selected = value;
				if (TabPages.Contains(value)) SelectedTab = value;
			}
		}

		public object Images
		{
			get { return images; }
			// Only an ImageList shows tab images here; DevExpress also takes its image
			// collections.
			set { images = value; ImageList = value as ImageList; }
		}

		protected override void OnCreateControl()
		{
			base.OnCreateControl();
			if (selected != null && TabPages.Contains(selected)) SelectedTab = selected;
		}

		void ISupportInitialize.BeginInit() { }
		void ISupportInitialize.EndInit() { }
	}

	public class XtraTabPage : TabPage
	{
		bool visible = true;
		TabControl owner;
		int index;

		public bool PageVisible
		{
			get { return visible; }
			set
			{
				if (value == visible) return;
				visible = value;
				if (!value && Parent is TabControl tabs)
				{
					owner = tabs;
					index = tabs.TabPages.IndexOf(this);
					tabs.TabPages.Remove(this);
				}
				else if (value && owner != null)
					owner.TabPages.Insert(System.Math.Min(index, owner.TabPages.Count), this);
			}
		}
	}
}
