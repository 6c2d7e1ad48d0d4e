namespace Network
{
	/// <summary>
	/// Normal: one connection to the relay at a time; MultiThreaded: as many as its ThreadsCount.
	/// </summary>
	public enum RelaySendingMode
	{
		Normal,
		MultiThreaded
	}
}
