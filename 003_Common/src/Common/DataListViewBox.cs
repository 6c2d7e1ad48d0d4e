/*
 * Shows a paged window of an AdoDynamicTable's records in a list view, with a side scroll bar and
 * first/previous/next/last buttons that choose which record starts the page. Bind stores the
 * table, sizes the page from the list view's height, builds one column per table field and loads
 * the first page. Every navigation handler sets the scroll bar value and calls LoadData, so that
 * value is the shared 1-based start position. Each list item keeps its row's MemFields in Tag,
 * which GetSelectedItems and Update read back.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using ADODBComponents;
using Common;
namespace Common
{
	public class DataListViewBox : System.Windows.Forms.UserControl
	{
		private DataListView listView;
		private System.Windows.Forms.Panel panelRight;
		public System.Windows.Forms.Button buttonLast;
		private System.Windows.Forms.ImageList imageList;
		public System.Windows.Forms.Button buttonPrevious;
		public System.Windows.Forms.VScrollBar vScrollBar;
		public System.Windows.Forms.Button buttonNext;
		public System.Windows.Forms.Button buttonFirst;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.ComponentModel.IContainer components;
		AdoDynamicTable table; //保存的记录在内存中
		public string IDField;
		public string StatusField;
		int state;//0 -not loaded, 1 - loaded, -1 - empty
		public delegateGetColor GetColor;
		public delegate Color delegateGetColor(int code);

		/// <summary>
		/// Rows per page, recomputed by CalcPageSize; LoadData reads at most this many records.
		/// </summary>
		private int pgsize = 1;
		private bool ResizeFlag;

		public DataListViewBox()
		{
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(DataListViewBox));
			this.listView = new DataListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.panelRight = new System.Windows.Forms.Panel();
			this.buttonNext = new System.Windows.Forms.Button();
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.buttonPrevious = new System.Windows.Forms.Button();
			this.vScrollBar = new System.Windows.Forms.VScrollBar();
			this.buttonFirst = new System.Windows.Forms.Button();
			this.buttonLast = new System.Windows.Forms.Button();
			this.panelRight.SuspendLayout();
			this.SuspendLayout();
			// 
			// listView
			// 
			this.listView.AllowColumnReorder = true;
			this.listView.AutoArrange = false;
			this.listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																					   this.columnHeader1});
			this.listView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listView.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.listView.FullRowSelect = true;
			this.listView.GridLines = true;
			this.listView.HideSelection = false;
			this.listView.LabelWrap = false;
			this.listView.Location = new System.Drawing.Point(0, 0);
			this.listView.Name = "listView";
			this.listView.Size = new System.Drawing.Size(410, 336);
			this.listView.TabIndex = 0;
			this.listView.View = System.Windows.Forms.View.List;
			this.listView.Resize += new System.EventHandler(this.listView_Resize);
			// 
			// columnHeader1
			// 
			this.columnHeader1.Width = 384;
			// 
			// panelRight
			// 
			this.panelRight.Controls.Add(this.buttonNext);
			this.panelRight.Controls.Add(this.buttonPrevious);
			this.panelRight.Controls.Add(this.vScrollBar);
			this.panelRight.Controls.Add(this.buttonFirst);
			this.panelRight.Controls.Add(this.buttonLast);
			this.panelRight.Dock = System.Windows.Forms.DockStyle.Right;
			this.panelRight.Location = new System.Drawing.Point(392, 0);
			this.panelRight.Name = "panelRight";
			this.panelRight.Size = new System.Drawing.Size(18, 336);
			this.panelRight.TabIndex = 1;
			// 
			// buttonNext
			// 
			this.buttonNext.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.buttonNext.Enabled = false;
			this.buttonNext.ImageIndex = 2;
			this.buttonNext.ImageList = this.imageList;
			this.buttonNext.Location = new System.Drawing.Point(0, 304);
			this.buttonNext.Name = "buttonNext";
			this.buttonNext.Size = new System.Drawing.Size(18, 16);
			this.buttonNext.TabIndex = 39;
			this.buttonNext.TabStop = false;
			this.buttonNext.Click += new System.EventHandler(this.buttonNext_Click);
			// 
			// imageList
			// 
			this.imageList.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// buttonPrevious
			// 
			this.buttonPrevious.Dock = System.Windows.Forms.DockStyle.Top;
			this.buttonPrevious.Enabled = false;
			this.buttonPrevious.ImageIndex = 1;
			this.buttonPrevious.ImageList = this.imageList;
			this.buttonPrevious.Location = new System.Drawing.Point(0, 16);
			this.buttonPrevious.Name = "buttonPrevious";
			this.buttonPrevious.Size = new System.Drawing.Size(18, 16);
			this.buttonPrevious.TabIndex = 37;
			this.buttonPrevious.TabStop = false;
			this.buttonPrevious.Click += new System.EventHandler(this.buttonPrevious_Click);
			// 
			// vScrollBar
			// 
			this.vScrollBar.Dock = System.Windows.Forms.DockStyle.Fill;
			this.vScrollBar.Enabled = false;
			this.vScrollBar.Location = new System.Drawing.Point(0, 16);
			this.vScrollBar.Maximum = 999999;
			this.vScrollBar.Name = "vScrollBar";
			this.vScrollBar.Size = new System.Drawing.Size(18, 304);
			this.vScrollBar.TabIndex = 36;
			this.vScrollBar.Scroll += new System.Windows.Forms.ScrollEventHandler(this.vScrollBar_Scroll);
			// 
			// buttonFirst
			// 
			this.buttonFirst.Dock = System.Windows.Forms.DockStyle.Top;
			this.buttonFirst.Enabled = false;
			this.buttonFirst.ImageIndex = 0;
			this.buttonFirst.ImageList = this.imageList;
			this.buttonFirst.Location = new System.Drawing.Point(0, 0);
			this.buttonFirst.Name = "buttonFirst";
			this.buttonFirst.Size = new System.Drawing.Size(18, 16);
			this.buttonFirst.TabIndex = 35;
			this.buttonFirst.TabStop = false;
			this.buttonFirst.Click += new System.EventHandler(this.buttonFirst_Click);
			// 
			// buttonLast
			// 
			this.buttonLast.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.buttonLast.Enabled = false;
			this.buttonLast.ImageIndex = 3;
			this.buttonLast.ImageList = this.imageList;
			this.buttonLast.Location = new System.Drawing.Point(0, 320);
			this.buttonLast.Name = "buttonLast";
			this.buttonLast.Size = new System.Drawing.Size(18, 16);
			this.buttonLast.TabIndex = 38;
			this.buttonLast.TabStop = false;
			this.buttonLast.Click += new System.EventHandler(this.buttonLast_Click);
			// 
			// DataListBox
			// 
			this.Controls.Add(this.panelRight);
			this.Controls.Add(this.listView);
			this.Name = "DataListBox";
			this.Size = new System.Drawing.Size(410, 336);
			this.panelRight.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		public void Bind(AdoDynamicTable table)
		{
			this.table = table;
			// An empty table makes CalcPageSize return false, so Bind leaves state, items and
			// buttons as they were.
			if (!CalcPageSize()) return;
			state = 1;
			listView.Items.Clear();
			InitColumns();

			LoadData();
				
			listView.Enabled = true;
			buttonLast.Enabled = true;
			buttonFirst.Enabled = true;
			vScrollBar.Enabled = true;
		}

		public void Unbind()
		{
            if ((table != null) && (table.State == (int)ADODB.ObjectStateEnum.adStateOpen))
				table.Close();
			listView.Items.Clear();
			listView.Enabled = false;
			buttonLast.Enabled = false;
			buttonFirst.Enabled = false;
			vScrollBar.Enabled = false;
			vScrollBar.Minimum = 0;
			vScrollBar.Maximum = 0;
			vScrollBar.Value = 0;
			state = 0;
		}

		/// <summary>
		/// Collects the IDField value from each selected item's tagged MemFields, in list order;
		/// with no selection the list is empty.
		/// </summary>
		public ArrayList GetSelectedItems()
		{
			ArrayList ret = new ArrayList();
			for(int i = 0; i < listView.Items.Count; i++)
			{
				if(listView.Items[i].Selected)
				{
					ret.Add(((MemFields)(listView.Items[i].Tag))[IDField].Value);
				}
			}
			return ret;
		}

		/// <summary>
		/// Each header text is a field name, and GetItem and SetItem look values up by that text,
		/// so headers must stay equal to field names.
		/// </summary>
		private void InitColumns()
		{
			listView.Columns.Clear();
			for(int i = 0; i < table.Fields.Count; i++)
			{
				listView.Columns.Add(table.Fields[i].Name, 200, HorizontalAlignment.Left);
			}
		}

		#region 视图刷新

		public bool LoadData()
		{
			if(table.Count==0) 
			{
				// ListView.Clear also removes the columns, so a later load needs InitColumns
				// again, as Bind does.
				listView.Clear();
				vScrollBar.Minimum = 0;
				vScrollBar.Maximum = 0;
				vScrollBar.Value = 0;
				return false;
			}
			// The scroll bar runs from 1, so its value is shifted down by one before being passed
			// to Move.
			table.Move(vScrollBar.Value-1);

			listView.BeginUpdate();
			int n;
			// Existing items are overwritten in place and new ones are added only past the current
			// count, so a page reuses its items; the loop stops early at the end of the table.
			for(n = 0; n < pgsize && !table.EOF; n++)
			{
				if(n >= listView.Items.Count)
				{
					Add(new MemFields(table.Fields));
				}
				else
				{
					SetItem(listView.Items[n], new MemFields(table.Fields));
				}
				table.MoveNext();
			}
			int nItemCount = listView.Items.Count;
			// Leftover items from a longer previous page are all removed at index p, because each
			// removal shifts the next item into that slot; e.g. 5 items and 3 rows read removes
			// index 3 twice.
			int p = n;
			for(; n < nItemCount; n++)	
				listView.Items.RemoveAt(p);					// do not remove, causes bugs if removed last item
			listView.EndUpdate();

			return true;
		}
		#endregion
		
		/// <summary>
		/// Builds an item from the trimmed field values in column order and keeps the MemFields
		/// object itself as the Tag.
		/// </summary>
		private ListViewItem GetItem(MemFields fields)
		{
			int colcount = listView.Columns.Count;
			string[] itemstr = new string[colcount];
			for(int i = 0; i < colcount; i++)
			{
				string fname = listView.Columns[i].Text;
				string value = fields[fname].Value.ToString();
				if(value == null) 
					itemstr[i] = String.Empty;
				else 
					itemstr[i] = value.Trim();
			}
			ListViewItem item = new ListViewItem(itemstr);
			item.Tag = fields;
			SetColor(item, fields);
			return item;
		}

		/// <summary>
		/// Without a GetColor delegate an item keeps its colour; otherwise the StatusField value is
		/// converted to int and mapped to a back colour.
		/// </summary>
		private void SetColor(ListViewItem item, MemFields fields)
		{
			if (GetColor!=null)
			{
				int code = Convert.ToInt32(fields[StatusField].Value);
				Color c=GetColor(code);
				if (c!=item.BackColor)
					item.BackColor = c;
			}
		}

		/// <summary>
		/// Writes each value both to the sub-item text and to the item's existing tagged MemFields,
		/// so GetSelectedItems and Update see the new values; the Tag object is kept, not replaced.
		/// </summary>
		private void SetItem(ListViewItem item, MemFields fields)
		{
			for (int i = 0; i < listView.Columns.Count; i++)
			{
				try
				{
					string fname = listView.Columns[i].Text;
					if (fields.ContainsField(fname))
					{
						string value = fields[fname].Value.ToString();
						item.SubItems[i].Text = value;
						((MemFields)item.Tag)[fname].Value = value;
						SetColor(item,fields);
					}
				}
				catch {/*有些字段可能已经不存在了可以不管了错误不处理*/}
			}
		}

		#region 添加代码
		public void Add(MemFields fields)
		{
			listView.Items.Add(GetItem(fields));
		}
		public void Update(MemFields newFields)
		{
			for(int i = 0; i < listView.Items.Count; i++)
			{
				MemFields fields = (MemFields) listView.Items[i].Tag;
				string email1 = fields["Email"].Value.ToString();
				string email2 = newFields["Email"].Value.ToString();
				if(email1 == email2)
				{
					SetItem(listView.Items[i], newFields);
					break;
				}
			}
		}
		public void Delete()
		{
		}
		public bool IsSelected()
		{
			return true;
		}
		#endregion

		#region 页面控制按钮

		private void vScrollBar_Scroll(object sender, ScrollEventArgs e)
		{
			vScrollBar.Value = e.NewValue;
			this.LoadData();
		}

		private void buttonFirst_Click(object sender, System.EventArgs e)
		{
			vScrollBar.Value = vScrollBar.Minimum;
			this.LoadData();
		}

		private void buttonLast_Click(object sender, System.EventArgs e)
		{
			vScrollBar.Value = vScrollBar.Maximum;
			this.LoadData();
		}

		private void buttonPrevious_Click(object sender, System.EventArgs e)
		{
			vScrollBar.Value -= 1;
			this.LoadData();
		}

		private void buttonNext_Click(object sender, System.EventArgs e)
		{
			vScrollBar.Value += 1;
			this.LoadData();
		}
		#endregion
		
		#region 显示范围控制

		/// <summary>
		/// Example: a client height of 336 and a font height of 14 give (336-4)/14-1 = 22 rows.
		/// With 100 records the scroll bar runs 1..79, so the last page starts at record 79 and
		/// shows 79..100. With 10 records the maximum is clamped to 1.
		/// </summary>
		public bool CalcPageSize()
		{
			pgsize = (this.listView.ClientSize.Height - 4)/listView.Font.Height - 1; //面板中可显示的行数 - 句柄区域高度/行高度-1

			if(table.Count < 1)
			{
				return false;				
			}
			vScrollBar.Minimum = 1;
			// A LargeChange of 1 lets the thumb reach Maximum itself, since the largest reachable
			// value is Maximum - LargeChange + 1.
			vScrollBar.LargeChange = 1;
			if(table.Count - pgsize + 1 > 0) 
				vScrollBar.Maximum = table.Count - pgsize + 1;
			else
				vScrollBar.Maximum = 1;
			return true;
		}
		//listview发生改变时触发，触发重新显示
		public void listView_Resize(object sender, System.EventArgs e)
		{
			// ResizeFlag stops a nested resize from running this handler again while it is still
			// at work.
			if (ResizeFlag) return;
			ResizeFlag = true;
			lock(this)
			{
				if(state == 0) 
				{
					ResizeFlag = false;
					return;
				}

				for(int i = 0; i < pgsize-1; i++)
				{
					if(!table.BOF)
						table.MovePrevious();
				}

				CalcPageSize();

				if(state == 1)
				{
					this.LoadData();
				}
			}

			ResizeFlag = false;
		}

		#endregion
	}
}
