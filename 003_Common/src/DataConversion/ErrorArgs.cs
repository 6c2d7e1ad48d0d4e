using System;

namespace DataConversion
{
	/// <summary>
	/// An error reported during a conversion: its code, the step it happened in and the message.
	/// </summary>
	public class ErrorArgs : EventArgs
	{
		public int Code;
		public string Source;
		public string Message;

		public ErrorArgs(int code, string source, string message)
		{
			Code = code;
			Source = source;
			Message = message;
		}
	}
}
