namespace Network.SMTP
{
	/// <summary>
	/// Direct: connect to the recipients' servers from this machine.
	/// </summary>
	public enum SendingType
	{
		Direct
	}
}
