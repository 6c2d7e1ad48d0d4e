using System;
using System.Collections;

namespace Mailer
{
	/// <summary>
	/// A script's parameters, or the values a script call gives them, in order.
	/// </summary>
	[Serializable]
	public class Parameters : ArrayList
	{
		public new Parameter this[int index]
		{
			get { return (Parameter)base[index]; }
			set { base[index] = value; }
		}

		/// <summary>
		/// The value of the named parameter, or "" when there is none.
		/// </summary>
		public string this[string name]
		{
			get
			{
				foreach (Parameter p in this)
					if (p.Name == name)
						return p.Value;
				return "";
			}
		}

		public int Add(string name, string value)
		{
			return base.Add(new Parameter(name, value));
		}

		public new Parameters Clone()
		{
			Parameters parameters = new Parameters();
			foreach (Parameter p in this)
				parameters.Add(p.Name, p.Value);
			return parameters;
		}
	}
}
