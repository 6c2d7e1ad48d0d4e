using System.Collections.Generic;
using System.Windows.Forms;

namespace Common.Query
{
	/// <summary>
	/// A box of fields for each checked table of the query; checking a field selects it.
	/// </summary>
	public class FieldsBox : UserControl
	{
		public List<TableFields> cr = new List<TableFields>();
		private Query query;

		public void InitializeQuery(Query query)
		{
			this.query = query;
		}

		public void Activate()
		{
			Controls.Clear();
			cr.Clear();
			foreach (Table table in query.Tables)
				if (table.Checked)
				{
					TableFields box = new TableFields(table);
					box.Dock = DockStyle.Left;
					cr.Add(box);
					Controls.Add(box);
				}
		}

		public int CountCheckedFiels
		{
			get
			{
				int count = 0;
				foreach (TableFields box in cr)
					count += box.CheckedListBox.CheckedItems.Count;
				return count;
			}
		}

		/// <summary>
		/// Keeps the table's fields in checkedItems checked, and only those.
		/// </summary>
		public void GetCheckField(CheckedListBox.CheckedItemCollection checkedItems, string nameTable)
		{
			foreach (Table table in query.Tables)
				if (table.Name == nameTable)
					foreach (Field field in table.Fields)
						field.Checked = checkedItems.Contains(field.Name);
		}
	}
}
