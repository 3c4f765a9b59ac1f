/*
 * Writes a text block to a log file in a folder below a root directory, which is reported as a
 * missing USB key when it does not exist. The file name comes from a format mask, where {0} takes
 * the serial and {1} takes DateTime.Now. Success and errors are reported in message boxes. The
 * method returns the file path, or an empty string if the root is missing.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Peldetix.Library.CE.Forms;

namespace Peldetix.Library.Forms
{
	public sealed class StringSaver
	{
        /// <summary>
        /// The daily masks give one file per day, and the exception mask adds the hour and minute.
        /// </summary>
        public static readonly string FileParameterInfo = "ParaInfo_{0}_{1:yyMMdd}.log";
        public static readonly string FileNameSysInfo = "SysInfo_{0}_{1:yyMMdd}.log";
        public static readonly string FileNameLogFile = "LogFile_{0}_{1:yyMMdd}.log";
        public static readonly string FileNameExcept = "Except_{0}_{1:yyMMdd_HHmm}.log";

        private StringSaver()
        {
        }

        public static string SaveString(string RootDir, string path, string fileNameMask, string text, string sn)
        {
            return SaveString(RootDir, path, fileNameMask, text, true, sn);
        }

        public static string SaveString(string RootDir, string path, string fileNameMask, string text, bool showMessages, string Sn)
        {
            string strPath = Path.Combine(RootDir, path);

            string realFileName = string.Empty;

            // Überprüfung des USB Datenträgers
            if (Directory.Exists(RootDir) == false)
            {
                // This box appears even when showMessages is false.
                MessageBox1.Show(
                    Peldetix.Library.CE.LibCERes.USBKey_NotAvaiable
                    , Peldetix.Library.CE.LibCERes.USBKey_Error
                    , System.Windows.Forms.MessageBoxButtons.OK
                    , System.Windows.Forms.MessageBoxIcon.Warning
                    , System.Windows.Forms.MessageBoxDefaultButton.Button1);
                return realFileName;
            }

            try
            {
                if (!Directory.Exists(strPath))
                    Directory.CreateDirectory(strPath);

                // InvariantCulture keeps the date digits independent of the device culture.
                realFileName = Path.Combine(strPath, string.Format(System.Globalization.CultureInfo.InvariantCulture, fileNameMask, Sn, DateTime.Now));


                // Deleting first makes AppendText start a fresh file, so a second save with the
                // same name replaces the earlier one.
                if (File.Exists(realFileName))
                    File.Delete(realFileName);

                using (StreamWriter sw = File.AppendText(realFileName))
                {
                    sw.WriteLine(text);
                    sw.Flush();
                    sw.Close();
                }
            }
            catch
            {
                // When showMessages is false, errors are swallowed and the path is returned even
                // though the write may have failed.
                if (showMessages)
                {
                    MessageBox2.Show(Peldetix.Library.CE.LibCERes.Status_Error
                        , Peldetix.Library.CE.LibCERes.USBKey_WriteError
                        , MessageBoxButtons.OK);
                    return realFileName;
                }
            }

            if (showMessages)
            {
                // Breaks the line after the last backslash so the folder and the file name show on
                // separate lines. The returned path then contains that line break too.
                realFileName = realFileName.Insert(realFileName.LastIndexOf(@"\", StringComparison.Ordinal) + 1, "\r\n");
    
                MessageBox2.Show(Peldetix.Library.CE.LibCERes.Status_OK
                    , Peldetix.Library.CE.LibCERes.USBKey_SaveSuccess + " \r\n" + realFileName
                    , MessageBoxButtons.OK);
            }

            return realFileName;
        }
    }
}
