using System;

namespace ContactLists
{
	/// <summary>
	/// A contacts database: a copy of the template database in a file of its own.
	/// </summary>
	[Serializable]
	public class ContactsDatabase
	{
		public string Name;
		public string FileName;

		public ContactsDatabase(string name, string fileName)
		{
			Name = name;
			FileName = fileName;
		}
	}
}
