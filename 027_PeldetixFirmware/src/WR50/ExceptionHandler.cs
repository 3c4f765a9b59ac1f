/*
 * Shows an error in a StringViewer dialog together with the board's USB key path, the device
 * serial number and the exception file name, and blocks until the dialog closes. The two overloads
 * differ only in the text. One takes a stack trace string; the other joins an exception's message
 * and stack trace with no separator.
 */
using System;

using Peldetix.Library.CE.Forms;

namespace Peldetix.Firmware.WR50
{
	public static class ExceptionHandler
	{
	    public static void ShowException(string ExceptionTitle, string StackTrace)
	    {
            var USBKey = BaseBoards.ActualBoard.GetBoard.PathUSBKey;
            var sSerialNumber = GetSerialNumber();

            var dlg = new StringViewer(ExceptionTitle, StackTrace,
                StringSaver.FileNameExcept, sSerialNumber, USBKey);
            dlg.ShowDialog();
	    }

        public static void ShowException(string ExceptionTitle, Exception e)
        {
            var USBKey = BaseBoards.ActualBoard.GetBoard.PathUSBKey;
            var sSerialNumber = GetSerialNumber();

            var dlg = new StringViewer(ExceptionTitle, e.Message + e.StackTrace,
                StringSaver.FileNameExcept, sSerialNumber, USBKey);
            dlg.ShowDialog();
        }

        static string GetSerialNumber()
        {
            var sSerialNumber = "";
            try
            {
                // The serial stays empty when no DeviceControl instance exists or reading it
                // throws, so the dialog still opens.
                if (DevControl.DeviceControl._this != null)
                {
                    sSerialNumber = DevControl.DeviceControl.SerialNumber;
                }
            }
            catch { }

            return sSerialNumber;
        }
	}
}
