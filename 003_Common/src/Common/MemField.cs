namespace Common
{
	/// <summary>
	/// A named value of a record held in memory.
	/// </summary>
	public class MemField
	{
		public string Name;
		public object Value;

		public MemField(string name, object value)
		{
			Name = name;
			Value = value;
		}
	}
}
