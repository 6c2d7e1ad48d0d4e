using System.Collections.Generic;
using System.Windows.Forms;

namespace Common.Data.DBSource
{
	/// <summary>
	/// The columns of a table to check for a dynamic SQL source; FieldChecked tells each change.
	/// </summary>
	public class DBFields : UserControl
	{
		public event VoidStringBoolDelegate FieldChecked;
		private CheckedListBox checkedListBox;

		public DBFields()
		{
			checkedListBox = new CheckedListBox();
			checkedListBox.Dock = DockStyle.Fill;
			checkedListBox.CheckOnClick = true;
			checkedListBox.ItemCheck += delegate(object sender, ItemCheckEventArgs e)
			{
				if (e.NewValue == CheckState.Checked && MaxLength > 0 && checkedListBox.CheckedItems.Count >= MaxLength)
					e.NewValue = CheckState.Unchecked;
				else if (FieldChecked != null)
					FieldChecked(checkedListBox.Items[e.Index].ToString(), e.NewValue == CheckState.Checked);
			};
			Controls.Add(checkedListBox);
		}

		/// <summary>
		/// The most fields that may be checked; 0 is no limit.
		/// </summary>
		public int MaxLength { get; set; }

		public void Bind(List<string> fields)
		{
			checkedListBox.Items.Clear();
			checkedListBox.Items.AddRange(fields.ToArray());
		}

		public void SetCheckedFields(DynamicSqlFields fields)
		{
			for (int i = 0; i < checkedListBox.Items.Count; i++)
				checkedListBox.SetItemChecked(i, fields.Contains(checkedListBox.Items[i].ToString()));
		}
	}
}
