// Stand-in for the DevExpress.XtraBars items (DevExpress WinForms, not served here): each bar item
// shows as a ToolStrip button in a ribbon or a menu item in a popup menu, and raises ItemClick
// when clicked.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
	public enum BarButtonStyle { Default, Check, DropDown }

	public enum BarItemVisibility { Always, Never }

	public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

	public class ItemClickEventArgs : EventArgs
	{
		public ItemClickEventArgs(BarItem item, BarItemLink link)
		{
			Item = item;
			Link = link;
		}

		public BarItem Item { get; }
		public BarItemLink Link { get; }
	}

	public class BarItem : Component
	{
		readonly List<ToolStripItem> views = new List<ToolStripItem>();
		string caption, description;
		bool enabled = true;
		BarItemVisibility visibility;

		public int Id { get; set; }
		public string Name { get; set; }
		public string AccessibleName { get; set; }
		public string AccessibleDescription { get; set; }
		public Image LargeGlyph { get; set; }
		public event ItemClickEventHandler ItemClick;

		public string Caption
		{
			get { return caption; }
			set { caption = value; Update(); }
		}

		public string Description
		{
			get { return description; }
			set { description = value; Update(); }
		}

		public bool Enabled
		{
			get { return enabled; }
			set { enabled = value; Update(); }
		}

		public BarItemVisibility Visibility
		{
			get { return visibility; }
			set { visibility = value; Update(); }
		}

		// Makes the button (ribbon) or menu item (popup) that shows this item for a link.
		internal ToolStripItem CreateView(BarItemLink link, bool inMenu)
		{
			ToolStripItem v = CreateView(inMenu);
			if (!inMenu)
			{
				v.Image = LargeGlyph;
				v.TextImageRelation = TextImageRelation.ImageAboveText;
			}
			v.Tag = this;
			EventHandler click = delegate { OnClick(link); };
			if (v is ToolStripSplitButton split) split.ButtonClick += click;
			else if (!(v is ToolStripDropDownButton)) v.Click += click;
			views.Add(v);
			Update();
			return v;
		}

		internal void Release(ToolStripItem view)
		{
			views.Remove(view);
		}

		protected virtual ToolStripItem CreateView(bool inMenu)
		{
			return inMenu ? (ToolStripItem)new ToolStripMenuItem() : new ToolStripButton();
		}

		protected virtual void OnClick(BarItemLink link)
		{
			ItemClick?.Invoke(this, new ItemClickEventArgs(this, link));
		}

		protected virtual void Update()
		{
			foreach (ToolStripItem v in views)
			{
				v.Text = caption;
				v.ToolTipText = description;
				v.Enabled = enabled;
				v.Available = visibility != BarItemVisibility.Never;
			}
		}

		protected IEnumerable<ToolStripItem> Views
		{
			get { return views; }
		}
	}

	public class BarButtonItem : BarItem
	{
		public BarButtonStyle ButtonStyle { get; set; }
		public bool ActAsDropDown { get; set; }
		public PopupMenu DropDownControl { get; set; }

		protected override ToolStripItem CreateView(bool inMenu)
		{
			if (inMenu)
				return DropDownControl == null ? new ToolStripMenuItem() : new ToolStripMenuItem { DropDown = DropDownControl };
			if (DropDownControl != null && ButtonStyle == BarButtonStyle.DropDown)
				return ActAsDropDown ? (ToolStripItem)new ToolStripDropDownButton { DropDown = DropDownControl } : new ToolStripSplitButton { DropDown = DropDownControl };
			return new ToolStripButton { CheckOnClick = ButtonStyle == BarButtonStyle.Check };
		}
	}

	public class BarCheckItem : BarItem
	{
		bool check;

		public bool Checked
		{
			get { return check; }
			set { check = value; Update(); }
		}

		protected override void OnClick(BarItemLink link)
		{
			Checked = !Checked;
			base.OnClick(link);
		}

		protected override void Update()
		{
			base.Update();
			foreach (ToolStripItem v in Views)
			{
				if (v is ToolStripMenuItem m) m.Checked = check;
				else if (v is ToolStripButton b) b.Checked = check;
			}
		}
	}

	public class BarItemLink
	{
		public BarItemLink(BarItem item, bool beginGroup)
		{
			Item = item;
			BeginGroup = beginGroup;
		}

		public BarItem Item { get; }
		public bool BeginGroup { get; }
	}

	public class BarItemLinkCollection : Collection<BarItemLink>
	{
		internal Action Changed;

		protected override void InsertItem(int index, BarItemLink item)
		{
			base.InsertItem(index, item);
			Changed?.Invoke();
		}

		protected override void ClearItems()
		{
			base.ClearItems();
			Changed?.Invoke();
		}

		public BarItemLink Add(BarItem item)
		{
			return Add(item, false);
		}

		public BarItemLink Add(BarItem item, bool beginGroup)
		{
			BarItemLink link = new BarItemLink(item, beginGroup);
			Add(link);
			return link;
		}

		// Fills a ToolStrip's items with views of these links, a separator before each group.
		internal void Fill(ToolStripItemCollection items, bool inMenu)
		{
			foreach (BarItemLink link in this)
			{
				if (link.BeginGroup && items.Count > 0) items.Add(new ToolStripSeparator());
				items.Add(link.Item.CreateView(link, inMenu));
			}
		}
	}
}
