using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace Peldetix.Toolbox.Library.Windows
{
    /// <summary>
    /// Hides and shows the close button (system menu) of a WPF window by clearing and setting
    /// WS_SYSMENU in the window style. A window without a handle yet is changed once it has one.
    /// </summary>
    public class CloseButtonHider
    {
        private const int GWL_STYLE = -16;
        private const int WS_SYSMENU = 0x80000;

        private readonly Window window;
        private bool hidden;

        public CloseButtonHider(Window window)
        {
            this.window = window ?? throw new ArgumentNullException(nameof(window));
            this.window.SourceInitialized += (s, e) => Apply();
        }

        public void Hide()
        {
            hidden = true;
            Apply();
        }

        public void Show()
        {
            hidden = false;
            Apply();
        }

        private void Apply()
        {
            var handle = new WindowInteropHelper(window).Handle;
            if (handle == IntPtr.Zero)
            {
                return;
            }

            var style = GetWindowLong(handle, GWL_STYLE);
            SetWindowLong(handle, GWL_STYLE, hidden ? style & ~WS_SYSMENU : style | WS_SYSMENU);
        }

        [DllImport("user32.dll", SetLastError = true)]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);
    }
}
