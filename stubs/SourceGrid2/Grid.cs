// Stand-in for SourceGrid2.Grid (SourceGrid 2, not served here): a DataGridView whose cells are the
// SourceGrid2 cells put into it, rows and columns counted from 0 with the fixed (header) ones first;
// it raises CellGotFocus when a cell past the fixed rows gets the focus.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SourceGrid2.Cells.Real;

namespace SourceGrid2
{
	public enum ContextMenuStyle { None }

	public enum FocusStyle { None }

	public enum GridSelectionMode { Cell, Row, Column }

	[Flags]
	public enum GridSpecialKeys { None = 0, Ctrl_C = 1, Ctrl_V = 2, Ctrl_X = 4, Delete = 8, Arrows = 16, Tab = 32, PageDownUp = 64, Enter = 128, Escape = 256 }

	public delegate void PositionCancelEventHandler(object sender, PositionCancelEventArgs e);

	public class Position
	{
		public Position(int row, int column)
		{
			Row = row;
			Column = column;
		}

		public int Row { get; }
		public int Column { get; }
	}

	public class PositionCancelEventArgs : CancelEventArgs
	{
		public PositionCancelEventArgs(Position position)
		{
			Position = position;
		}

		public Position Position { get; }
	}

	public class RowInfo
	{
		readonly DataGridViewRow row;

		public RowInfo(DataGridViewRow row)
		{
			this.row = row;
		}

		public int Index
		{
			get { return row.Index; }
		}

		public int Height
		{
			get { return row.Height; }
			set { row.Height = value; }
		}

		public bool Select
		{
			get { return row.Selected; }
			set { row.Selected = value; }
		}
	}

	public class RowInfoCollection
	{
		readonly Grid grid;

		public RowInfoCollection(Grid grid)
		{
			this.grid = grid;
		}

		public int Count
		{
			get { return grid.GridRows.Count; }
		}

		public RowInfo this[int index]
		{
			get { return new RowInfo(grid.GridRows[index]); }
		}

		public void Insert(int index)
		{
			grid.GridRows.Insert(index, 1);
			if (index < grid.FixedRows) grid.GridRows[index].Frozen = true;
		}

		public void RemoveRange(int start, int count)
		{
			// Mono's grid fails to move a current cell off a removed row.
			grid.CurrentCell = null;
			for (int i = 0; i < count; i++)
				grid.GridRows.RemoveAt(start);
		}
	}

	public class Selection
	{
		readonly Grid grid;

		public Selection(Grid grid)
		{
			this.grid = grid;
		}

		public GridSelectionMode SelectionMode
		{
			get { return grid.SelectionMode == DataGridViewSelectionMode.FullRowSelect ? GridSelectionMode.Row : GridSelectionMode.Cell; }
			// Column mode falls back to cell selection here, where SourceGrid selects whole
			// columns.
			set { grid.SelectionMode = value == GridSelectionMode.Row ? DataGridViewSelectionMode.FullRowSelect : DataGridViewSelectionMode.CellSelect; }
		}

		// The selected rows past the fixed ones, top down.
		public RowInfo[] SelectedRows
		{
			get
			{
				List<RowInfo> rows = new List<RowInfo>();
				foreach (DataGridViewRow row in grid.GridRows)
					if (row.Selected && row.Index >= grid.FixedRows) rows.Add(new RowInfo(row));
				return rows.ToArray();
			}
		}
	}

	public class Grid : DataGridView
	{
		int fixedColumns;

		public Grid()
		{
			AllowUserToAddRows = false;
			AllowUserToDeleteRows = false;
			AllowUserToResizeRows = false;
			RowHeadersVisible = false;
			ColumnHeadersVisible = false;
			BackgroundColor = SystemColors.Window;
			Rows = new RowInfoCollection(this);
			Selection = new Selection(this);
		}

		public new RowInfoCollection Rows { get; }
		public Selection Selection { get; }
		public int FixedRows { get; set; }
		public int AutoSizeMinWidth { get; set; }
		public int AutoSizeMinHeight { get; set; }
		/// <summary>
		/// The auto-stretch, context menu, custom sort, focus style and special keys settings are
		/// kept but not applied by this stub.
		/// </summary>
		public bool AutoStretchColumnsToFitWidth { get; set; }
		public bool AutoStretchRowsToFitHeight { get; set; }
		public ContextMenuStyle ContextMenuStyle { get; set; }
		public bool CustomSort { get; set; }
		public FocusStyle FocusStyle { get; set; }
		public GridSpecialKeys SpecialKeys { get; set; }
		public event PositionCancelEventHandler CellGotFocus;

		internal DataGridViewRowCollection GridRows
		{
			get { return base.Rows; }
		}

		public int FixedColumns
		{
			get { return fixedColumns; }
			set { fixedColumns = value; FreezeColumns(); }
		}

		public int ColumnsCount
		{
			get { return ColumnCount; }
			set
			{
				ColumnCount = value;
				foreach (DataGridViewColumn c in Columns) c.SortMode = DataGridViewColumnSortMode.NotSortable;
				FreezeColumns();
			}
		}

		public bool GridToolTipActive
		{
			get { return ShowCellToolTips; }
			set { ShowCellToolTips = value; }
		}

		public RowInfo FocusRow
		{
			get { return CurrentCellAddress.Y < 0 ? null : new RowInfo(base.Rows[CurrentCellAddress.Y]); }
		}

		public new Cell this[int row, int column]
		{
			get { return base.Rows[row].Cells[column].Tag as Cell; }
			set
			{
				DataGridViewCell view = value.CreateView();
				base.Rows[row].Cells[column] = view;
				value.Attach(view);
			}
		}

		public void AutoSizeColumn(int column, int minWidth)
		{
			AutoResizeColumn(column, DataGridViewAutoSizeColumnMode.AllCells);
			if (Columns[column].Width < minWidth) Columns[column].Width = minWidth;
		}

		void FreezeColumns()
		{
			for (int i = 0; i < Columns.Count; i++)
				Columns[i].Frozen = i < fixedColumns;
		}

		// Draws the text of text cells itself, so that a row only as high as its font still shows it
		// (the DataGridView under Mono leaves it out).
		protected override void OnCellPainting(DataGridViewCellPaintingEventArgs e)
		{
			base.OnCellPainting(e);
			if (e.Handled || e.RowIndex < 0 || e.ColumnIndex < 0 || !(e.FormattedValue is string text)) return;
			e.Paint(e.ClipBounds, DataGridViewPaintParts.All & ~DataGridViewPaintParts.ContentForeground);
			bool selected = (e.State & DataGridViewElementStates.Selected) != 0;
			TextRenderer.DrawText(e.Graphics, text, e.CellStyle.Font, e.CellBounds, selected ? e.CellStyle.SelectionForeColor : e.CellStyle.ForeColor,
				TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
			e.Handled = true;
		}

		protected override void OnCurrentCellChanged(EventArgs e)
		{
			base.OnCurrentCellChanged(e);
			Point p = CurrentCellAddress;
			// Setting Cancel in a handler is ignored here; in SourceGrid it keeps the focus off
			// the cell.
			if (p.Y >= FixedRows && p.X >= 0)
				CellGotFocus?.Invoke(this, new PositionCancelEventArgs(new Position(p.Y, p.X)));
		}
	}
}
