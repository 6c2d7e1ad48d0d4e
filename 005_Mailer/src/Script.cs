using System;
using System.Text.RegularExpressions;

namespace Mailer
{
	/// <summary>
	/// A user script in VBScript or JScript. Its value is what its text evaluates to; the text
	/// reads each parameter as Parameters("Name").
	/// </summary>
	[Serializable]
	public class Script
	{
		public string Name = "";
		public string Language = "";
		public string Text = "";
		public Parameters Parameters = new Parameters();

		private static Regex regexParameter = new Regex(@"/([^=\s/}]+)=([^\s}]*)", RegexOptions.Compiled);

		/// <summary>
		/// The parameters of a call such as "{{Name /id=Email /n=FirstName}}": id=Email, n=FirstName.
		/// </summary>
		public static Parameters ParseParameters(string matchString)
		{
			Parameters parameters = new Parameters();
			foreach (Match match in regexParameter.Matches(matchString))
				parameters.Add(match.Groups[1].Value, match.Groups[2].Value);
			return parameters;
		}

		/// <summary>
		/// Runs the text with these parameter values and returns its value as text ("" for none).
		/// JScript runs on Jint; other languages go to the script control.
		/// </summary>
		public string Run(Parameters parameters)
		{
			if (Language == "JScript")
			{
				Jint.Engine engine = new Jint.Engine();
				engine.SetValue("Parameters", new Func<string, string>(name => parameters[name]));
				return Convert.ToString(engine.Evaluate(Text).ToObject());
			}
			MSScriptControl.ScriptControlClass control = new MSScriptControl.ScriptControlClass();
			control.Language = Language;
			return Convert.ToString(control.Eval(Text));
		}

		public Script Clone()
		{
			Script script = (Script)MemberwiseClone();
			script.Parameters = Parameters.Clone();
			return script;
		}
	}
}
