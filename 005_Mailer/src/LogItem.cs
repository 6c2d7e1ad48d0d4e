using System;

namespace Mailer
{
	/// <summary>
	/// One entry of the log.
	/// </summary>
	public class LogItem
	{
		public DateTime Date = DateTime.Now;
		public string Type;
		public string Header;
		public string Text;

		public LogItem(string type, string header, string text)
		{
			Type = type;
			Header = header;
			Text = text;
		}
	}
}
