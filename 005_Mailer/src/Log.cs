using System;
using System.Data.OleDb;
using System.IO;

namespace Mailer
{
	/// <summary>
	/// The program's log: one row a LogItem in table Log of log.mdb, made from the shipped empty
	/// FileNames.LogTemplate when missing.
	/// </summary>
	public class Log
	{
		string cnstring;

		public Log(string fileName)
		{
			if (!File.Exists(fileName))
				File.Copy(FileNames.LogTemplate, fileName);
			cnstring = String.Format(m.cnstringTemplate, fileName);
		}

		public void Add(string type, string header, string text)
		{
			Add(new LogItem(type, header, text));
		}

		public void Add(LogItem item)
		{
			try
			{
				using (OleDbConnection cn = new OleDbConnection(cnstring))
				{
					cn.Open();
					OleDbCommand cmd = new OleDbCommand("INSERT INTO Log ([Date], Type, Header, [Text]) VALUES (?,?,?,?)", cn);
					cmd.Parameters.Add("@Date", OleDbType.Date).Value = item.Date;
					cmd.Parameters.Add("@Type", OleDbType.Char).Value = item.Type;
					cmd.Parameters.Add("@Header", OleDbType.Char).Value = item.Header;
					cmd.Parameters.Add("@Text", OleDbType.Char).Value = item.Text;
					cmd.ExecuteNonQuery();
				}
			}
			catch (Exception ex)
			{
				Common.ExMgr.Alert(ex);
			}
		}

		/// <summary>
		/// For the sending threads: one writer at a time.
		/// </summary>
		public void ThreadSafeAdd(string type, string header, string text)
		{
			lock (this)
				Add(type, header, text);
		}
	}
}
