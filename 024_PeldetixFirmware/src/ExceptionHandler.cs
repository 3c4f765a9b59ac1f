using System;
using Peldetix.Library.CE;
using Peldetix.Library.CE.Forms;
using Peldetix.Library.CE.Settings;
using Peldetix.Firmware.BaseBoards;
using Peldetix.Firmware.Drivers.Prt;

namespace Peldetix.Firmware
{
    /// <summary>
    /// Static class to handle the error message displays and show the error for the user
    /// </summary>
    public static class ExceptionHandler
    {
        
        /// <summary>
        /// Read once, when the class is first used; later changes to the board path are not seen.
        /// </summary>
        static private string SaveDirRoot = ActualBoard.GetBoard.PathUSBKey;

        /// <summary>
        /// Show a simple string message, with the string stack
        /// </summary>
        /// <param name="ExceptionTitle"></param>
        /// <param name="StackTrace"></param>
        internal static void ShowException(string ExceptionTitle, string StackTrace)
        {
            StringViewer stringViewer;
            stringViewer = new StringViewer(ExceptionTitle, StackTrace, StringSaver.FileNameExcept, GetSerialNumber(), SaveDirRoot, UniversalPrinter.GetInstance.PrintDiagnostics);
            stringViewer.ShowDialog();
        }

        /// <summary>
        /// Show an exception, with the stack -- after getting extra information from the exception
        /// </summary>
        /// <param name="ExceptionTitle"></param>
        /// <param name="e"></param>
        internal static void ShowException(string ExceptionTitle, Exception e)
        {
            StringViewer stringViewer;
            // Message and stack trace are joined with no separator between them.
            stringViewer = new StringViewer(ExceptionTitle, e.Message + e.StackTrace, StringSaver.FileNameExcept, GetSerialNumber(), SaveDirRoot, UniversalPrinter.GetInstance.PrintDiagnostics);
            stringViewer.ShowDialog();
        }



        /// <summary>
        /// Get the serial number from the system configuration
        /// </summary>
        /// <returns></returns>
		private static string GetSerialNumber()
		{
			// Stays empty when there is no config or reading it throws, so the error display never
			// fails for want of a serial number.
			string retVal="";
			try
			{
				if (Config._config!=null) 
				{
					retVal=Config._config.SerialNumber;
				}
			}
			catch
			{

			}
			return retVal;
		}
	}//class ExceptionHandler
}//namespace Peldetix.Firmware 
