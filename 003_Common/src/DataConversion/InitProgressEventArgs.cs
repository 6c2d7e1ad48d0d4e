using System;

namespace DataConversion
{
	/// <summary>
	/// The range that the progress of a conversion will run over.
	/// </summary>
	public class InitProgressEventArgs : EventArgs
	{
		public int Minimum;
		public int Maximum;

		public InitProgressEventArgs(int minimum, int maximum)
		{
			Minimum = minimum;
			Maximum = maximum;
		}
	}
}
