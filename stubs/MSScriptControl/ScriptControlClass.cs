using System;

namespace MSScriptControl
{
	/// <summary>
	/// Stands in for the Windows Script Host's script control, which runs the Mailer's VBScript
	/// scripts. No VBScript engine exists on this machine, so running one says so.
	/// </summary>
	public class ScriptControlClass
	{
		public string Language;

		public object Eval(string expression)
		{
			throw new NotSupportedException(Language + " scripts need the Windows Script Host, which this machine lacks; write the script in JScript.");
		}
	}
}
