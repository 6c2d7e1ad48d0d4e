using System;

namespace DataConversion
{
	/// <summary>
	/// A conversion failure: its code, the step it happened in (Source) and the message.
	/// </summary>
	public class DataConvertionException : Exception
	{
		public int Code;

		public DataConvertionException(int code, string source, string message) : base(message)
		{
			Code = code;
			Source = source;
		}
	}
}
