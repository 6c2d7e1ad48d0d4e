namespace Common
{
	/// <summary>
	/// Explicit values keep each edition's stored number fixed.
	/// </summary>
	public enum ProductVersion : int
	{
		Free = 0,
		Basic = 1,
		Professional = 2,
	}
}
