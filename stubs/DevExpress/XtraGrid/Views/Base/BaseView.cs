// Stand-in for DevExpress.XtraGrid.Views.Base (DevExpress WinForms, not served here): the view that a
// GridControl shows its data through, and its focused-row event.
using System;
using System.ComponentModel;

namespace DevExpress.XtraGrid.Views.Base
{
	public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);

	public class FocusedRowChangedEventArgs : EventArgs
	{
		public FocusedRowChangedEventArgs(int prevFocusedRowHandle, int focusedRowHandle)
		{
			PrevFocusedRowHandle = prevFocusedRowHandle;
			FocusedRowHandle = focusedRowHandle;
		}

		public int PrevFocusedRowHandle { get; }
		public int FocusedRowHandle { get; }
	}

	public class BaseView : Component, ISupportInitialize
	{
		GridControl grid;

		public string Name { get; set; }

		public GridControl GridControl
		{
			get { return grid; }
			set { grid = value; OnGridControlChanged(); }
		}

		protected virtual void OnGridControlChanged() { }

		void ISupportInitialize.BeginInit() { }
		void ISupportInitialize.EndInit() { }
	}
}
