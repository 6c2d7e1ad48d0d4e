/*
 * Small static string helpers for case-insensitive containment, substring extraction after or
 * between markers, character removal and null-tolerant copying.
 */
using System;
using System.Text;

namespace Common
{
	/// <summary>
	/// Summary description for str.
	/// </summary>
	public class str
	{
        public static string e = string.Empty;

		public static bool con(string text, string word)
		{
			// Both sides are lowercased with the current culture before searching, so con("Hello",
			// "LL") is true.
			return (text.ToLower().IndexOf(word.ToLower())>=0);
		}       

        public static int ind(string text, string word)
        {
            return text.IndexOf(word);
        }
        
        public static string get(string text, string startTag)
        {
            // Returns everything after the first startTag, so get("a=1;b", "=") gives "1;b";
            // returns empty if startTag is absent.
            int a = text.IndexOf(startTag);

            if (a == -1)
            {
                return string.Empty;
            }

            int begin = a + startTag.Length;
            int length = text.Length - begin;

            return text.Substring(begin,length);
        }

        public static string get(string text, string startTag, string endTag)
        {
            int a = text.IndexOf(startTag);
            
            if (a==-1)
            {
                return string.Empty;
            }

            int begin = a + startTag.Length;            
            // endTag is searched for only after startTag, so get("<b>x</b>", "<b>", "</b>") gives
            // "x"; if there is no endTag, the rest of the text is returned.
            int b = text.IndexOf(endTag, begin);
            
            if (b==-1)
            {
                return text.Substring(begin,text.Length-begin);
            }

            int length = b - begin;

            return text.Substring(begin,length);
        }

		public static string RemSymbols(string s, string exclude)
		{
			StringBuilder sb = new StringBuilder();
			for(int i=0;i<s.Length;i++)
			{
				// A character is kept only if it does not occur in exclude, so removing tab from
				// "a<tab>b" gives "ab".
				if (exclude.IndexOf(s[i])<0)
				{
					sb.Append(s[i]);
				}
			}
			return sb.ToString();
		}

        public static string SafeCopy(string s)
        {
            if (s==null)
            {
                return str.e;
            }

            return String.Copy(s);
        }
    }  

}
