namespace Common
{
	/// <summary>
	/// A value typed for a column of a DB source's table, as a row is added or edited.
	/// </summary>
	public class DBData
	{
		public string Field;
		public string Value;
	}
}
