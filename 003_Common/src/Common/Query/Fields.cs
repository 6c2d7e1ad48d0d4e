using System;
using System.Collections.Generic;

namespace Common.Query
{
	/// <summary>
	/// The columns of a query table, by position or by name (case-insensitive).
	/// </summary>
	[Serializable]
	public class Fields : List<Field>
	{
		public Field this[string name]
		{
			get { return Find(delegate(Field f) { return string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase); }); }
		}
	}
}
