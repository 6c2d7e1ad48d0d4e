/*
 * Extracts, one after another, the pieces of a text that run from a start marker to the next end
 * marker, both markers included. Match searches from the beginning and keeps the text after the
 * found end marker, and NextMatch goes on from that remainder; Success tells whether the last call
 * found a piece.
 */
using System;

namespace Mailer
{
	/// <summary>
	/// Finds text fragments enclosed between a start and an end marker.
	/// </summary>
	public class MyMatch
	{
		private string Start, End;
		public bool Success;
		public string Text;
		private string EndText;

		public MyMatch(string start, string end)
		{
			if (start == null || end == null || (start != null && start.Length == 0) || (end != null && end.Length == 0))
				throw new ApplicationException("Start and End must not be empty");
			
			Start = start;
			End = end;
		}

		/// <summary>
		/// Example: with markers {{ and }} on a{{x}}b{{y}} this returns {{x}} and keeps b{{y}}, so
		/// NextMatch then returns {{y}}.
		/// </summary>
		public string Match(string text)
		{
			Text = text;
			EndText = text;

			int start = EndText.IndexOf(Start);
			if (start == -1)
			{
				Success = false;
				return null;
			}

			int end= EndText.IndexOf(End, start + Start.Length);
			if (end == -1)
			{
				Success = false;
				return null;
			}

			string result = EndText.Substring(start, end-start+End.Length);
			EndText = EndText.Substring(end+End.Length);
			Success = true;

			return result;
		}

		public string NextMatch()
		{
			try
			{
				int start = EndText.IndexOf(Start);
				if (start == -1)
				{
					Success = false;
					return null;
				}

				// Searching after the start marker skips any end marker before it, as Match does.
				int end= EndText.IndexOf(End, start + Start.Length);
				if (end == -1)
				{
					Success = false;
					return null;
				}

				string result = EndText.Substring(start, end-start+End.Length);
				EndText = EndText.Substring(end+End.Length);
				Success = true;

				return result;
			}
			catch (ArgumentOutOfRangeException)
			{
				Success = false;
				return null;
			}
		}
	}
}
