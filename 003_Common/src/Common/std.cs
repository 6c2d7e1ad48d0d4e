/*
 * Shared UI strings: a localized confirmation prompt and file-dialog filters written as
 * display|pattern pairs.
 */
namespace Common
{
    public class std
    {
        #region Строки

        public static string AreYouSure = Common.Properties.messages.Are_you_sure_;
        public static string TextFilesFilter = "Text file (*.txt)|*.txt|All files (*.*)|*.*";
        public static string TextFilesFilterExt = "Text files (*.txt)|*.txt|Lists (*.lst)|*.lst|Comma separated (*.csv)|*.csv|All files (*.*)|*.*";

        #endregion
    }
}
