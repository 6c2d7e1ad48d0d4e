using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace Common
{
	/// <summary>
	/// Small helpers: closing connections and recordsets, starting a document or URL, and the
	/// versions of the system parts that reports name.
	/// </summary>
	public static class Tools
	{
		/// <summary>
		/// Closes a connection or recordset of any kind (ADODB, OleDb). A null or already closed
		/// object is passed over.
		/// </summary>
		public static void Close(object obj)
		{
			try
			{
				if (obj != null)
					obj.GetType().InvokeMember("Close", BindingFlags.InvokeMethod, null, obj, null);
			}
			catch {}
		}

		public static void ReleaseComObject(object obj)
		{
			if (obj != null && Marshal.IsComObject(obj))
				Marshal.ReleaseComObject(obj);
		}

		/// <summary>
		/// Opens a file, folder or URL with the program the system gives it.
		/// </summary>
		public static void ShellExecute(string fileName)
		{
			try
			{
				Process.Start(fileName);
			}
			catch (Exception e)
			{
				ExMgr.Alert(e);
			}
		}

		public static void GarbageCollect()
		{
			GC.Collect();
			GC.WaitForPendingFinalizers();
		}

		public static string GetOSVersion()
		{
			return Environment.OSVersion.ToString();
		}

		public static string GetIEVersion()
		{
			return GetMachineValue(@"SOFTWARE\Microsoft\Internet Explorer", "Version");
		}

		public static string GetMDACVersion()
		{
			return GetMachineValue(@"SOFTWARE\Microsoft\DataAccess", "FullInstallVer");
		}

		public static string GetMicrosoftJetVersion()
		{
			string fileName = Path.Combine(Environment.SystemDirectory, "msjet40.dll");
			return File.Exists(fileName) ? FileVersionInfo.GetVersionInfo(fileName).FileVersion : "";
		}

		/// <summary>
		/// An absent key or value gives an empty string.
		/// </summary>
		private static string GetMachineValue(string key, string name)
		{
			try
			{
				using (RegistryKey rk = Registry.LocalMachine.OpenSubKey(key))
					return rk == null ? "" : Convert.ToString(rk.GetValue(name));
			}
			catch
			{
				return "";
			}
		}
	}
}
