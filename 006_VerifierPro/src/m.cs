using System;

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
		}
	}
}
