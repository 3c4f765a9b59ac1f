// Stand-in for OpenNETCF (Smart Device Framework, helpers for the .NET Compact Framework on Windows CE).
// Only the members the CE code calls: Diagnostics.Process (current process, terminate), Win32.Core.SendKeyboardKey,
// Win32.Win32Window (active window, enable, post message), the WM and VK codes and WinAPIException.
// Windows are found among the WinForms controls of this process; nothing reaches another process.
using System;
using System.Windows.Forms;

namespace OpenNETCF
{
    /// <summary>Error of a Windows API call.</summary>
    public class WinAPIException : Exception
    {
        public WinAPIException(string message) : base(message) { }
    }
}

namespace OpenNETCF.Diagnostics
{
    /// <summary>A process of the device; here always this process.</summary>
    public class Process
    {
        private readonly System.Diagnostics.Process _process;

        private Process(System.Diagnostics.Process process)
        {
            _process = process;
        }

        public int Id
        {
            get { return _process.Id; }
        }

        public static Process GetCurrentProcess()
        {
            return new Process(System.Diagnostics.Process.GetCurrentProcess());
        }

        /// <summary>Ends the process with the given exit code.</summary>
        public static void TerminateProcess(Process process, int exitCode)
        {
            if (process.Id == System.Diagnostics.Process.GetCurrentProcess().Id)
                Environment.Exit(exitCode);
            else
                process._process.Kill();
        }
    }
}

namespace OpenNETCF.Win32
{
    public enum WM
    {
        CLOSE = 0x0010
    }

    public enum VK : byte
    {
        BACK = 0x08,
        TAB = 0x09,
        RETURN = 0x0D,
        ESCAPE = 0x1B
    }

    public static class Core
    {
        /// <summary>Sends one key (virtual key code) to the active form.</summary>
        public static void SendKeyboardKey(byte vk)
        {
            Form form = Form.ActiveForm;
            if (form == null)
                return;
            string keys;
            switch (vk)
            {
                case 0x08: keys = "{BACKSPACE}"; break;
                case 0x09: keys = "{TAB}"; break;
                case 0x0D: keys = "{ENTER}"; break;
                case 0x1B: keys = "{ESC}"; break;
                default:
                    char c = (char)vk;
                    keys = "+^%~(){}[]".IndexOf(c) >= 0 ? "{" + c + "}" : c.ToString();
                    break;
            }
            form.BeginInvoke(new MethodInvoker(delegate { SendKeys.SendWait(keys); }));
        }
    }

    public static class Win32Window
    {
        /// <summary>Handle of the active form of this process, or IntPtr.Zero.</summary>
        public static IntPtr GetActiveWindow()
        {
            Form form = Form.ActiveForm;
            return form == null ? IntPtr.Zero : form.Handle;
        }

        /// <summary>Enables or disables the window; returns whether it is enabled afterwards.</summary>
        public static bool EnableWindow(IntPtr hWnd, bool enable)
        {
            Control c = Control.FromHandle(hWnd);
            if (c == null)
                return false;
            if (c.InvokeRequired)
                c.Invoke(new MethodInvoker(delegate { c.Enabled = enable; }));
            else
                c.Enabled = enable;
            return c.Enabled;
        }

        /// <summary>Posts a message; WM.CLOSE closes the form behind the handle.</summary>
        public static bool PostMessage(IntPtr hWnd, WM msg, IntPtr wParam, IntPtr lParam)
        {
            Form form = Control.FromHandle(hWnd) as Form;
            if (form == null)
                return false;
            if (msg == WM.CLOSE)
                form.BeginInvoke(new MethodInvoker(form.Close));
            return true;
        }
    }
}
