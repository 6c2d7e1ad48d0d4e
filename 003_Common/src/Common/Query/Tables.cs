using System;
using System.Collections.Generic;

namespace Common.Query
{
	/// <summary>
	/// The tables of a database.
	/// </summary>
	[Serializable]
	public class Tables : List<Table>
	{
		/// <summary>
		/// Unchecks the table at that position and its fields.
		/// </summary>
		public void CheckedClearItem(int index)
		{
			this[index].Checked = false;
			foreach (Field field in this[index].Fields)
				field.Checked = false;
		}
	}
}
