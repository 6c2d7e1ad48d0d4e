/*
 * Builds the paths of the mailer's folders under the roaming application-data folder and creates
 * any that are missing. This runs once, on the first access to any member of the class.
 */
using System;
using System.IO;

#pragma warning disable 1591

namespace Mailer
{
	public class Folders
	{
		public static string	CommonProgramFiles;
		public static string	Database;
		public static string	Data;
		public static string	Temp;
		public static string	Messages;
		public static string	Templates;

		static Folders()
		{
			CommonProgramFiles = Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles);
			Database = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "LiveSoftware", "Database");
			// Temp, Messages and Templates are all nested under this folder.
			Data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "LiveSoftware", "Mailer");
			Temp = Path.Combine(Data, "Temp");
			Messages = Path.Combine(Data, "Messages");
			Templates = Path.Combine(Data, "Templates");

			// Directory.CreateDirectory also creates missing parent folders. If creation fails,
			// the exception reaches callers as a TypeInitializationException.
			if(!Directory.Exists(Database)) Directory.CreateDirectory(Database);
			if(!Directory.Exists(Data)) Directory.CreateDirectory(Data);
			if(!Directory.Exists(Temp)) Directory.CreateDirectory(Temp);
			if(!Directory.Exists(Messages)) Directory.CreateDirectory(Messages);
			if(!Directory.Exists(Templates)) Directory.CreateDirectory(Templates);
		}
	}
}
