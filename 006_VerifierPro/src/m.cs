using System;
using System.IO;

namespace VerifierPro
{
	/// <summary>
	/// The program's globals, created once at start by <see cref="Program.Main"/>.
	/// </summary>
	public class m
	{
		public static MainForm MainForm;

		/// <summary>
		/// Creates the globals that the program's parts use.
		/// </summary>
		public static void Init()
		{
			string data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "LiveSoftware", "VerifierPro");
			Directory.CreateDirectory(data);
			ContactLists.StaticLists.Lists = new ContactLists.Lists(Path.Combine(data, "ContactsDatabase.bin"), Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "ContactLists.mdb"), data);
		}
	}
}
