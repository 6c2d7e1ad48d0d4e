// Stands in for the Outlook address lists reader (Import.ImportAddresses over Outlook's COM
// interface): reads the lists from the text file named by the registry value
// HKCU\Software\Microsoft\Office\Outlook\Contacts File. A line "[name]" starts a list; every
// other line is a contact, "Name <address>" or a bare address.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Microsoft.Win32;

namespace Import
{
	public class AddressEntry
	{
		public string Name;
		public string Address;

		/// <summary>A contact read from a line, or null when the line holds no address.</summary>
		public static AddressEntry Parse(string line)
		{
			Match m = Regex.Match(line, @"[^\s<>"",;]+@[^\s<>"",;]+");
			if (!m.Success) return null;
			AddressEntry e = new AddressEntry();
			e.Address = m.Value;
			e.Name = line.Remove(m.Index, m.Length).Trim(' ', '\t', '<', '>', '"', ',', ';');
			return e;
		}
	}

	public class AddressList : List<AddressEntry>
	{
		public string Name;
	}

	public class ImportAddresses
	{
		public List<AddressList> GetAddressLists()
		{
			string fileName;
			using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Office\Outlook"))
				fileName = key == null ? null : key.GetValue("Contacts File") as string;
			if (fileName == null || !File.Exists(fileName))
				return null;
			List<AddressList> lists = new List<AddressList>();
			foreach (string line in File.ReadAllLines(fileName))
			{
				if (line.StartsWith("["))
				{
					lists.Add(new AddressList { Name = line.Trim('[', ']', ' ') });
					continue;
				}
				AddressEntry e = AddressEntry.Parse(line);
				if (e == null) continue;
				if (lists.Count == 0) lists.Add(new AddressList { Name = "Contacts" });
				lists[lists.Count - 1].Add(e);
			}
			return lists;
		}
	}
}
