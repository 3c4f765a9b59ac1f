/*
 * Shows unhandled-exception details in a modal viewer that can save them to the USB key or print
 * them as diagnostics. Both overloads build the same viewer, tagged with the configured serial
 * number; the Exception overload joins the message and stack trace into one text.
 */
using System;
using Peldetix.Library.CE.Forms;
using System.Windows.Forms;
using Peldetix.Firmware.Drivers.Prt;
using Peldetix.Firmware.BaseBoards;

namespace Peldetix.Firmware
{
    public static class ExceptionHandler
    {
        /// <summary>
        /// Read once, when the type is first used. Reports are saved under PELDETIX\EXCEPTIONS on
        /// the USB key.
        /// </summary>
        private static readonly string SaveDirRoot = ActualBoard.GetBoard.PathUSBKey;
        /// <summary>
        /// Fixed when the type is first used, so a later change of the USB-key path is not picked
        /// up.
        /// </summary>
        private static readonly string SaveDir = SaveDirRoot + "PELDETIX\\EXCEPTIONS\\";

        internal static void ShowException(string ExceptionTitle, string StackTrace)
        {
            StringViewer frm = new StringViewer(ExceptionTitle, StackTrace, StringSaver.FileNameExcept, GetSerialNumber(), SaveDir, new StringViewer.delPrint(UniversalPrinter.GetInstance.PrintDiagnostics));
            frm.ShowDialog();
        }

        internal static void ShowException(string ExceptionTitle, Exception e)
        {
            // Message and stack trace are joined with no separator between them.
            StringViewer frm = new StringViewer(ExceptionTitle, e.Message + e.StackTrace, StringSaver.FileNameExcept, GetSerialNumber(), SaveDir, new StringViewer.delPrint(UniversalPrinter.GetInstance.PrintDiagnostics));
            frm.ShowDialog();
        }

        /// <summary>
        /// Returns an empty string when no configuration is loaded or reading it throws, so the
        /// viewer always gets a non-null serial.
        /// </summary>
        private static string GetSerialNumber()
        {
            string res = "";
            try
            {
                if (Library.CE.Settings.Config._config != null)
                    res = Library.CE.Settings.Config._config.SerialNumber;
            }
            catch { }
            return res;
        }
    }
}
