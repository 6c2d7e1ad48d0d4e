/*
 * Caches resolved IP addresses per host name for the whole process, each entry stamped with the
 * time it was stored. Add replaces any entry for the host with a fresh timestamp. Get returns the
 * addresses while the entry is younger than holdTime and removes the entry once it is older. Both
 * lock the shared table. The two obsolete methods save and reload the table as tab-separated lines
 * in IPCache.dat in the current directory.
 */
using System;
using System.IO;
using System.Net;
using System.Collections;
using System.Globalization;

namespace Network.SMTP
{
	public class IPAddressCache
	{
		private static Hashtable items = new Hashtable();
		private static TimeSpan holdTime = new TimeSpan(3,0,0,0);	//3 days

		[Obsolete]
		public static void SerializeCache()
		{
			FileStream stream = new FileStream("IPCache.dat",FileMode.Create);
			StreamWriter writer = new StreamWriter(stream);
			foreach (DictionaryEntry pair in items)
			{
				CacheEntry entry = (CacheEntry)pair.Value;
				string addresses = "";
				if (entry.IPAddesses != null)
				{
					for (int i=0; i<entry.IPAddesses.Length; i++)
					{
						if (entry.IPAddesses[i] == null)
							continue;
						if (addresses.Length > 0)
							addresses += ",";
						addresses += entry.IPAddesses[i].ToString();
					}
				}
				writer.WriteLine((string)pair.Key + "\t" + entry.Time.ToBinary().ToString(CultureInfo.InvariantCulture) + "\t" + addresses);
			}
			writer.Flush();
			stream.Close();
		}

		[Obsolete]
		public static void DeSerializeCache()
		{
			FileStream stream = new FileStream("IPCache.dat",FileMode.Open);
			StreamReader reader = new StreamReader(stream);
			Hashtable loaded = new Hashtable();
			string line;
			while ((line = reader.ReadLine()) != null)
			{
				string[] parts = line.Split('\t');
				long ticks;
				// Lines with fewer than three fields, an empty host or an unreadable timestamp are
				// skipped. Address text that does not parse is dropped, so an entry may load with
				// an empty array.
				if (parts.Length < 3 || parts[0].Length == 0 || !long.TryParse(parts[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out ticks))
					continue;
				ArrayList addresses = new ArrayList();
				foreach (string text in parts[2].Split(new char[] {','}, StringSplitOptions.RemoveEmptyEntries))
				{
					IPAddress address;
					if (IPAddress.TryParse(text, out address))
						addresses.Add(address);
				}
				loaded[parts[0]] = new CacheEntry((IPAddress[])addresses.ToArray(typeof(IPAddress)), DateTime.FromBinary(ticks), parts[0]);
			}
			items = loaded;
			stream.Close();
		}

		public static IPAddress[] Get(string hostName)
		{
			// An empty name is never cached and returns null; a null name throws on Length.
			if (hostName.Length==0)
				return null;

			IPAddress[] retval = null;

			lock(items)
			{
				if (items.Contains(hostName))
				{
					CacheEntry entry = (CacheEntry)items[hostName];
					// An entry stored at noon on one day is still returned until just before noon
					// three days later; from then on Get removes it and returns null.
					if (DateTime.Now < (entry.Time + holdTime))
					{
						//not expired
						retval = entry.IPAddesses;
					}
					else
					{
						//expired, remove
						items.Remove(hostName);
					}
				}
			}
			return retval;
		}

		public static void Add(string hostName, IPAddress[] ipAddresses)
		{
			if (hostName.Length==0)
				return;
			lock(items)
			{
				if (items.Contains(hostName))
					items.Remove(hostName);
				items.Add(hostName, new CacheEntry(ipAddresses, DateTime.Now, hostName));
			}
		}
	}
}
