/*
 * Builds preconfigured file and folder dialogs for importing and exporting profiles, archives,
 * sequences, reports and documents, plus a retry prompt for locked output files. The open and save
 * dialogs are the WPF ones from Microsoft.Win32. They are aliased because System.Windows.Forms is
 * also imported and defines classes with the same names. Folder choice and the message box use
 * Windows Forms. The folder selectors return null instead of showing a modal window when a unit
 * test run is detected, so tests never block on user input.
 */
using Microsoft.Win32;
using Peldetix.Toolbox.Library.Resources;
using System;
using System.Windows.Forms;
using OpenFileDialog = Microsoft.Win32.OpenFileDialog;
using SaveFileDialog = Microsoft.Win32.SaveFileDialog;

namespace Peldetix.Toolbox.Library.Data
{
    public static class DialogFactory
    {
        /// <summary>
        /// Every property here is expression-bodied, so each read builds a new dialog. Settings
        /// such as a chosen file name or directory do not carry over from one read to the next. A
        /// caller must keep the returned instance to read FileName after ShowDialog.
        /// </summary>
        public static OpenFileDialog XmlImportDialog => new OpenFileDialog
        {
            DefaultExt = "xml",
            Filter = "Profile XML (.xml) | *.xml"
        };

        public static OpenFileDialog ProfileArchiveImportDialog => new OpenFileDialog
        {
            DefaultExt = "prof",
            Filter = "Profile archive (.prof) | *.prof"
        };

        public static SaveFileDialog SaveXmlFileDialog => new SaveFileDialog
        {
            DefaultExt = "xml",
            Filter = "XML (.xml) | *.xml"
        };

        public static SaveFileDialog SaveZipFileDialog => new SaveFileDialog
        {
            DefaultExt = "zip",
            Filter = "ZIP (.zip) | *.zip"
        };

        public static SaveFileDialog SaveSequenceFileDialog => new SaveFileDialog
        {
            DefaultExt = "sq",
            Filter = "Sequence file (.sq) | *.sq"
        };

        public static SaveFileDialog SavePdfFileDialog => new SaveFileDialog
        {
            DefaultExt = "pdf",
            Filter = "PDF (.pdf) | *.pdf"
        };

        public static SaveFileDialog SaveWordFileDialog => new SaveFileDialog
        {
            DefaultExt = "doc",
            Filter = "Microsoft Word 2003 (.doc) | *.doc"
        };

        public static SaveFileDialog SaveExcelFileDialog => new SaveFileDialog
        {
            DefaultExt = "xls",
            Filter = "Microsoft Excel 2003 (.xls) | *.xls"
        };

        public static SaveFileDialog SaveCrystalFileDialog => new SaveFileDialog
        {
            DefaultExt = "rpt",
            Filter = "Crystal Report (.rpt) | *.rpt"
        };

        public static OpenFileDialog OpenCrystalFileDialog => new OpenFileDialog
        {
            DefaultExt = "rpt",
            Filter = "Crystal Report (.rpt) | *.rpt"
        };

        public static OpenFileDialog SequenceFileImportDialog => new OpenFileDialog
        {
            DefaultExt = "sq",
            Filter = "Sequence file (.sq) | *.sq"
        };

        public static SaveFileDialog SaveRtfFileDialog => new SaveFileDialog
        {
            DefaultExt = "rtf",
            Filter = "Rich Text Format (.rtf) | *.rtf"
        };

        public static SaveFileDialog SaveCsvFileDialog => new SaveFileDialog
        {
            DefaultExt = "csv",
            Filter = "Comma Separated Values CSV (.csv) | *.csv"
        };

        public static SaveFileDialog SaveHtmlFileDialog => new SaveFileDialog
        {
            DefaultExt = "html",
            Filter = "HTML (.html) | *.html"
        };

        public static SaveFileDialog SaveTextFileDialog => new SaveFileDialog
        {
            DefaultExt = "txt",
            Filter = "Text (.txt) | *.txt"
        };
        /// <summary>
        /// Unlike the other dialogs, this filter has two entries, image types and then all files.
        /// DefaultExt only applies when the typed name has no extension.
        /// </summary>
        public static OpenFileDialog OpenImageFileDialog => new OpenFileDialog
        {
            DefaultExt = "png",
            Filter = "Image Files(*.bmp;*.jpg;*.gif,*.png)|*.bmp;*.jpg;*.gif;*.png|All files (*.*)|*.*"   
        };

        /// <summary>
        /// Returns the selected folder when the user confirms with OK. It returns null when the
        /// dialog is cancelled or closed, and also under a unit test, so callers must handle null.
        /// </summary>
        public static string ExportDirectorySelector()
        {
            string path = null;
            // Under a unit test no window is created, so path stays null.
            if (!Helpers.UnitTestDetector.IsInUnitTest)
            {
                // The using block disposes the Windows Forms dialog on every path, including when
                // it is cancelled.
                using (FolderBrowserDialog folderBrowserDlg = new FolderBrowserDialog())
                {
                    // The prompt text comes from the shared resource strings rather than a
                    // literal.
                    folderBrowserDlg.Description = CommonMessages.EXPORT_DIALOG_DESCRIPTION;
                    folderBrowserDlg.ShowNewFolderButton = true;
                    if (folderBrowserDlg.ShowDialog() == DialogResult.OK)
                    {
                        path = folderBrowserDlg.SelectedPath;
                    }
                }
            }
            return path;
        }

        /// <summary>
        /// Works the same way as ExportDirectorySelector but sets no description, so the dialog
        /// shows its default prompt text.
        /// </summary>
        public static string DataFolderSelector()
        {
            string path = null;
            if (!Helpers.UnitTestDetector.IsInUnitTest)
            {
                using (FolderBrowserDialog folderBrowserDlg = new FolderBrowserDialog())
                {
                    folderBrowserDlg.ShowNewFolderButton = true;
                    if (folderBrowserDlg.ShowDialog() == DialogResult.OK)
                    {
                        path = folderBrowserDlg.SelectedPath;
                    }
                }
            }
            return path;
        }

        /// <summary>
        /// The caller supplies the prompt text. When the argument is left as null, that null is
        /// passed straight to Description.
        /// </summary>
        public static string DirectorySelector(string description = null)
        {
            string path = null;
            if (!Helpers.UnitTestDetector.IsInUnitTest)
            {
                using (FolderBrowserDialog folderBrowserDlg = new FolderBrowserDialog())
                {
                    folderBrowserDlg.Description = description;
                    folderBrowserDlg.ShowNewFolderButton = true;
                    if (folderBrowserDlg.ShowDialog() == DialogResult.OK)
                    {
                        path = folderBrowserDlg.SelectedPath;
                    }
                }
            }
            return path;
        }

        /// <summary>
        /// Returns true only when the user presses Retry. Pressing Cancel or closing the box
        /// returns false. Unlike the folder selectors, this method does not check for a unit test
        /// run.
        /// </summary>
        public static bool FileLockedRetryDialog()
        {
            DialogResult result = MessageBox.Show("The output file is locked by another process. Please close it or use another file name." + Environment.NewLine + 
                                    Environment.NewLine + "Press cancel to choose another name or retry to try it again.", "File is locked",
                                        MessageBoxButtons.RetryCancel);
            if (result == DialogResult.Retry)
            {
                return true;
            }

            return false;
        }
    }
}
