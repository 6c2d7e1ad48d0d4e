namespace Network.POP3
{
	/// <summary>
	/// A message in a POP3 mailbox: its number in this session, its unique id and its size.
	/// </summary>
	public class MessageInfo
	{
		public string ID;
		public string SUID;
		public int Size;
	}
}
