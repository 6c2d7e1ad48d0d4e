using System.Windows.Forms;

namespace Common.Query
{
	/// <summary>
	/// The fields of one table of the query, in a box captioned with its name.
	/// </summary>
	public class TableFields : GroupBox
	{
		public string NameTable;
		public CheckedListBox CheckedListBox;

		public TableFields(Table table)
		{
			NameTable = table.Name;
			Text = table.Name;
			Width = 180;
			CheckedListBox = new CheckedListBox();
			CheckedListBox.Dock = DockStyle.Fill;
			CheckedListBox.CheckOnClick = true;
			foreach (Field field in table.Fields)
				CheckedListBox.Items.Add(field.Name, field.Checked);
			CheckedListBox.ItemCheck += delegate(object sender, ItemCheckEventArgs e)
			{
				table.Fields[e.Index].Checked = e.NewValue == CheckState.Checked;
			};
			Controls.Add(CheckedListBox);
		}
	}
}
