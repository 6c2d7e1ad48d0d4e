using System;

namespace Common
{
	/// <summary>
	/// Base of the recipient sources (database sources, queries, text files): a named source and
	/// the names of the columns it gives.
	/// </summary>
	[Serializable]
	public abstract class ASource
	{
		public string Name = "";
		public string[] fields = new string[0];
	}
}
