/*
 * Shows the records of a bound table one page at a time in a read-only grid, with a log box below
 * that displays the focused row's Log field. Bind takes the email and status columns from the
 * field mappings, sizes the page from the grid height and loads the first page. The scroll bar
 * value is the 1-based position of the first record shown, and the scroll bar, the four buttons
 * and a grid resize all reload the page through LoadData. Each data row keeps its MemFields in the
 * Tag of its header cell, and selection, live updates and the log box read it back from there.
 * ThreadSafeUpdate lets other threads push changed fields, which are matched to a shown row by
 * email and recolored through the GetColor callback.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace Common
{
	public class EmailListBox : System.Windows.Forms.UserControl
	{
	
		private System.Windows.Forms.Panel panelRight;
		public System.Windows.Forms.Button buttonLast;
		private System.Windows.Forms.ImageList imageList;
		public System.Windows.Forms.Button buttonPrevious;
		public System.Windows.Forms.VScrollBar vScrollBar;
		public System.Windows.Forms.Button buttonNext;
		public System.Windows.Forms.Button buttonFirst;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		public SourceGrid2.Grid grid;
		private System.Windows.Forms.Panel panel;
		public System.Windows.Forms.RichTextBox richTextBoxLog;
		private System.Windows.Forms.Splitter splitter1;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Wraps Update so that ThreadSafeUpdate can hand it to Invoke on the main form's thread.
		/// </summary>
		private DelegateOnUpdate handleOnUpdate;

		public ADODBComponents.AdoDynamicTable table;
		private FieldMappings maps;

		/// <summary>
		/// IDField and EmailField both take the table field mapped to "Email", so rows are
		/// identified by email address.
		/// </summary>
		public string IDField;
		public string EmailField;
		public string StatusField;

		private string FileName;
		private TableViewInfo _viewInfo;
		/// <summary>
		/// 0 while unbound and 1 after a successful Bind; the resize handler reloads only in state
		/// 1.
		/// </summary>
		private int state;

		
		SourceGrid2.VisualModels.Common VisualModel;
		SourceGrid2.VisualModels.Common BoolVisualModel;
		SourceGrid2.DataModels.EditorTextBox DataModel;
		SourceGrid2.DataModels.EditorTextBox BoolDataModel;

		private object value;
		SourceGrid2.Cells.Real.Cell cell;
		private int row, column;
		
		/// <summary>
		/// Holds the record being loaded. LoadData sets it before calling CreateRow, which reads it
		/// to choose a checkbox or a text cell for each column, so the two must run in that order.
		/// </summary>
		private MemFields fields;

		/// <summary>
		/// Number of data rows per page, recalculated from the grid height by CalcPageSize.
		/// </summary>
		public int pgsize = 1;	// page size
		/// <summary>
		/// Shared by all rows: when a row has no status field, its cells keep the color set for the
		/// previous row.
		/// </summary>
		private Color RowColor = Color.White;

		/// <summary>
		/// Index of the focused row, kept so that the same grid row is selected again after a page
		/// reload.
		/// </summary>
		private int SelectedRow = 1;

		/// <summary>
		/// Optional callback that maps a status code to a row background color.
		/// </summary>
		public delegateGetColor GetColor;

		public EmailListBox()
		{		
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			
			handleOnUpdate = new DelegateOnUpdate(Update);

		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(EmailListBox));
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.panelRight = new System.Windows.Forms.Panel();
			this.buttonNext = new System.Windows.Forms.Button();
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.buttonPrevious = new System.Windows.Forms.Button();
			this.vScrollBar = new System.Windows.Forms.VScrollBar();
			this.buttonFirst = new System.Windows.Forms.Button();
			this.buttonLast = new System.Windows.Forms.Button();
			this.grid = new SourceGrid2.Grid();
			this.panel = new System.Windows.Forms.Panel();
			this.richTextBoxLog = new System.Windows.Forms.RichTextBox();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.panelRight.SuspendLayout();
			this.panel.SuspendLayout();
			this.SuspendLayout();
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
			this.panelRight.Size = new System.Drawing.Size(18, 219);
			this.panelRight.TabIndex = 1;
			// 
			// buttonNext
			// 
			this.buttonNext.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.buttonNext.Enabled = false;
			this.buttonNext.ImageIndex = 2;
			this.buttonNext.ImageList = this.imageList;
			this.buttonNext.Location = new System.Drawing.Point(0, 187);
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
			this.vScrollBar.Size = new System.Drawing.Size(18, 187);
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
			this.buttonLast.Location = new System.Drawing.Point(0, 203);
			this.buttonLast.Name = "buttonLast";
			this.buttonLast.Size = new System.Drawing.Size(18, 16);
			this.buttonLast.TabIndex = 38;
			this.buttonLast.TabStop = false;
			this.buttonLast.Click += new System.EventHandler(this.buttonLast_Click);
			// 
			// grid
			// 
			this.grid.AutoSizeMinHeight = 10;
			this.grid.AutoSizeMinWidth = 10;
			this.grid.AutoStretchColumnsToFitWidth = false;
			this.grid.AutoStretchRowsToFitHeight = false;
			this.grid.BackColor = System.Drawing.SystemColors.Window;
			this.grid.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.grid.ContextMenuStyle = SourceGrid2.ContextMenuStyle.None;
			this.grid.CustomSort = true;
			this.grid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grid.FocusStyle = SourceGrid2.FocusStyle.None;
			this.grid.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.grid.GridToolTipActive = true;
			this.grid.Location = new System.Drawing.Point(0, 0);
			this.grid.Name = "grid";
			this.grid.Size = new System.Drawing.Size(392, 219);
			this.grid.SpecialKeys = ((SourceGrid2.GridSpecialKeys)(((((((((SourceGrid2.GridSpecialKeys.Ctrl_C | SourceGrid2.GridSpecialKeys.Ctrl_V) 
				| SourceGrid2.GridSpecialKeys.Ctrl_X) 
				| SourceGrid2.GridSpecialKeys.Delete) 
				| SourceGrid2.GridSpecialKeys.Arrows) 
				| SourceGrid2.GridSpecialKeys.Tab) 
				| SourceGrid2.GridSpecialKeys.PageDownUp) 
				| SourceGrid2.GridSpecialKeys.Enter) 
				| SourceGrid2.GridSpecialKeys.Escape)));
			
			this.grid.TabIndex = 2;
			this.grid.CellGotFocus += new SourceGrid2.PositionCancelEventHandler(this.grid_CellGotFocus);
			this.grid.Resize += new System.EventHandler(this.listView_Resize);

			// 
			// panel
			// 
			this.panel.Controls.Add(this.grid);
			this.panel.Controls.Add(this.panelRight);
			this.panel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel.Location = new System.Drawing.Point(0, 0);
			this.panel.Name = "panel";
			this.panel.Size = new System.Drawing.Size(410, 219);
			this.panel.TabIndex = 3;
			// 
			// richTextBoxLog
			// 
			this.richTextBoxLog.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.richTextBoxLog.Location = new System.Drawing.Point(0, 222);
			this.richTextBoxLog.Name = "richTextBoxLog";
			this.richTextBoxLog.Size = new System.Drawing.Size(410, 114);
			this.richTextBoxLog.TabIndex = 4;
			this.richTextBoxLog.Text = "";
			this.richTextBoxLog.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this.richTextBoxLog_LinkClicked);
			// 
			// splitter1
			// 
			this.splitter1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.splitter1.Location = new System.Drawing.Point(0, 219);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(410, 3);
			this.splitter1.TabIndex = 5;
			this.splitter1.TabStop = false;
			// 
			// EmailListBox
			// 
			this.Controls.Add(this.panel);
			this.Controls.Add(this.splitter1);
			this.Controls.Add(this.richTextBoxLog);
			this.Name = "EmailListBox";
			this.Size = new System.Drawing.Size(410, 336);
			this.Resize += new System.EventHandler(this.EmailListBox_Resize);
			this.panelRight.ResumeLayout(false);
			this.panel.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		public bool LogVisible { get { return richTextBoxLog.Visible; } set { richTextBoxLog.Visible = value; } }
		
		/// <summary>
		/// Every mapped field that has a table column is shown, except the one named Log, which
		/// goes to the log box instead.
		/// </summary>
		public void Bind( ADODBComponents.AdoDynamicTable table, FieldMappings maps )
		{
			TableViewInfo viewInfo = new TableViewInfo();

			for(int i=0; i<maps.Count; i++)
			{
				if(maps[i].Name != "Log" && maps[i].TableField.Length>0)
				{
					viewInfo.Add(new ColumnViewInfo(maps[i].TableField, true));
				}
			}

			Bind(table, viewInfo, maps);
		}

		public void Bind( ADODBComponents.AdoDynamicTable table, TableViewInfo viewInfo, FieldMappings maps )
		{
			this.maps = maps;

			this.table = table;
			
			IDField = maps["Email"].TableField;

			EmailField = maps["Email"].TableField;
			
			// Status is used for row coloring when it is mapped, and Code is the fallback; with
			// neither mapped, the field name is empty.
			if(maps["Status"]!=null)
				StatusField	= maps["Status"].TableField;
			else if (maps["Code"]!=null) StatusField = maps["Code"].TableField;
			else StatusField = "";

			if(grid.Rows.Count > 0)
				grid.Rows.RemoveRange(0, grid.Rows.Count);

			// With a zero-height grid nothing is loaded and the control stays disabled in state 0,
			// and a later resize does not retry because the resize handler returns in state 0.
			if(!CalcPageSize())return;
			
	
			state = 1;

			grid.Enabled = true;
			buttonLast.Enabled = true;
			buttonFirst.Enabled = true;
			buttonPrevious.Enabled = true;
			buttonNext.Enabled = true;
			vScrollBar.Enabled = true;
			
			// Filter used columns
			_viewInfo = viewInfo.GetVisibleColumns();

			
			// Row 0 holds the column captions and column 0 holds the row headers, which is why
			// data rows and data columns are addressed from 1.
			grid.FixedRows = 1;
			grid.FixedColumns = 1;
			grid.Selection.SelectionMode = SourceGrid2.GridSelectionMode.Row;
	
			InitColumns();
			

			LoadData();

			grid.Columns[0].Width = 16;
			for(int i=1;i<grid.Columns.Count;i++)
				grid.AutoSizeColumn(i, grid.AutoSizeMinWidth);

		}
				
		public void Unbind()
		{
			if (grid.Rows.Count > 1)
				grid.Rows.RemoveRange(1,grid.Rows.Count-1);
			grid.Enabled = false;
			buttonLast.Enabled = false;
			buttonFirst.Enabled = false;
			buttonPrevious.Enabled = true;
			buttonNext.Enabled = true;
			vScrollBar.Enabled = false;
			vScrollBar.Minimum = 0;
			vScrollBar.Maximum = 0;
			vScrollBar.Value = 0;
			state = 0;
		}

		// to get a selected item	
		public ArrayList GetSelectedItems()
		{
			// Each entry is the MemFields that SetRow stored in the Tag of the selected row's
			// header cell.
			ArrayList arrayListRetVal=new ArrayList();

			for (int i=0;i<grid.Selection.SelectedRows.Length;i++)
			{
				MemFields tMemFields=(MemFields) grid[grid.Selection.SelectedRows[i].Index,0].Tag;
				arrayListRetVal.Add(tMemFields);
			}

			return arrayListRetVal;
		}

		private void InitColumns()
		{

			DataModel = new SourceGrid2.DataModels.EditorTextBox(typeof(string));
			DataModel.EnableEdit = false; 
			
			// One extra column holds the row headers.
			grid.ColumnsCount = _viewInfo.Count + 1;
			grid.Rows.Insert(0);

			grid[0, 0] = new SourceGrid2.Cells.Real.RowHeader("");
			for (int col = 0; col < _viewInfo.Count; col++)
				grid[0, col + 1] = new SourceGrid2.Cells.Real.ColumnHeader(_viewInfo[col].Caption);

			grid.Rows[0].Height = this.grid.Font.Height + 6;
		}

		public void Refresh()
		{
			
		}

		/// <summary>
		/// Fills the grid with up to pgsize records, starting at the record given by the scroll bar
		/// value. When the table is empty it clears the data rows and returns false.
		/// </summary>
		public bool LoadData()
		{
			if(grid.Rows.Count > 0)
				if(grid.FocusRow != null)
					SelectedRow = grid.FocusRow.Index;
			
			if(table.Count == 0)
			{
				if (grid.Rows.Count > 1)
					grid.Rows.RemoveRange(1, grid.Rows.Count - 1);

				vScrollBar.Minimum = 0;
				vScrollBar.Maximum = 0;
				vScrollBar.Value = 0;

				return false;
			}
			
			// The scroll bar value is 1-based, so a value of 1 passes 0 to Move.
			table.Move(vScrollBar.Value - 1);			

			// Example: with pgsize 11, grid rows 1 to 11 are filled; if the table reaches EOF
			// after 4 records, only rows 1 to 4 are filled and the loop stops.
			for(int j=0; (j<pgsize) && (!table.EOF);j++)
			{
				try
				{
					row = j + 1;
				    fields = new MemFields(table.Fields);
							
					if( row >= grid.Rows.Count )
						CreateRow(row);

					SetRow(row,fields);
				
					table.MoveNext();
				}
				catch(Exception ex)
				{
					ExMgr.Alert(ex);
					// Moving the cursor on after a failed record keeps the next pass from reading
					// the same record again.
					table.MoveNext();
				}
			}			
			
			try
			{
				// Removes the rows left over from a longer previous page.
				if(row + 1 < grid.Rows.Count && grid.Rows.Count > 1)
					grid.Rows.RemoveRange(row + 1, grid.Rows.Count - row - 1);
			}
			catch(Exception ex)
			{
				ExMgr.Alert(ex);
			}
			
			// Restores the earlier selection if that row still exists, and otherwise selects the
			// first data row.
			if(SelectedRow < grid.Rows.Count)
				grid.Rows[SelectedRow].Select = true;
			else if(grid.Rows.Count > 1)
				grid.Rows[1].Select = true;
				
			return true;
		}

		
		/// <summary>
		/// Cell types follow the value types of the record held in the fields field. A column whose
		/// field is missing from that record gets no cell, and SetCell returns before touching it.
		/// </summary>
		private void CreateRow(int row)
		{
			grid.Rows.Insert(row);
			grid[row, 0] = new SourceGrid2.Cells.Real.RowHeader("");
			for (int i = 0; i < _viewInfo.Count; i++)
			{
				column = i + 1;
				if(fields[_viewInfo[i].Name] != null)
				{
					if(fields[_viewInfo[i].Name].Value.GetType() == typeof(bool))
					{
						// All cells share one DataModel with editing turned off, so the grid is
						// read-only.
						SourceGrid2.Cells.Real.Cell cell = new SourceGrid2.Cells.Real.CheckBox(true);
						cell.DataModel = DataModel;
						grid[row, column] = cell;
					}
					else
					{
						SourceGrid2.Cells.Real.Cell cell = new SourceGrid2.Cells.Real.Cell("", typeof(string));
						cell.DataModel = DataModel;
						grid[row, column] = cell;
					}
				}
			}
			
			// CalcPageSize divides by this same row height.
			grid.Rows[row].Height = this.grid.Font.Height + 2;
		}

		private void SetRow(int row, MemFields fields)
		{
			try
			{
				if(GetColor != null)
				{
					try
					{
						if(fields[StatusField] != null)
						{
							int code = Convert.ToInt32(fields[StatusField].Value);
							RowColor = GetColor(code);
						}
					}
					catch
					{
						// A status that fails to convert, or a callback that throws, resets the
						// row color to white.
						RowColor = Color.White;
					}
				}

				// GetSelectedItems, Update and grid_CellGotFocus read the record back from this
				// Tag.
				grid[row, 0].Tag = fields;
				for (int j = 0; j < _viewInfo.Count; j++)
					SetCell((SourceGrid2.Cells.Real.Cell)grid[row, j + 1], fields[_viewInfo[j].Name]);
			}
			catch(Exception ex)
			{
				ExMgr.Alert(ex);
			}
		}			

		private void SetCell(SourceGrid2.Cells.Real.Cell cell, Common.MemField field)
		{
            try
            {
                if (field == null) return;

                // Checkbox cells take the raw value, and all other cells show the value as text.
                if (cell.Value.GetType() == typeof(bool))
                    cell.Value = field.Value;
                else
                    cell.Value = Convert.ToString(field.Value);

                cell.BackColor = RowColor;
            }
            catch(Exception ex)
            {
                ExMgr.Alert(ex);
            }
		}

		public void Add(MemFields fields)
		{
		}	

        /// <summary>
        /// Invoke runs Update on the main form's thread and blocks the caller until it returns;
        /// failures are reported through ExMgr instead of being thrown.
        /// </summary>
        public void ThreadSafeUpdate(MemFields newFields)
        {
            try
            {
                StaticCommon.MainForm.Invoke(this.handleOnUpdate, new object[] { newFields });
            }
            catch(Exception ex)
            {
                ExMgr.Alert(ex);
            }
		}	
		
		/// <summary>
		/// Searches only the rows of the current page. The first row whose trimmed stored email
		/// equals the new Email value is updated, other rows are left alone, and when nothing
		/// matches nothing changes.
		/// </summary>
		public void Update(MemFields newFields)
		{
			string strEmail = newFields["Email"].Value.ToString();
			for (int j = 1; j < grid.Rows.Count; j++)
			{
				SourceGrid2.Cells.Real.Cell cell = (SourceGrid2.Cells.Real.Cell)grid[j, 0];
				string Email = ((MemFields)cell.Tag)[EmailField].Value.ToString().Trim();

				if (Email == strEmail)
				{
					UpdateRow(j, newFields);
					return;
				}
			}
		}

		private void UpdateRow(int row, MemFields fields)
		{
			if(GetColor != null)
			{
				// Coloring here reads the field named Code, not StatusField as SetRow does.
				MemField field = fields["Code"];
				if(field != null)
					this.RowColor = GetColor(Convert.ToInt32(field.Value));
			}

			MemFields oldFields = (MemFields)grid[row, 0].Tag;

			// Each incoming value is copied into the stored record only where a field of the same
			// name already exists, so the Tag stays current for selection and for the log box.
			for(int i=0; i<fields.Count; i++)
			{
				MemField field = oldFields[fields[i].Name];

				if(field != null)
					field.Value = fields[i].Value;
			}			

			for (int j = 0; j < _viewInfo.Count; j++)
			{	
				SourceGrid2.Cells.Real.Cell cell = (SourceGrid2.Cells.Real.Cell)grid[row, j + 1];
				
				// Grid columns are named by table field, so the mapping translates each one back
				// to the logical name that keys the incoming fields. Columns with no mapping or no
				// new value keep their text but still get the new color.
				FieldMapping map = maps.GetByTableField(_viewInfo[j].Name); 
				
				if(map != null)
				{
					MemField field = fields[map.Name];

					if(field != null && field.Value != null)
						cell.Value = field.Value.ToString();
				}
				
				cell.BackColor = RowColor;
			}
		}
		
		public void Delete()
		{
		}

		public bool IsSelected()
		{
			return true;
		}

		#region Paging

		private void vScrollBar_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
		{
			// The scroll position is the first record shown, so dragging reloads the page from
			// there.
			LoadData();
		}

		private void buttonFirst_Click(object sender, System.EventArgs e)
		{
			vScrollBar.Value = vScrollBar.Minimum;
			LoadData();
		}

		private void buttonLast_Click(object sender, System.EventArgs e)
		{
			vScrollBar.Value = vScrollBar.Maximum;
			LoadData();
		}

		private void buttonPrevious_Click(object sender, System.EventArgs e)
		{
			if(vScrollBar.Value > vScrollBar.Minimum)
			{
				// Previous and Next move by one record, not by a page.
				vScrollBar.Value = vScrollBar.Value - 1;
				LoadData();
			}
		}

		private void buttonNext_Click(object sender, System.EventArgs e)
		{
			if(vScrollBar.Value < vScrollBar.Maximum)
			{
				vScrollBar.Value = vScrollBar.Value + 1;
				LoadData();
			}
		}

		/// <summary>
		/// Example: a client height of 215 and a font height of 13 give (215 - 21) / 15 - 1 = 11
		/// rows. With 100 records the scroll maximum is 100 - 11 + 1 = 90, so the last position
		/// shows records 90 to 100. A grid too short for a row gives a page size of zero or less,
		/// and LoadData then fills no rows.
		/// </summary>
		public bool CalcPageSize()
		{
			Size size = grid.ClientSize;

			if(size.Height <= 0) return false;

			pgsize = (grid.ClientSize.Height - 21) / (grid.Font.Height + 2) - 1;

			vScrollBar.Minimum = 1;
			// A table with fewer records than a page leaves a single scroll position.
			if (table.Count - pgsize + 1 > 0) 
				vScrollBar.Maximum = table.Count - pgsize + 1;
			else 
				vScrollBar.Maximum = 1;
			
			return true;
		}

		/// <summary>
		/// Set while the resize handler runs, so that a Resize raised during that time returns at
		/// once.
		/// </summary>
		bool ResizeFlag = false;

		public void listView_Resize(object sender, System.EventArgs e)
		{
			if(ResizeFlag) return;
			
			ResizeFlag = true;
			
			lock(this)
			{
				if(state==0)
				{
					ResizeFlag = false;
					return;
				}
				
				//take previous page
				for(int i=0; i<pgsize-1; i++)
				{
					if(!table.BOF) table.MovePrevious();
				}
				
				//calc page
				CalcPageSize();

				//load data
				if(state==1) LoadData();
			}
			
			ResizeFlag = false;
		}
		
		#endregion

		private void grid_CellGotFocus(object sender, SourceGrid2.PositionCancelEventArgs e)
		{
			// The log box shows the focused row's Log field; a record without one leaves the box
			// unchanged.
			MemFields fields = (MemFields)this.grid[e.Position.Row, 0].Tag;

			MemField field = fields["Log"];

			if(field==null) return;

			this.richTextBoxLog.Text = field.Value.ToString();
		}

		private void EmailListBox_Resize(object sender, System.EventArgs e)
		{
			// Keeps the log box at a third of the control's height.
			richTextBoxLog.Size = new Size(richTextBoxLog.Width, this.Size.Height/3);
		}

		private void richTextBoxLog_LinkClicked(object sender, System.Windows.Forms.LinkClickedEventArgs e)
		{
			Common.Tools.ShellExecute(e.LinkText);
		}

		private delegate void DelegateOnUpdate( MemFields fields);
		public delegate Color delegateGetColor(int code);
	}
}
