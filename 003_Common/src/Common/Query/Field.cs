using System;

namespace Common.Query
{
	/// <summary>
	/// A column of a query table; Checked marks it as selected.
	/// </summary>
	[Serializable]
	public class Field
	{
		public string Name;
		public bool Checked;

		public Field(string name)
		{
			Name = name;
		}
	}
}
