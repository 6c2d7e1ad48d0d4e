using System;

namespace Mailer
{
	/// <summary>
	/// A named value handed to a script.
	/// </summary>
	[Serializable]
	public class Parameter
	{
		public string Name;
		public string Value;

		public Parameter(string name, string value)
		{
			Name = name;
			Value = value;
		}
	}
}
