using Common;

namespace ContactLists
{
	/// <summary>
	/// An address to add to a list: a field for each of the list's columns, with no value yet.
	/// </summary>
	public class Recipient
	{
		public MemFields Fields = new MemFields();

		public Recipient()
		{
			foreach (string column in List.Columns)
				Fields.Add(column, null);
		}
	}
}
