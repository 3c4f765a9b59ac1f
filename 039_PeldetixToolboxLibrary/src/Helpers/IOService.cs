using System.IO;
using Microsoft.Win32;

namespace Peldetix.Toolbox.Library.Helpers
{
    /// <summary>
    /// File dialogs and file checks for the view models.
    /// </summary>
    public static class IOService
    {
        /// <summary>
        /// Asks for a profile (.prof) or report (.rpt) file; empty when the dialog is cancelled.
        /// </summary>
        public static string OpenFileStatic()
        {
            var dialog = new OpenFileDialog
            {
                Filter = "Profile or report (*.prof;*.rpt)|*.prof;*.rpt|All files (*.*)|*.*",
                CheckFileExists = true
            };

            return dialog.ShowDialog() == true ? dialog.FileName : string.Empty;
        }

        /// <summary>
        /// True when another process holds the file so that it cannot be opened for writing; the
        /// message then says why.
        /// </summary>
        public static bool CheckFileIsOpen(string fileName, out string errorMessage)
        {
            try
            {
                using (new FileStream(fileName, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                {
                }

                errorMessage = string.Empty;
                return false;
            }
            catch (IOException ex)
            {
                errorMessage = string.Format("The file \"{0}\" is used by another application: {1}", fileName, ex.Message);
                return true;
            }
        }
    }
}
