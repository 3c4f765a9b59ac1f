/*
 * Static helpers write a text block to a log file under a root folder and report the result in
 * message boxes. The masks put the serial number at {0} and the current time at {1}, formatted
 * with the invariant culture. Day-stamped masks give one name per serial number and day, and
 * because SaveString deletes an existing file first, a same-day save replaces the previous one.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using System.IO;
using Peldetix.Library.CE.Res;

namespace Peldetix.Library.CE.Forms
{
    public sealed class StringSaver
    {
        public static readonly string FileParameterInfo = "ParaInfo_{0}_{1:yyMMdd}.log";
        public static readonly string FileNameSysInfo = "SysInfo_{0}_{1:yyMMdd}.log";
        public static readonly string FileNameLogFile = "LogFile_{0}_{1:yyMMdd}.log";
        public static readonly string FileNameExcept = "Except_{0}_{1:yyMMdd_HHmm}.log";

        /// <summary>
        /// The private constructor prevents instances; all members are static.
        /// </summary>
        private StringSaver()
        {
        }

        public static string SaveString(string RootDir, string path, string fileNameMask, string text, string sn)
        {
            return SaveString(RootDir, path, fileNameMask, text, true, sn);
        }

        public static string SaveString(string RootDir, string path, string fileNameMask, string text,
                                        bool showMessages, string Sn)
        {
            string iPath = System.IO.Path.Combine(RootDir, path);
            string strResult = string.Empty;

            // A missing root folder is reported with a warning even when showMessages is false,
            // and yields an empty string.
            if (!Directory.Exists(RootDir))
            {
                MessageBox1.Show(LibCERes.USBKey_NotAvaiable, LibCERes.USBKey_Error, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                return strResult;
            }
            try
            {
                FileSystem.CheckAndCreateTransformerFolder(iPath);
                strResult = System.IO.Path.Combine(iPath, string.Format(CultureInfo.InvariantCulture, fileNameMask, Sn, DateTime.Now));
                // Deleting first makes File.AppendText start a new file instead of appending to an
                // earlier save.
                FileSystem.FileDelete(strResult);

                using (StreamWriter sw = File.AppendText(strResult))
                {
                    sw.WriteLine(text);
                    sw.Flush();
                    sw.Close();
                }
            }
            catch
            {
                // When silent, a failure falls through and returns the path built so far, or
                // empty.
                if (showMessages)
                {
                    MessageBox2.Show(LibCERes.Status_Error, LibCERes.USBKey_WriteError, MessageBoxButtons.OK);
                    return strResult;
                }
            }

            if (showMessages)
            {
                // Puts a line break after the last backslash so the folder and the name show on
                // two lines; this split string is also returned.
                strResult = strResult.Insert(strResult.LastIndexOf(@"\", StringComparison.Ordinal) + 1,
                                             "\r\n");
                MessageBox2.Show(LibCERes.Status_OK, LibCERes.USBKey_SaveSuccess + " \r\n" + strResult,
                                 MessageBoxButtons.OK);
            }
            return strResult;
        }

        /// <summary>
        /// Meldet, dass fileName auf den USB-Stick gespeichert wurde (Ordner und Dateiname auf
        /// getrennten Zeilen).
        /// </summary>
        public static void ShowMessageSuccessfullToUSB(string fileName)
        {
            string shown = fileName ?? string.Empty;
            // The later separator wins; with none, cut is -1 and the break lands at the start.
            int cut = Math.Max(shown.LastIndexOf('\\'), shown.LastIndexOf('/'));
            shown = shown.Insert(cut + 1, "\r\n");
            MessageBox2.Show(LibCERes.Status_OK, LibCERes.USBKey_SaveSuccess + " \r\n" + shown, MessageBoxButtons.OK);
        }
    }
}
