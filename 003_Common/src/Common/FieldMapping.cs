using System;

namespace Common
{
	/// <summary>
	/// Ties a field the program needs (Name) to a column of the user's table (TableField; empty
	/// while unmapped).
	/// </summary>
	[Serializable]
	public class FieldMapping
	{
		public string Name;
		public bool Required;
		public string TableField = "";

		public FieldMapping(string name, bool required)
		{
			Name = name;
			Required = required;
		}
	}
}
