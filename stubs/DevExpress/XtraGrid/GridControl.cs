// Stand-in for DevExpress.XtraGrid.GridControl (DevExpress WinForms, not served here): a DataGridView
// showing the DataSource bound to it through the columns of its main view, which it tells of
// focus moves, row heights and row styles.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid
{
	public enum ColumnSortMode { Default, Value, DisplayText, Custom }

	public class GridControl : DataGridView
	{
		BaseView mainView;

		public GridControl()
		{
			AllowUserToAddRows = false;
			AllowUserToDeleteRows = false;
			MultiSelect = false;
			SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			BackgroundColor = SystemColors.Window;
			RowHeadersWidth = 20;
		}

		public BaseView MainView
		{
			get { return mainView; }
			set { mainView = value; if (value != null) value.GridControl = this; }
		}

		public BaseView FocusedView
		{
			get { return mainView; }
		}

		public List<BaseView> ViewCollection { get; } = new List<BaseView>();
		public List<RepositoryItem> RepositoryItems { get; } = new List<RepositoryItem>();
		public ControlNavigator EmbeddedNavigator { get; } = new ControlNavigator();
		public object MenuManager { get; set; }

		GridView View
		{
			get { return mainView as GridView; }
		}

		// The designer sets the columns' fields and editors after adding them: take them as set now.
		protected override void OnCreateControl()
		{
			if (View != null)
			{
				object data = DataSource;
				DataSource = null;
				View.SyncColumns();
				DataSource = data;
			}
			base.OnCreateControl();
		}

		protected override void OnCurrentCellChanged(System.EventArgs e)
		{
			base.OnCurrentCellChanged(e);
			View?.CheckFocus();
		}

		protected override void OnDataBindingComplete(DataGridViewBindingCompleteEventArgs e)
		{
			base.OnDataBindingComplete(e);
			View?.CalcRowHeights();
		}

		protected override void OnCellFormatting(DataGridViewCellFormattingEventArgs e)
		{
			if (e.ColumnIndex >= 0 && Columns[e.ColumnIndex].Tag is Columns.GridColumn col && col.ColumnEdit is RepositoryItemImageComboBox images)
			{
				e.Value = images.GetImage(e.Value);
				e.FormattingApplied = true;
			}
			View?.StyleRow(e);
			base.OnCellFormatting(e);
		}
	}
}
