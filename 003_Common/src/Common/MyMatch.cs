/*
 * Finds substrings that run from a start marker to the first end marker after it, with both
 * markers included. Match starts over on new text. NextMatch carries on from the text left after
 * the previous match, which is kept in EndText. Both calls set Success.
 */
using System;

namespace Common
{
	public class MyMatch
	{
		private string Start;
		private string End;
		public bool Success;
		public string Text;
		private string EndText;

		public MyMatch(string start, string end)
		{
			if (start == null || end == null ||
				(start != null && start.Length == 0 || end != null && end.Length == 0))
			{
				throw new System.ApplicationException("Start and End must not be empty");
			}
			Start = start;
			End = end;
		}

		/// <summary>
		/// Initiate the search.
		/// </summary>
		public string Match(string text)
		{
			Text = text;
			EndText = text;

			int s = EndText.IndexOf(Start);
			if(s == -1)
			{
				Success = false;
				return null;
			}
			// For example, with start "<" and end ">" on "a<b>c<d>", this gives "<b>" and leaves
			// EndText as "c<d>".
			int e = EndText.IndexOf(End, s);
			if(e == -1)
			{
				Success = false;
				return null;
			}
			string m = EndText.Substring(s, e - s + End.Length);
			EndText = EndText.Substring(e + End.Length);
			Success = true;
			return m;
		}

		public string NextMatch()
		{
			try
			{
				int s = EndText.IndexOf(Start);
				if(s == -1)
				{
					Success = false;
					return null;
				}
				int e = EndText.IndexOf(End, s);
				if(e == -1)
				{
					Success = false;
					return null;
				}
				string m = EndText.Substring(s, e - s + End.Length);
				EndText = EndText.Substring(e + End.Length);
				Success = true;
				return m;
			}
			catch(ArgumentOutOfRangeException)
			{
				Success = false;
				return null;
			}
		}
	}
}
