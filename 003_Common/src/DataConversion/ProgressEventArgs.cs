using System;

namespace DataConversion
{
	/// <summary>
	/// The progress of a conversion, within the range InitProgressEventArgs gave.
	/// </summary>
	public class ProgressEventArgs : EventArgs
	{
		public int Value;

		public ProgressEventArgs(int value)
		{
			Value = value;
		}
	}
}
