using System;
using System.Collections;
using Common;

namespace ContactLists
{
	/// <summary>
	/// The contacts databases the user switches between, and the current one. Saved in the file
	/// the program names (the Mailer's FileNames.ContactsDatabases).
	/// </summary>
	[Serializable]
	public class ContactsDatabases : ArrayList
	{
		public ContactsDatabase Current;
		[NonSerialized]
		private string fileName;

		public new ContactsDatabase this[int index]
		{
			get { return (ContactsDatabase)base[index]; }
		}

		/// <summary>
		/// The database with this name, or null.
		/// </summary>
		public ContactsDatabase this[string name]
		{
			get
			{
				foreach (ContactsDatabase contactsDatabase in this)
					if (contactsDatabase.Name == name)
						return contactsDatabase;
				return null;
			}
		}

		/// <summary>
		/// Reads the file; when there is none, the list holds one database, defaultDatabase.
		/// </summary>
		public static ContactsDatabases Deserialize(string fileName, ContactsDatabase defaultDatabase)
		{
			ContactsDatabases contactsDatabases = (ContactsDatabases)BinarySerializer.Deserialize(fileName);
			if (contactsDatabases == null)
			{
				contactsDatabases = new ContactsDatabases();
				contactsDatabases.Add(defaultDatabase);
				contactsDatabases.Current = defaultDatabase;
			}
			contactsDatabases.fileName = fileName;
			return contactsDatabases;
		}

		public void Serialize()
		{
			BinarySerializer.Serialize(fileName, this);
		}
	}
}
