using System;

namespace Mailer
{
	/// <summary>
	/// The program's globals, created once at start by <see cref="Program.Main"/>.
	/// </summary>
	public class m
	{
		public static MainForm MainForm;
		public static Scripts Scripts;

		/// <summary>
		/// Creates the globals that the program's parts use.
		/// </summary>
		public static void Init()
		{
			Scripts = Scripts.Deserialize(FileNames.Scripts);
		}
	}
}
