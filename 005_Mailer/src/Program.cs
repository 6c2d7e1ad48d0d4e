using System;
using System.Windows.Forms;

namespace Mailer
{
	/// <summary>
	/// The Mailer's start: creates the globals and the main window, and runs it.
	/// </summary>
	public static class Program
	{
		[STAThread]
		public static void Main()
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			MainForm form = Start();
			new Scheduler().Start();
			Application.Run(form);
		}

		/// <summary>
		/// Creates <see cref="m"/> and <see cref="MainForm"/> as the program joins them.
		/// </summary>
		public static MainForm Start()
		{
			m.Init();
			m.TrackProxy.Init();
			m.TrackProxy.StartGetTrackStatistics();
			m.MainForm = new MainForm();
			ContactLists.StaticLists.MainForm = Common.StaticCommon.MainForm = m.MainForm;
			return m.MainForm;
		}
	}
}
