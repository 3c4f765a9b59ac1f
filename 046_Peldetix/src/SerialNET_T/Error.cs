/*
 * Wraps a native error handle and turns a nonzero error number from the native serial library into
 * a managed exception. Each native call is bound twice, to the same entry point in SerialCE.dll
 * and in SerialXP.dll. The static helpers pick one by Win32.Platform at call time, so only the
 * running platform's DLL is loaded.
 */
using System;
using System.Runtime.InteropServices;

namespace SerialNET
{
    internal class Error
    {
        // -- Local Storage

        int m_error_handle;

        #region CEAPI

        [DllImport("SerialCE.dll", EntryPoint = "Error_ErrDesc")]
        static extern void Error_ErrDesc_CE(int handle, ref IntPtr msg);

        [DllImport("SerialCE.dll", EntryPoint = "Error_ErrNum")]
        static extern short Error_ErrNum_CE(int handle);

        #endregion

        #region XPAPI

        [DllImport("SerialXP.dll", EntryPoint = "Error_ErrDesc")]
        static extern void Error_ErrDesc_XP(int handle, ref IntPtr msg);

        [DllImport("SerialXP.dll", EntryPoint = "Error_ErrNum")]
        static extern short Error_ErrNum_XP(int handle);

        #endregion

        // -- CTor

        internal Error(int handle)
        {
            // -- add our handle
            this.m_error_handle = handle;

        }

        private static void Error_ErrDesc(int handle, ref IntPtr msg)
        {
            if (Win32.Platform == Platform.WinCE)
                Error_ErrDesc_CE(handle, ref msg);
            else
                Error_ErrDesc_XP(handle, ref msg);
        }
        private static short Error_ErrNum(int handle)
        {
            if (Win32.Platform == Platform.WinCE)
                return Error_ErrNum_CE(handle);
            else
                return Error_ErrNum_XP(handle);
        }

        /// <summary>
        /// Reads the number first and fetches the description only when an error is present.
        /// </summary>
        internal void m_check_err()
        {
            // -- check for errors

            short err_no = Error_ErrNum(this.m_error_handle);
            // Zero means no error, so the method returns without throwing.
            if (err_no != 0)
            {
                // -- throw exception
                IntPtr err_desc = new System.IntPtr(0);
                Error_ErrDesc(this.m_error_handle, ref err_desc);

                // The native side fills err_desc with a pointer that is read here as a UTF-16
                // string.
                string message = Marshal.PtrToStringUni(err_desc);

                // For example, number 5 with description "Timeout" produces the message "[5]
                // Timeout".
                throw new Exception("[" + err_no.ToString() + "] " + message);

            }


        }
    }
}
