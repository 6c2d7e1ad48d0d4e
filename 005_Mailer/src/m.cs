using System;

namespace Mailer
{
	/// <summary>
	/// The program's globals, created once at start by <see cref="Program.Main"/>.
	/// </summary>
	public class m
	{
		public static MainForm MainForm;
		public static ContactLists.Lists Lists;
		public static ContactLists.ListManager listManager;

		/// <summary>
		/// Creates the globals that the program's parts use.
		/// </summary>
		public static void Init()
		{
			ContactLists.StaticLists.Lists = Lists = new ContactLists.Lists(FileNames.ContactsDatabases, FileNames.TemplDatabaseFileName, Folders.Data);
			listManager = ContactLists.StaticLists.ListManager;
		}
	}
}
