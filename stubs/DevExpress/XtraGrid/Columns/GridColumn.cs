// Stand-in for DevExpress.XtraGrid.Columns (DevExpress WinForms, not served here): a grid view's
// columns, each shown as a DataGridView column bound to its FieldName.
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid.Columns
{
	public class GridColumn : Component
	{
		int width = 75;

		public string Name { get; set; }
		public string FieldName { get; set; }
		public OptionsColumn OptionsColumn { get; } = new OptionsColumn();
		public RepositoryItem ColumnEdit { get; set; }
		/// <summary>
		/// SortMode is not applied here; DevExpress sorts by value or display text as it says.
		/// </summary>
		public ColumnSortMode SortMode { get; set; }
		internal DataGridViewColumn View { get; set; }

		public int Width
		{
			get { return width; }
			set
			{
				width = value;
				if (View != null) { View.Width = value; View.FillWeight = value; }
			}
		}
	}

	public class OptionsColumn
	{
		public DefaultBoolean AllowSort { get; set; } = DefaultBoolean.Default;
		public bool ShowCaption { get; set; } = true;
	}

	public class GridColumnCollection : Collection<GridColumn>
	{
		readonly GridView view;

		public GridColumnCollection(GridView view)
		{
			this.view = view;
		}

		public void AddRange(GridColumn[] columns)
		{
			foreach (GridColumn column in columns) Add(column);
		}

		public GridColumn AddVisible(string fieldName)
		{
			GridColumn column = new GridColumn { FieldName = fieldName, Name = fieldName };
			Add(column);
			return column;
		}

		protected override void InsertItem(int index, GridColumn item)
		{
			base.InsertItem(index, item);
			view.SyncColumns();
		}

		protected override void RemoveItem(int index)
		{
			base.RemoveItem(index);
			view.SyncColumns();
		}

		protected override void ClearItems()
		{
			base.ClearItems();
			view.SyncColumns();
		}
	}
}
