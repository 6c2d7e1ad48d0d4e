using System;
using System.Collections.Generic;
using System.IO;
using Common;

namespace VerifierPro
{
	/// <summary>
	/// The program's log: its items, each also appended as text to FileName.
	/// </summary>
	public class Log : List<LogItem>
	{
		public string FileName;

		public Log( string fileName )
		{
			FileName = fileName;
		}

		public void Add( string source, string info, string description )
		{
			LogItem item = new LogItem( source, info, description );
			lock( this )
			{
				Add( item );
				File.AppendAllText( FileName, string.Format( "{0} {1}: {2}\r\n{3}\r\n", item.Date, source, info, description ) );
			}
		}

		/// <summary>
		/// For the worker threads: Add takes the lock itself.
		/// </summary>
		public void ThreadSafeAdd( string source, string info, string description )
		{
			Add( source, info, description );
		}
	}
}
