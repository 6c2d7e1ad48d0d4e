using System;
using System.Windows.Forms;

namespace VerifierPro
{
	/// <summary>
	/// VerifierPro's start: creates the globals and the main window, and runs it.
	/// </summary>
	public static class Program
	{
		[STAThread]
		public static void Main()
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			Application.Run(Start());
		}

		/// <summary>
		/// Creates <see cref="m"/> and <see cref="MainForm"/> as the program joins them.
		/// </summary>
		public static MainForm Start()
		{
			m.Init();
			m.MainForm = new MainForm();
			ContactLists.StaticLists.MainForm = Common.StaticCommon.MainForm = m.MainForm;
			return m.MainForm;
		}
	}
}
