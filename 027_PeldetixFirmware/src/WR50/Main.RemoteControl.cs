/*
 * Closes foreign windows that sit above the main form and runs host commands on the UI thread. The
 * closer stops its timer once the main form or no window is active, and remembers the last window
 * it tried to close.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using Microsoft.WindowsCE.Forms;

using Resco;
using Resco.Controls.AdvancedTree;
using Resco.Controls.SmartGrid;

using Peldetix.Library.CE.Forms;

using Peldetix.Firmware.WR50.Drivers.Base;

using TinyFlashLoaderDev;

namespace Peldetix.Firmware.WR50 {
    public partial class Main : ExtendedForm {
        private void CloseActiveWindows(object sender, EventArgs e) {
            IntPtr hwnd = OpenNETCF.Win32.Win32Window.GetActiveWindow();
            if (hwnd == _this.Handle  || hwnd == IntPtr.Zero) {
                _CloseFormsLastActiveWindow = IntPtr.Zero;
                _CloseFormsTimer.Enabled = false;
                _CloseFormsLastActiveWindow = hwnd;
                return;
            }
            if (hwnd == StatusChDis.GetInstance().Handle) {
                StatusChDis.GetInstance().Hide();
                return;
            } 
            // A window that is still active after a close attempt on an earlier call is not closed
            // again; it is only recorded.
            if (_CloseFormsLastActiveWindow == IntPtr.Zero  ||  hwnd != _CloseFormsLastActiveWindow) {
                // fake close event
                OpenNETCF.Win32.Win32Window.PostMessage(hwnd, OpenNETCF.Win32.WM.CLOSE, IntPtr.Zero, IntPtr.Zero);
                // The pauses give the target time to handle WM_CLOSE and then the TAB key before
                // this handler returns.
                Thread.Sleep(250);
                // press tab key to close context menus
                OpenNETCF.Win32.Core.SendKeyboardKey((byte)OpenNETCF.Win32.VK.TAB);
                // wait for window to be closed...
                Thread.Sleep(500);
            }
            _CloseFormsLastActiveWindow = hwnd;
        }
        private Drivers.Host.CommandReturn _host_CommandReceived(Host2 host, Drivers.Host.Command cmd, string[] prms, out string strResult) {
            Drivers.Host.CommandReceivedDelegate dlg = HostCommandWork;
            string result = string.Empty;
            object[] parms = { host, cmd, prms, result };
            // Invoke runs HostCommandWork on the form's thread and blocks until it returns; its
            // out result is read back from slot 3 of the argument array.
            Drivers.Host.CommandReturn cmdReturn = (Drivers.Host.CommandReturn)Invoke(dlg, parms);
            strResult = (string)parms[3];
            return cmdReturn;
        }
    }
}
