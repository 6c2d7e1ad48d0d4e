namespace Network
{
	/// <summary>
	/// A server's reply: its code and its whole text. A failure that never reached a server gets
	/// the code that Common.SendingResults gives it and a text of its own.
	/// </summary>
	public class Reply
	{
		public int IntCode;
		public string Message = "";

		public bool IsOK
		{
			get{ return IntCode >= 200 && IntCode < 300; }
		}
	}
}
