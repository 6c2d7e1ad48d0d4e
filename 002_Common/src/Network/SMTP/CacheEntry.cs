using System;
using System.Net;

namespace Network.SMTP
{
	/// <summary>
	/// The addresses of a host and when they were looked up.
	/// </summary>
	public class CacheEntry
	{
		public IPAddress[] IPAddesses;
		public DateTime Time;
		public string HostName;

		public CacheEntry(IPAddress[] ipAddresses, DateTime time, string hostName)
		{
			IPAddesses = ipAddresses;
			Time = time;
			HostName = hostName;
		}
	}
}
