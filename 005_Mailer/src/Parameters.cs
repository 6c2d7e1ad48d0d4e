using System;
using System.Collections.Generic;

namespace Mailer
{
	/// <summary>
	/// A script's parameters in order: each a name and its value (in a script call, the recipient
	/// field that gives the value).
	/// </summary>
	[Serializable]
	public class Parameters : List<Parameters.Parameter>
	{
		[Serializable]
		public class Parameter
		{
			public string Name;
			public string Value;
		}

		public void Add(string name, string value)
		{
			Add(new Parameter { Name = name, Value = value });
		}

		/// <summary>
		/// The value of the named parameter, or "" when there is none.
		/// </summary>
		public string this[string name]
		{
			get
			{
				Parameter parameter = Find(p => p.Name == name);
				return parameter == null ? "" : parameter.Value;
			}
		}

		public Parameters Clone()
		{
			Parameters clone = new Parameters();
			foreach (Parameter parameter in this)
				clone.Add(parameter.Name, parameter.Value);
			return clone;
		}
	}
}
