using System;

namespace Common
{
    /// <summary>
    /// Summary description for sql.
    /// </summary>
    public class sql
    {
        /// <summary>
        /// Doubles single quotes for a SQL string literal, so it's becomes it''s; surrounding
        /// quotes are not added.
        /// </summary>
        public static string str(string word)
        {
            return word.Replace("'", "''");
        }   
    }
}
