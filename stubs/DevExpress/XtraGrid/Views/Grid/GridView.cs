// Stand-in for DevExpress.XtraGrid.Views.Grid (DevExpress WinForms, not served here): the grid view
// over a GridControl's DataGridView: its columns and options, the focused row, the rows' objects,
// and the row height and row style events.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraGrid.Views.Grid
{
	public enum DrawFocusRectStyle { CellFocus, RowFocus, None }

	public delegate void RowHeightEventHandler(object sender, RowHeightEventArgs e);

	public delegate void RowStyleEventHandler(object sender, RowStyleEventArgs e);

	public class RowHeightEventArgs : EventArgs
	{
		public RowHeightEventArgs(int rowHandle, int rowHeight)
		{
			RowHandle = rowHandle;
			RowHeight = rowHeight;
		}

		public int RowHandle { get; }
		public int RowHeight { get; set; }
	}

	public class RowStyleEventArgs : EventArgs
	{
		public RowStyleEventArgs(int rowHandle)
		{
			RowHandle = rowHandle;
		}

		public int RowHandle { get; }
		public AppearanceObject Appearance { get; } = new AppearanceObject();
	}

	public class GridViewInfo
	{
		public GridViewInfo(Rectangle clientBounds)
		{
			ClientBounds = clientBounds;
		}

		public Rectangle ClientBounds { get; }
	}

	public class GridOptionsBehavior
	{
		public bool Editable { get; set; } = true;
	}

	public class GridOptionsCustomization
	{
		public bool AllowFilter { get; set; } = true;
		public bool AllowSort { get; set; } = true;
		public bool AllowGroup { get; set; } = true;
		public bool AllowColumnMoving { get; set; } = true;
		public bool AllowColumnResizing { get; set; } = true;
		public bool AllowQuickHideColumns { get; set; } = true;
	}

	public class GridOptionsSelection
	{
		public bool EnableAppearanceFocusedCell { get; set; } = true;
	}

	public class GridOptionsView
	{
		public bool ShowGroupPanel { get; set; } = true;
		public bool ColumnAutoWidth { get; set; } = true;
	}

	public class GridView : BaseView
	{
		int focused = -1;

		public GridView()
		{
			Columns = new GridColumnCollection(this);
		}

		public GridColumnCollection Columns { get; }
		public GridOptionsBehavior OptionsBehavior { get; } = new GridOptionsBehavior();
		public GridOptionsCustomization OptionsCustomization { get; } = new GridOptionsCustomization();
		public GridOptionsSelection OptionsSelection { get; } = new GridOptionsSelection();
		public GridOptionsView OptionsView { get; } = new GridOptionsView();
		public DrawFocusRectStyle FocusRectStyle { get; set; }
		public event FocusedRowChangedEventHandler FocusedRowChanged;
		public event RowHeightEventHandler CalcRowHeight;
		public event RowStyleEventHandler RowStyle;

		public int FocusedRowHandle
		{
			// With no focused row this gives -1, where DevExpress gives
			// GridControl.InvalidRowHandle.
			get { return GridControl == null ? -1 : GridControl.CurrentCellAddress.Y; }
			set
			{
				if (GridControl == null || value < 0 || value >= GridControl.Rows.Count) return;
				foreach (DataGridViewCell cell in GridControl.Rows[value].Cells)
					if (cell.Visible)
					{
						GridControl.CurrentCell = cell;
						return;
					}
			}
		}

		// The object shown in a row: a DataRowView when a DataTable is bound.
		public object GetRow(int rowHandle)
		{
			if (GridControl == null || rowHandle < 0 || rowHandle >= GridControl.Rows.Count) return null;
			return GridControl.Rows[rowHandle].DataBoundItem;
		}

		public void RefreshRow(int rowHandle)
		{
			if (GridControl != null && rowHandle >= 0 && rowHandle < GridControl.Rows.Count)
				GridControl.InvalidateRow(rowHandle);
		}

		// Bounds of the rows' area: the grid's client area below the column headers.
		public GridViewInfo GetViewInfo()
		{
			Rectangle r = GridControl.ClientRectangle;
			int top = GridControl.ColumnHeadersVisible ? GridControl.ColumnHeadersHeight : 0;
			return new GridViewInfo(new Rectangle(r.X, r.Y + top, r.Width, Math.Max(0, r.Height - top)));
		}

		protected override void OnGridControlChanged()
		{
			SyncColumns();
		}

		internal void SyncColumns()
		{
			DataGridView grid = GridControl;
			if (grid == null) return;
			grid.Columns.Clear();
			grid.AutoGenerateColumns = Columns.Count == 0;
			foreach (GridColumn col in Columns)
			{
				DataGridViewColumn c = col.ColumnEdit is RepositoryItemImageComboBox ? new DataGridViewImageColumn { DefaultCellStyle = { NullValue = null } } : (DataGridViewColumn)new DataGridViewTextBoxColumn();
				c.Name = col.Name;
				c.DataPropertyName = col.FieldName;
				c.HeaderText = col.OptionsColumn.ShowCaption ? col.FieldName : "";
				c.Width = col.Width;
				c.FillWeight = col.Width;
				c.Tag = col;
				col.View = c;
				grid.Columns.Add(c);
			}
			ApplyOptions();
		}

		internal void ApplyOptions()
		{
			DataGridView grid = GridControl;
			// Filter, grouping, group panel, quick-hide and focused-cell appearance options are
			// ignored here, unlike in DevExpress.
			grid.ReadOnly = !OptionsBehavior.Editable;
			grid.AllowUserToOrderColumns = OptionsCustomization.AllowColumnMoving;
			grid.AllowUserToResizeColumns = OptionsCustomization.AllowColumnResizing;
			grid.AutoSizeColumnsMode = OptionsView.ColumnAutoWidth ? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.None;
			foreach (DataGridViewColumn c in grid.Columns)
			{
				bool sort = OptionsCustomization.AllowSort && !(c.Tag is GridColumn col && col.OptionsColumn.AllowSort == DefaultBoolean.False);
				c.SortMode = sort ? DataGridViewColumnSortMode.Automatic : DataGridViewColumnSortMode.NotSortable;
			}
		}

		internal void CheckFocus()
		{
			int now = FocusedRowHandle;
			if (now == focused) return;
			int prev = focused;
			focused = now;
			FocusedRowChanged?.Invoke(this, new FocusedRowChangedEventArgs(prev, now));
		}

		internal void CalcRowHeights()
		{
			if (CalcRowHeight == null) return;
			foreach (DataGridViewRow row in GridControl.Rows)
			{
				RowHeightEventArgs e = new RowHeightEventArgs(row.Index, row.Height);
				CalcRowHeight(this, e);
				row.Height = e.RowHeight;
			}
		}

		internal void StyleRow(DataGridViewCellFormattingEventArgs e)
		{
			if (RowStyle == null || e.RowIndex < 0) return;
			RowStyleEventArgs args = new RowStyleEventArgs(e.RowIndex);
			RowStyle(this, args);
			// Only BackColor takes effect; DevExpress also applies the appearance's fore color and
			// font.
			if (!args.Appearance.BackColor.IsEmpty) e.CellStyle.BackColor = args.Appearance.BackColor;
		}
	}
}
