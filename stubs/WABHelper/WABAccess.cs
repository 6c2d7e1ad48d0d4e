// Stands in for the Windows Address Book reader (WABHelper.WABAccess): opens the address book
// file the caller names (the WAB4 "Wab File Name" registry value), read as text, one contact a
// line: "Name <address>" or a bare address.
using System.Collections.Generic;
using System.IO;
using Import;

namespace WABHelper
{
	public class WABAccess
	{
		List<AddressEntry> entries = new List<AddressEntry>();
		int index;

		public int Count
		{
			get { return entries.Count; }
		}

		public void Open(string fileName)
		{
			entries.Clear();
			index = 0;
			foreach (string line in File.ReadAllLines(fileName))
			{
				AddressEntry e = AddressEntry.Parse(line);
				if (e != null) entries.Add(e);
			}
		}

		/// <summary>"Email" or "Name" of the current contact.</summary>
		public string GetProperty(string name)
		{
			if (index >= entries.Count) return "";
			return name == "Email" ? entries[index].Address : entries[index].Name;
		}

		public void MoveNext()
		{
			index++;
		}

		public void Close()
		{
			entries.Clear();
		}
	}
}
