/*
 * Reads or writes a whole text file as one string, and reports any exception through ExMgr.Alert
 * instead of throwing it.
 */
using System;
using System.IO;

namespace Common
{
    /// <summary>
    /// Summary description for Text.
    /// </summary>
    public class Text
    {
        public static string ReadFromFile(string fileName)
        {
            string s = string.Empty;

            try
            {
                // A missing file is not an error: the method returns an empty string, as it also
                // does after an exception.
                if (File.Exists(fileName))
                {
                    using (StreamReader sr = new StreamReader(fileName))
                    {
                        s = sr.ReadToEnd();
                        sr.Close();
                    }
                }
            }
            catch (Exception e)
            {
                ExMgr.Alert(e);
            }

            return s;
        }

        public static void SaveToFile(string fileName, string text)
        {
            try
            {
                // StreamWriter with a path creates the file, or overwrites it if it already
                // exists.
                using (StreamWriter sw = new StreamWriter(fileName))
                {
                    sw.Write(text);
                    sw.Close();
                }
            }
            catch (Exception e)
            {
                ExMgr.Alert(e);
            }
        }
    }
}
