/*
 * Static helpers that read and write whole text files, count lines, read the first lines of a file
 * and collect e-mail matches from it. ReadFromFile, ReadFromFileNLines and SaveToFile report
 * exceptions through ExMgr.Alert, and the readers then return an empty string. GetLinesCount
 * swallows errors and returns what it had counted. GetEmails lets exceptions reach the caller.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Text;

namespace Common
{
    public class TextFile
    {
        /// <summary>
        /// Reads the whole file, then appends each match of EmailTools.regexFindEmail followed by
        /// CRLF. Two matches give "first\r\nsecond\r\n", and no match gives an empty string; a
        /// missing file throws.
        /// </summary>
        public static string GetEmails(string fileName)
        {
            StringBuilder text = new StringBuilder();
            using (StreamReader sr = new StreamReader(fileName))
            {
                String txt = sr.ReadToEnd();
                for (Match findEmail = EmailTools.regexFindEmail.Match(txt); findEmail.Success; findEmail = findEmail.NextMatch())
                {
                    text.Append(findEmail.Groups[0].Captures[0].Value + "\r\n");
                }
                sr.Close();
                return text.ToString();
            }
        }

        /// <summary>
        /// Получить количество строк в файле.
        /// </summary>
        /// <param name="fileName">Имя файла.</param>
        public static int GetLinesCount(string fileName)
        {
            // Counts '\r' characters in chunks of 1024, so only CR or CRLF line ends count.
            // "x\r\ny" gives 1, a missing file gives 0, and a read error gives the count reached
            // so far.
            int ic = 0;
            char[] buffer = new char[1024];
            try
            {
                if (!File.Exists(fileName))
                {
                    return ic;
                }
                using (StreamReader sr = new StreamReader(fileName))
                {
                    int rl = sr.Read(buffer, 0, 1024);
                    while (rl > 0)
                    {
                        for (int i = 0; i < rl; i++)
                        {
                            if (buffer[i] == '\r')
                            {
                                ic++;
                            }
                        }
                        rl = sr.Read(buffer, 0, 1024);
                    }
                    sr.Close();
                    return ic;
                }
            }
            catch (Exception)
            {
            }
            return ic;
        }

        /// <summary>
        /// A missing file and a failed read both return an empty string, the same as an empty file.
        /// </summary>
        public static string ReadFromFile(string fileName)
        {
            string text = String.Empty;
            try
            {
                if (!File.Exists(fileName))
                {
                    return text;
                }
                using (StreamReader streamReader = new StreamReader(fileName))
                {
                    text = streamReader.ReadToEnd();
                    streamReader.Close();
                    return text;
                }
            }
            catch (Exception ex)
            {
                ExMgr.Alert(ex);
            }
            return text;
        }

        /// <summary>
        /// Stops after count lines or at end of file and adds CRLF to each line; count 2 on a
        /// three-line file gives the first two lines, and count 0 gives an empty string.
        /// </summary>
        public static string ReadFromFileNLines(string fileName, int count)
        {
            string text = String.Empty;
            try
            {
                if (!File.Exists(fileName))
                {
                    return String.Empty;
                }
                string line;
                StringBuilder sb = new StringBuilder();
                using (StreamReader streamReader = new StreamReader(fileName))
                {
                    int i = 0;
                    while ((line = streamReader.ReadLine()) != null && i < count)
                    {
                        sb.Append(line);
                        sb.Append("\r\n");
                        i++;
                    }
                    streamReader.Close();
                }
                text = sb.ToString();
            }
            catch (Exception ex)
            {
                ExMgr.Alert(ex);
            }
            return text;
        }

        /// <summary>
        /// The StreamWriter(path) constructor creates or overwrites the file using UTF-8; a failure
        /// is alerted instead of thrown.
        /// </summary>
        public static void SaveToFile(string fileName, string text)
        {
            try
            {
                using (StreamWriter streamWriter = new StreamWriter(fileName))
                {
                    streamWriter.Write(text);
                    streamWriter.Close();
                }
            }
            catch (Exception ex)
            {
                ExMgr.Alert(ex);
            }
        }
    }
}
