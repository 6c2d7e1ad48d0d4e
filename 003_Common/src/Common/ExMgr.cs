using System;
using System.Diagnostics;

namespace Common
{
	/// <summary>
	/// Error manager. Error shows an unexpected error to the user in ErrorDlg; Alert only records
	/// it (Trace), so a worker loop that alerts goes on with its next item.
	/// </summary>
	public static class ExMgr
	{
		public static void Error(Exception e)
		{
			Error(e.Message, e);
		}

		public static void Error(string message, Exception e)
		{
			Alert(message, e);
			ErrorDlg dlg = new ErrorDlg();
			dlg.Open(message, e.ToString(), e);
			dlg.Dispose();
		}

		public static void Alert(Exception e)
		{
			Alert(e.Message, e);
		}

		public static void Alert(string message, Exception e)
		{
			Trace.TraceError("{0:s} {1}\r\n{2}", DateTime.Now, message, e);
		}
	}
}
