using System.Collections.Generic;

namespace Interfaces
{
	/// <summary>
	/// The steps of a wizard by name.
	/// </summary>
	public class StepsDictionary : Dictionary<string, IWizardStep>
	{
	}
}
