using System;

namespace Mailer
{
	/// <summary>
	/// A script that a message calls as {{Name param=Field ...}}; its value replaces the call.
	/// </summary>
	[Serializable]
	public class Script
	{
		public string Name = "";
		public string Language = "JScript";
		public string Text = "";
		public Parameters Parameters = new Parameters();

		/// <summary>
		/// The name=value pairs after the script's name in a call, e.g. "{{Greet who=FirstName}}".
		/// </summary>
		public static Parameters ParseParameters(string matchString)
		{
			Parameters parameters = new Parameters();
			string[] words = matchString.Trim('{', '}').Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			for (int i = 1; i < words.Length; i++)
			{
				int eq = words[i].IndexOf('=');
				if (eq > 0)
					parameters.Add(words[i].Substring(0, eq), words[i].Substring(eq + 1));
			}
			return parameters;
		}
	}
}
