/*
 * Holds one log record stamped with the current local time at construction, and lets callers read
 * its date, source, info and description as strings by field name.
 */
using System;
using System.Runtime.Serialization.Formatters.Soap;


namespace Common
{
	public class LogItem
	{
		public int ID;
		public DateTime Date;
		public string Source;
		public string Info;
		public string Description;

		public LogItem()
		{
			Date = DateTime.Now;
		}

		public LogItem(string source, string info, string description)
		{
			Date = DateTime.Now;
			Source = source;
			Info = info;
			Description = description;
		}

		public string this[string field]
		{
			get
			{
				if(field == "Date") return Date.ToString();
				if(field == "Source") return Source;
				if(field == "Info") return Info;
				if(field == "Description") return Description;
				// Any other name, including "ID", returns an empty string instead of throwing.
				return "";
			}
		}
	}
}
