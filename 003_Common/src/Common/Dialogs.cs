/*
 * Static helpers that show message boxes and file or folder pickers and return what the user
 * chose. The plain overloads show the box on whatever thread calls them. Each ThreadSafe method
 * instead passes a private overload that takes an owner to StaticCommon.MainForm.Invoke. Invoke
 * runs that overload on the thread owning the main form's handle and blocks until the box closes.
 * The three delegate types give Invoke a signature to bind those private overloads to, and each
 * argument array must follow their parameter order. When Invoke throws, the exception goes to
 * ExMgr.Alert and the caller gets Cancel instead of the user's answer.
 */
using System;
using System.Windows.Forms;

namespace Common
{
    public class Dialogs
    {
        /// <summary>
        /// Matches the private owner-and-text overloads; creating it from an overloaded method
        /// group selects the overload with exactly these two parameters.
        /// </summary>
        public delegate DialogResult DelegateOnShowMessage(IWin32Window owner, string text);
        public delegate DialogResult DelegateOnShowMessageWithCaption(IWin32Window owner, string text, string caption);
        public delegate void DelegateOnShowText(IWin32Window owner, string text);

        /// <summary>
        /// Yes/No box whose default is the second button, No, so pressing Enter declines.
        /// </summary>
        public static DialogResult Question(string text)
        {
            return MessageBox.Show(text, "Question", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
        }

        public static DialogResult Question(string text, string caption)
        {
            return MessageBox.Show(text, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
        }

        public static DialogResult Confirm()
        {
            return Confirm(std.AreYouSure);
        }

        /// <summary>
        /// OK/Cancel box with Cancel as the default, so pressing Enter alone does not confirm.
        /// </summary>
        public static DialogResult Confirm(string text)
        {
            return MessageBox.Show(text, "Confirmation", MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
        }

        public static DialogResult ThreadSafeConfirm(IWin32Window owner, string text)
        {
            try
            {
                // The delegate binds the private Confirm(owner, text), not the public one-argument
                // overload; Invoke returns object, hence the cast back to DialogResult.
                return (DialogResult)StaticCommon.MainForm.Invoke(new DelegateOnShowMessage(Confirm), new object[] { owner, text });
            }
            catch (Exception ex)
            {
                ExMgr.Alert(ex);
                // Returning Cancel makes a failed marshal read as a refusal to callers that test
                // for OK.
                return DialogResult.Cancel;
            }
        }

        /// <summary>
        /// Passing owner makes the box modal to that window instead of to whichever window is
        /// active.
        /// </summary>
        private static DialogResult Confirm(IWin32Window owner, string text)
        {
            return MessageBox.Show(owner, text, "Confirmation", MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
        }

        public static DialogResult ThreadSafeConfirmWithCaption(IWin32Window owner, string text, string caption)
        {
            try
            {
                // Same pattern with a caption; the array order owner, text, caption must match
                // DelegateOnShowMessageWithCaption or Invoke fails.
                return (DialogResult)StaticCommon.MainForm.Invoke(new DelegateOnShowMessageWithCaption(ConfirmWithCaption), new object[] { owner, text, caption });
            }
            catch (Exception ex)
            {
                ExMgr.Alert(ex);
                return DialogResult.Cancel;
            }
        }

        private static DialogResult ConfirmWithCaption(IWin32Window owner, string text, string caption)
        {
            return MessageBox.Show(owner, text, caption, MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
        }

        public static DialogResult Information(string text)
        {
            return MessageBox.Show(text, "Information", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
        }

        public static DialogResult ThreadSafeInformation(IWin32Window owner, string text)
        {
            try
            {
                return (DialogResult)StaticCommon.MainForm.Invoke(new DelegateOnShowMessage(Information), new object[] { owner, text });
            }
            catch (Exception ex)
            {
                ExMgr.Alert(ex);
                // The box itself has only an OK button, so a Cancel result can only come from this
                // failure path.
                return DialogResult.Cancel;
            }
        }

        private static DialogResult Information(IWin32Window owner, string text)
        {
            return MessageBox.Show(owner, text, "Information", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
        }

        public static DialogResult ThreadSafeInformationWithCaption(IWin32Window owner, string text, string caption)
        {
            try
            {
                return (DialogResult)StaticCommon.MainForm.Invoke(new DelegateOnShowMessageWithCaption(InformationWithCaption), new object[] { owner, text, caption });
            }
            catch (Exception ex)
            {
                ExMgr.Alert(ex);
                return DialogResult.Cancel;
            }
        }

        private static DialogResult InformationWithCaption(IWin32Window owner, string text, string caption)
        {
            return MessageBox.Show(owner, text, caption, MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
        }

        public static DialogResult Warning(string text)
        {
            return MessageBox.Show(text, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
        }

        public static DialogResult Warning(string text, string caption)
        {
            return MessageBox.Show(text, caption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
        }

        public static DialogResult ThreadSafeWarning(IWin32Window owner, string text)
        {
            try
            {
                return (DialogResult)StaticCommon.MainForm.Invoke(new DelegateOnShowMessage(Warning), new object[] { owner, text });
            }
            catch (Exception ex)
            {
                ExMgr.Alert(ex);
                return DialogResult.Cancel;
            }
        }

        private static DialogResult Warning(IWin32Window owner, string text)
        {
            return MessageBox.Show(owner, text, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
        }

        public static DialogResult ThreadSafeWarningWithCaption(IWin32Window owner, string text, string caption)
        {
            try
            {
                return (DialogResult)StaticCommon.MainForm.Invoke(new DelegateOnShowMessageWithCaption(WarningWithCaption), new object[] { owner, text, caption });
            }
            catch (Exception ex)
            {
                ExMgr.Alert(ex);
                return DialogResult.Cancel;
            }
        }

        private static DialogResult WarningWithCaption(IWin32Window owner, string text, string caption)
        {
            return MessageBox.Show(owner, text, caption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
        }

        public static DialogResult Error(string text)
        {
            return MessageBox.Show(text, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
        }

        public static DialogResult ThreadSafeError(IWin32Window owner, string text)
        {
            try
            {
                // Binds the private Error(owner, text); the public Error(string) does not fit the
                // two-parameter delegate.
                return (DialogResult)StaticCommon.MainForm.Invoke(new DelegateOnShowMessage(Error), new object[] { owner, text });
            }
            catch (Exception ex)
            {
                ExMgr.Alert(ex);
                return DialogResult.Cancel;
            }
        }

        private static DialogResult Error(IWin32Window owner, string text)
        {
            return MessageBox.Show(owner, text, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
        }

        public static void ThreadSafeFileNotExist(IWin32Window owner, string fileName)
        {
            try
            {
                // Nothing is returned, so a failed invoke shows only through ExMgr.Alert.
                StaticCommon.MainForm.Invoke(new DelegateOnShowText(FileNotExist), new object[] { owner, fileName });
            }
            catch (Exception ex)
            {
                ExMgr.Alert(ex);
            }
        }

        /// <summary>
        /// Reuses the owner-taking Warning; for example, fileName report.csv gives the text File
        /// does not exist: report.csv.
        /// </summary>
        private static void FileNotExist(IWin32Window owner, string fileName)
        {
            Warning(owner, string.Format("File does not exist: {0}.", fileName));
        }

        public static void FileNotExist(string fileName)
        {
            Warning(string.Format("File does not exist: {0}.", fileName));
        }

        /// <summary>
        /// Returns the chosen folder path, or null when the dialog closes with anything but OK.
        /// </summary>
        public static string SelectFolder()
        {
            string folderPath = null;

            System.Windows.Forms.FolderBrowserDialog dlg = new System.Windows.Forms.FolderBrowserDialog();

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                folderPath = dlg.SelectedPath;
            }

            return folderPath;
        }

        public static string SelectFile(string filter)
        {
            string fileName = null;

            System.Windows.Forms.OpenFileDialog dlg = new System.Windows.Forms.OpenFileDialog();

            // A null filter keeps the dialog's default Filter. Any other value must follow the
            // description|pattern format, such as Text files|*.txt, or setting Filter throws.
            if (filter != null)
            {
                dlg.Filter = filter;
            }

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                fileName = dlg.FileName;
            }

            return fileName;
        }

        public static string SelectFileForSave(string filter, string formTitle)
        {
            string fileName = null;

            System.Windows.Forms.SaveFileDialog dlg = new System.Windows.Forms.SaveFileDialog();

            if (filter != null)
            {
                dlg.Filter = filter;
            }

            dlg.Title = formTitle;
            // With CheckFileExists off, the user can type the name of a file that does not exist
            // yet.
            dlg.CheckFileExists = false;

            // Stays null on cancel, so callers must check before writing.
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                fileName = dlg.FileName;
            }

            return fileName;
        }

    }
}
