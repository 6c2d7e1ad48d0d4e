using System;
using Common;

namespace Mailer
{
	/// <summary>
	/// This class represents a script call.
	/// </summary>
	[Serializable]
	public class ScriptCall
	{
		public Parameters	Parameters;
		public string		MatchString = "";
		public string		Name = "";

		public ScriptCall()
		{ }

		/// <summary>
		/// The name runs from index 2 to the first space, or to the closing braces of a call
		/// without parameters.
		/// </summary>
		public ScriptCall(string matchString)
		{
			MatchString = matchString;
			int ind = matchString.IndexOf(" ");
			if (ind < 0) ind = matchString.Length - 2;
			Name = matchString.Substring(2, ind-2);

			Parameters = Script.ParseParameters(matchString);
		}

		/// <summary>
		/// Creates clone of this object.
		/// </summary>
		public ScriptCall Clone()
		{
			ScriptCall sc = new ScriptCall();
			sc.MatchString = MatchString;
			sc.Name = Name;
			// Parameters is cloned rather than shared, so it must not be null here.
			sc.Parameters = Parameters.Clone();
			return sc;
		}
	}
}
