/*
 * Shows one page of rows from a DBSource2 in a DevExpress grid, with a pager below it and a text
 * box that shows the focused row's log field. Bind resolves the table field names for ID, Email,
 * status and log from FieldMappings, builds the visible columns, sizes the page from the grid
 * height and loads the first page; pager clicks and grid resizes reload it. Each load asks
 * DBSource2 for a page and passes the ID values of the first and last rows of the previous page.
 * So firstIndex, lastIndex, the pager state and the current table are shared by every load.
 * Update, also reached through ThreadSafeUpdate on the main form's thread, rewrites one row in
 * place, matched by its Email value.
 */
using System;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace Common
{
	public class EmailListBox2 : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.ImageList imageList;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		public System.Windows.Forms.RichTextBox richTextBoxLog;
		private System.Windows.Forms.Splitter splitter1;
		private delegate void DelegateOnUpdate(MemFields fields);
		private System.ComponentModel.IContainer components;
		private DevExpress.XtraGrid.GridControl gridControl;
		public DevExpress.XtraGrid.Views.Grid.GridView gridView;
		private PagerBox pagerBox;
		private DevExpress.XtraEditors.PanelControl panelControl1;
		//二（3）添加事件
		private DelegateOnUpdate handleOnUpdate;
		FieldMappings maps;
		public string EmailField;
		public string StatusField;
		public string IdField;
		public string LogField;

		TableViewInfo _viewInfo;
		/// <summary>
		/// Holds only the page currently shown; it is replaced on every load and becomes an empty
		/// DataTable after a failed load.
		/// </summary>
		public DataTable table = new DataTable();
		public DBSource2 DBSource;
		bool resizedDuringBind;
		public Type idColumnType;
		/// <summary>
		/// ID values of the first and last rows of the last page that returned rows; an empty page
		/// leaves them unchanged.
		/// </summary>
		object firstIndex;
		object lastIndex;
		public delegateGetColor GetColor;
		public delegate Color delegateGetColor(int code);
		private int defaultRowHeight = 23;
		public string idcolumn = "";
		/// <summary>
		/// Grid row handle of the focused row, used directly as an index into table; a negative
		/// value means no row.
		/// </summary>
		int rowIndex;
		private Color RowColor = Color.White;

		public EmailListBox2()
		{
			InitializeComponent();
			//二（2）
			handleOnUpdate=new DelegateOnUpdate(Update);	
			pagerBox.PageClick+=new EventHandler(pagerBox_PageClick);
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EmailListBox2));
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.gridControl = new DevExpress.XtraGrid.GridControl();
			this.gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.pagerBox = new Common.PagerBox();
			this.richTextBoxLog = new System.Windows.Forms.RichTextBox();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
			((System.ComponentModel.ISupportInitialize)(this.gridControl)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
			this.panelControl1.SuspendLayout();
			this.SuspendLayout();
			// 
			// columnHeader1
			// 
			this.columnHeader1.Width = 384;
			// 
			// imageList
			// 
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList.Images.SetKeyName(0, "");
			this.imageList.Images.SetKeyName(1, "");
			this.imageList.Images.SetKeyName(2, "");
			this.imageList.Images.SetKeyName(3, "");
			// 
			// gridControl
			// 
			this.gridControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gridControl.Location = new System.Drawing.Point(2, 2);
			this.gridControl.MainView = this.gridView;
			this.gridControl.Name = "gridControl";
			this.gridControl.Size = new System.Drawing.Size(406, 185);
			this.gridControl.TabIndex = 0;
			this.gridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
																										this.gridView});
			this.gridControl.Resize += new System.EventHandler(this.gridControl_Resize);
			// 
			// gridView
			// 
			this.gridView.GridControl = this.gridControl;
			this.gridView.Name = "gridView";
			this.gridView.OptionsBehavior.Editable = false;
			this.gridView.OptionsCustomization.AllowFilter = false;
			this.gridView.OptionsSelection.EnableAppearanceFocusedCell = false;
			this.gridView.OptionsView.ColumnAutoWidth = false;
			this.gridView.OptionsView.ShowGroupPanel = false;
			this.gridView.CalcRowHeight += new DevExpress.XtraGrid.Views.Grid.RowHeightEventHandler(this.gridView_CalcRowHeight);
			this.gridView.RowStyle += new DevExpress.XtraGrid.Views.Grid.RowStyleEventHandler(this.gridView_RowStyle);
			this.gridView.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gridView_FocusedRowChanged);
			// 
			// pagerBox
			// 
			this.pagerBox.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pagerBox.IsNext = false;
			this.pagerBox.Location = new System.Drawing.Point(2, 187);
			this.pagerBox.Name = "pagerBox";
			this.pagerBox.PageSize = 8;
			this.pagerBox.Size = new System.Drawing.Size(406, 30);
			this.pagerBox.TabIndex = 1;
			// 
			// richTextBoxLog
			// 
			this.richTextBoxLog.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.richTextBoxLog.Location = new System.Drawing.Point(0, 219);
			this.richTextBoxLog.Name = "richTextBoxLog";
			this.richTextBoxLog.Size = new System.Drawing.Size(410, 114);
			this.richTextBoxLog.TabIndex = 4;
			this.richTextBoxLog.Text = "";
			this.richTextBoxLog.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this.richTextBoxLog_LinkClicked);
			// 
			// splitter1
			// 
			this.splitter1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.splitter1.Location = new System.Drawing.Point(0, 333);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(410, 3);
			this.splitter1.TabIndex = 5;
			this.splitter1.TabStop = false;
			// 
			// panelControl1
			// 
			this.panelControl1.Controls.Add(this.gridControl);
			this.panelControl1.Controls.Add(this.pagerBox);
			this.panelControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelControl1.Location = new System.Drawing.Point(0, 0);
			this.panelControl1.Name = "panelControl1";
			this.panelControl1.Size = new System.Drawing.Size(410, 219);
			this.panelControl1.TabIndex = 6;
			// 
			// EmailListBox2
			// 
			this.Controls.Add(this.panelControl1);
			this.Controls.Add(this.richTextBoxLog);
			this.Controls.Add(this.splitter1);
			this.Name = "EmailListBox2";
			this.Size = new System.Drawing.Size(410, 336);
			((System.ComponentModel.ISupportInitialize)(this.gridControl)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
			this.panelControl1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		public bool LogVisible
		{
			get{return richTextBoxLog.Visible;}
			set{richTextBoxLog.Visible=value;}
		}

		public DataRow CurrentRow
		{
			get
			{
				if (rowIndex>=0)
					return table.Rows[rowIndex];
				else
					return null;
			}
		}
		/// <summary>
		/// Builds a new list of the current page's column captions on each call.
		/// </summary>
		public System.Collections.Generic.List<string> Columns
		{
			get
			{
				System.Collections.Generic.List<string> array=new System.Collections.Generic.List<string>();
				foreach(DataColumn col in table.Columns)
				{
					array.Add(col.Caption);
				}
				return array;
			}
		}
		
		public void Bind(FieldMappings maps, DBSource2 DBSource)
		{
			TableViewInfo viewInfo = new TableViewInfo();
			// Every mapping becomes a visible column, in mapping order, except the one named Log
			// and any with an empty table field.
			for(int i = 0; i < maps.Count; i++)
			{
				if (maps[i].Name!="Log" && maps[i].TableField.Length>0)  //log字段不作为一列显示出来
					viewInfo.Add(new ColumnViewInfo(maps[i].TableField, true));
			}
			Bind(viewInfo, maps, DBSource);
		}

		public void Bind(TableViewInfo viewInfo, FieldMappings maps, DBSource2 DBSource)
		{
			this.maps = maps;
			this.DBSource = DBSource;
			// The ID and Email mappings are required here; status falls back to Code and then to
			// an empty name, and log falls back to an empty name.
			this.IdField = maps["ID"].TableField;
			this.EmailField = maps["Email"].TableField;
			//check status
			if (maps["Status"]!=null)
				this.StatusField = maps["Status"].TableField;
			else if (maps["Code"]!=null)
				this.StatusField = maps["Code"].TableField;
			else
				this.StatusField="";
			//log
			if (maps["Log"]!=null)
				this.LogField = maps["Log"].TableField;
			else
				this.LogField="";
			
			_viewInfo = viewInfo.GetVisibleColumns();

			resizedDuringBind = false;
			// Unbind clears the columns and the pager first, so InitColumns starts from an empty
			// grid.
			Unbind();
			InitColumns();
			CalculateRows();
			// A resize during this Bind sets resizedDuringBind, and the resize handler has then
			// already run Init and PagerLoad. They are skipped here once, and resizedDuringBind is
			// cleared for the next Bind.
			if (!resizedDuringBind)
			{
				pagerBox.Init();
				PagerLoad();
			}
			resizedDuringBind = false;
			// Calls the focus handler with row 0 directly, so the log box shows the first row's
			// log as soon as the page is bound.
			if (table.Rows.Count>0)
				gridView_FocusedRowChanged(null,new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs(0,0));
		}


		/// <summary>
		/// The page size is the number of fixed-height rows that fit in the view. For example, 185
		/// px / 23 = 8 rows. A height that fits no row leaves the page size and page count unchanged.
		/// </summary>
		private void CalculateRows()
		{
			GridView view=gridControl.FocusedView as GridView;
			int height=view.GetViewInfo().ClientBounds.Height;
			if (height<defaultRowHeight)
				return;
			pagerBox.PageSize = height/defaultRowHeight;
			pagerBox.CalculatePagesCount(DBSource.Count);
		}

		/// <summary>
		/// Resolves the ID column's type first, because GetTable is passed both the ID column name
		/// and its type; if no type is found nothing loads, and any failure is swallowed.
		/// </summary>
		private void PagerLoad()
		{
			try
			{
				idcolumn=this.IdField;
				idColumnType = DBSource.GetIDColumnType(idcolumn);
				if (idColumnType==null)
					return;
				LoadData();
			}
			catch
			{ 
			}
		}
		public void Unbind()
		{
			pagerBox.Unbind();
			gridControl.DataSource = null;
			gridView.Columns.Clear();
		}

		private void InitColumns()
		{
			for(int i = 0; i < _viewInfo.Count; i++)
			{
				DevExpress.XtraGrid.Columns.GridColumn gc=this.gridView.Columns.AddVisible(_viewInfo[i].Caption);
				if (EmailField==_viewInfo[i].Caption)
					gc.Width=160;
			}
		}
		/// <summary>
		/// Detaches the grid before fetching and reattaches it to whatever table results. Example:
		/// after a page whose ID values run 101..108, firstIndex is 101 and lastIndex is 108 for
		/// the next request.
		/// </summary>
		public void LoadData()
		{
			table = null;
			gridControl.DataSource = null;
			try
			{
				table = DBSource.GetTable(firstIndex, lastIndex, pagerBox.PageSize, pagerBox.CurrentPage, pagerBox.IsNext, idcolumn, idColumnType);
				if (table.Rows.Count>0)
				{
					firstIndex=table.Rows[0][idcolumn];
					lastIndex=table.Rows[table.Rows.Count-1][idcolumn];
				}
			}
			catch
			{
				table = new DataTable();
			}
			gridControl.DataSource = table;
		}


		#region 添加事件
		private void pagerBox_PageClick(object sender, EventArgs e)
		{
			LoadData();
			if (table.Rows.Count>0)
				gridView_FocusedRowChanged(null,new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs(0,0));
		}

		/// <summary>
		/// Runs Update on the main form's thread through Control.Invoke, which blocks until it has
		/// run; any error is passed to ExMgr.Alert.
		/// </summary>
		public void ThreadSafeUpdate(MemFields newFields)
		{
			try
			{
				StaticCommon.MainForm.Invoke(handleOnUpdate,(new object[]{newFields}));
			}
			catch(Exception ex)
			{ExMgr.Alert(ex);}
		}
		/// <summary>
		/// Compares the logical Email field of newFields with the table's EmailField column and
		/// updates only the first matching row of the current page. Rows on other pages are
		/// untouched, and any error is ignored.
		/// </summary>
		public void Update(MemFields newFields)
		{
			try
			{
				string email1 = newFields["Email"].Value.ToString();

				for(int i = 0; i < table.Rows.Count; i++)
				{
					string email2 = table.Rows[i][EmailField].ToString();
					if(email1 == email2)
					{
						UpdateRow(i, newFields);
						break;
					}
				}
			}
			catch
			{
			}
		}
		/// <summary>
		/// Maps each visible column's table field back to its logical name to read the value from
		/// fields. Columns without a mapping, or with a null field or value, are skipped, and
		/// values are stored as strings.
		/// </summary>
		private void UpdateRow(int rowIndex, MemFields fields)
		{
			for(int i = 0; i < _viewInfo.Count; i++)
			{
				FieldMapping map=maps.GetByTableField(_viewInfo[i].Name);
				if (map==null)
					continue;
				MemField fld = fields[map.Name];
				if(fld != null && fld.Value != null)
				{
					table.Rows[rowIndex][_viewInfo[i].Name] = fld.Value.ToString();
				}
			}
			this.gridView.RefreshRow(rowIndex);
		}
		#endregion

		#region 事件处理

		private void richTextBoxLog_LinkClicked(object sender, System.Windows.Forms.LinkClickedEventArgs e)
		{
			Tools.ShellExecute(e.LinkText);
		}
		
		public void gridView_RowStyle(object sender, DevExpress.XtraGrid.Views.Grid.RowStyleEventArgs e)
		{			
			try
			{
				if (e.RowHandle>=0)
				{
					// A DBNull status keeps the default style; the inner catch ignores a failed
					// conversion or colour lookup.
					object statvalue=table.Rows[e.RowHandle][this.StatusField];
					if (statvalue==DBNull.Value)
						return;
					try
					{
						int code=Convert.ToInt32(statvalue);
						e.Appearance.BackColor=this.GetColor(code);
					}
					catch
					{
						return;
					}
				}
			}
			catch(Exception ex)
			{
				ExMgr.Alert(ex);
			}
		}

		public int RowIndex { get{return rowIndex;} }
		private void gridView_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
		{
			try
			{
				rowIndex=e.FocusedRowHandle;
				if (rowIndex>=0)
					this.ShowLog();
			}
			catch(Exception ex)
			{
				ExMgr.Alert(ex);
			}
		}
		private void ShowLog()
		{
			// Runs only when a log field was mapped, and overwrites the text box with the focused
			// row's log.
			if (LogField.Length>0)
			{
				object obj=table.Rows[rowIndex][LogField];
				if (obj==null)
					return;
				richTextBoxLog.Text=Convert.ToString(obj);
			}
		}

		/// <summary>
		/// Fixing data rows at defaultRowHeight keeps the page size from CalculateRows equal to the
		/// number of rows actually drawn.
		/// </summary>
		private void gridView_CalcRowHeight(object sender, DevExpress.XtraGrid.Views.Grid.RowHeightEventArgs e)
		{
			if (e.RowHandle>=0)
				e.RowHeight = defaultRowHeight;
		}

		private void gridControl_Resize(object sender, EventArgs e)
		{
			// Does nothing before the first Bind, since DBSource is null until then; otherwise it
			// reinitialises the pager and reloads at the new page size.
			if (DBSource==null)
				return;
			resizedDuringBind=true;
			CalculateRows();
			pagerBox.Init();
			PagerLoad();
		}
		#endregion

	}
}
