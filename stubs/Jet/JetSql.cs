// Stands in for the Jet SQL dialect: turns the Jet SQL that the code writes into SQLite's
// (TOP n, #date#, DELETE *, &, LIKE with * and ?, COUNTER, SELECT … INTO, Now(), "text", '?' parameters).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace Stubs.Jet
{
	public static class JetSql
	{
		const RegexOptions I = RegexOptions.IgnoreCase | RegexOptions.Singleline;

		/// <summary>SQLite's form of a Jet statement; count is the number of '?' turned into @p1..@pN.</summary>
		public static string Translate(string sql, out int count)
		{
			// literals are set aside as \u0001N\u0001 while the rest is rewritten
			List<string> lits = new List<string>();
			StringBuilder sb = new StringBuilder();
			count = 0;
			for (int i = 0; i < sql.Length; i++)
			{
				char c = sql[i];
				if (c == '\'' || c == '"')
				{
					int j = i + 1;
					StringBuilder lit = new StringBuilder();
					while (j < sql.Length && (sql[j] != c || (j + 1 < sql.Length && sql[j + 1] == c)))
					{
						if (sql[j] == c) j++;
						lit.Append(sql[j]);
						j++;
					}
					string text = lit.ToString();
					if (Regex.IsMatch(sb.ToString(), @"\bLIKE\s*$", I))
						text = text.Replace('*', '%').Replace('?', '_');
					sb.Append(Hold(lits, "'" + text.Replace("'", "''") + "'"));
					i = j;
				}
				else if (c == '[')
				{
					int j = sql.IndexOf(']', i);
					if (j < 0) j = sql.Length - 1;
					sb.Append(Hold(lits, sql.Substring(i, j - i + 1)));
					i = j;
				}
				else if (c == '#' && DateLiteral(sql, i) != null)
				{
					int j = sql.IndexOf('#', i + 1);
					sb.Append(Hold(lits, DateLiteral(sql, i)));
					i = j;
				}
				else if (c == '?')
					sb.Append("@p" + (++count));
				else if (c == '&')
					sb.Append("||");
				else
					sb.Append(c);
			}
			string s = sb.ToString();
			s = Regex.Replace(s, @"\bDELETE\s+\*\s+FROM\b", "DELETE FROM", I);
			s = Regex.Replace(s, @"\bNow\s*\(\s*\)", "datetime('now','localtime')", I);
			s = Regex.Replace(s, @"\bDISTINCTROW\b", "DISTINCT", I);
			if (Regex.IsMatch(s, @"^\s*(CREATE|ALTER)\s+TABLE\b", I))
				s = Regex.Replace(s, @"\b(COUNTER|AUTOINCREMENT)(\s*\(\s*\d+\s*,\s*\d+\s*\))?(\s+(CONSTRAINT\s+\S+\s+)?PRIMARY\s+KEY)?", "INTEGER PRIMARY KEY AUTOINCREMENT", I);
			s = Regex.Replace(s, @"^(\s*)SELECT\s+(.+?)\s+INTO\s+(\S+)\s+(FROM\b.*)$", "$1CREATE TABLE $3 AS SELECT $2 $4", I);
			Match m;
			while ((m = Regex.Match(s, @"\bSELECT(\s+(DISTINCT|ALL))?\s+TOP\s+(\d+)(\s+PERCENT)?\s+", I)).Success)
			{
				int depth = 0, end = m.Index + m.Length;
				while (end < s.Length && depth >= 0 && s[end] != ';')
				{
					if (s[end] == '(') depth++;
					else if (s[end] == ')') depth--;
					if (depth >= 0) end++;
				}
				// PERCENT is dropped, so TOP 10 PERCENT gives ten rows; Jet also returns rows tied
				// with the last one, and LIMIT does not.
				s = s.Substring(0, end).TrimEnd() + " LIMIT " + m.Groups[3].Value + s.Substring(end);
				s = s.Substring(0, m.Index) + "SELECT" + m.Groups[1].Value + " " + s.Substring(m.Index + m.Length);
			}
			return Regex.Replace(s, "\u0001(\\d+)\u0001", delegate(Match h) { return lits[int.Parse(h.Groups[1].Value)]; });
		}

		static string Hold(List<string> lits, string text)
		{
			lits.Add(text);
			return "\u0001" + (lits.Count - 1) + "\u0001";
		}

		static string DateLiteral(string sql, int i)
		{
			int j = sql.IndexOf('#', i + 1);
			DateTime d;
			if (j < 0 || !DateTime.TryParse(sql.Substring(i + 1, j - i - 1), CultureInfo.InvariantCulture, DateTimeStyles.None, out d))
				return null;
			return "'" + d.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
		}
	}
}
