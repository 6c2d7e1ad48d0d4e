// Stand-in for SourceGrid2.Cells.Real (SourceGrid 2, not served here): the cells put into a Grid, each
// shown by a DataGridView cell; a cell without an editing DataModel is read-only.
using System;
using System.Drawing;
using System.Windows.Forms;
using SourceGrid2.DataModels;

namespace SourceGrid2.Cells.Real
{
	public class Cell
	{
		object value;
		Color backColor;
		EditorTextBox dataModel;
		DataGridViewCell view;

		public Cell(object value)
		{
			this.value = value;
		}

		/// <summary>
		/// The type is ignored, so no DataModel is made; SourceGrid builds an editor from it.
		/// </summary>
		public Cell(object value, Type type) : this(value) { }

		public object Tag { get; set; }

		public object Value
		{
			get { return value; }
			set { this.value = value; if (view != null) view.Value = value; }
		}

		public Color BackColor
		{
			get { return backColor; }
			set { backColor = value; if (view != null) view.Style.BackColor = value; }
		}

		public EditorTextBox DataModel
		{
			get { return dataModel; }
			set { dataModel = value; if (view != null) view.ReadOnly = value == null || !value.EnableEdit; }
		}

		internal virtual DataGridViewCell CreateView()
		{
			return new DataGridViewTextBoxCell();
		}

		internal void Attach(DataGridViewCell view)
		{
			this.view = view;
			view.Tag = this;
			view.Value = value;
			if (!backColor.IsEmpty) view.Style.BackColor = backColor;
			view.ReadOnly = dataModel == null || !dataModel.EnableEdit;
		}
	}

	public class CheckBox : Cell
	{
		public CheckBox(bool checkedValue) : base(checkedValue) { }

		internal override DataGridViewCell CreateView()
		{
			return new DataGridViewCheckBoxCell();
		}
	}

	public class ColumnHeader : Cell
	{
		public ColumnHeader(string caption) : base(caption)
		{
			BackColor = SystemColors.Control;
		}
	}

	public class RowHeader : Cell
	{
		public RowHeader(string caption) : base(caption)
		{
			BackColor = SystemColors.Control;
		}
	}
}
