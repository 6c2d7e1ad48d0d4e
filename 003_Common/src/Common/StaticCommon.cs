/*
 * Process-wide static slots for the main form and shared collections; nothing here initializes
 * them.
 */
using System.Windows.Forms;

namespace Common
{
    public class StaticCommon
    {
        public static Form MainForm;
        public static SendingResults SendingResults;
        public static Databases Databases;
        public static DBSources2 DBSources2;
    }
}
