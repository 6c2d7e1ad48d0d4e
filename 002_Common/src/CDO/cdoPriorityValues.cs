namespace CDO
{
	/// <summary>
	/// Message priority, sent as the Importance and X-Priority headers.
	/// </summary>
	public enum cdoPriorityValues
	{
		cdoLow = -1,
		cdoNormal = 0,
		cdoHigh = 1
	}
}
