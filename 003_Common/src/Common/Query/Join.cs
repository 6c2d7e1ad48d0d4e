using System;

namespace Common.Query
{
	/// <summary>
	/// Rows of two tables that match on a field of each.
	/// </summary>
	[Serializable]
	public class Join
	{
		public string Table1;
		public string Field1;
		public string Table2;
		public string Field2;

		public override string ToString()
		{
			return "[" + Table1 + "].[" + Field1 + "] = [" + Table2 + "].[" + Field2 + "]";
		}
	}
}
