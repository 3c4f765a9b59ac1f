/*
 * Turns the backlight off after three minutes without user input while the device is Ready. It
 * turns it back on at any user action or whenever the device is not Ready. A 10-second timer
 * compares the base class's inactivity time with the limit. The ScreenOn setter acts only on a
 * change: it switches the backlight and enables or disables the last active window.
 */
namespace Peldetix.Firmware.TR
{
    using Peldetix.Firmware;
    using Peldetix.Firmware.BaseBoards;
    using Peldetix.Library.CE.DeviceManage;
    using Peldetix.Library.CT1;
    using OpenNETCF.Win32;
    using System;
    using System.Windows.Forms;

    public class IdleManager : CeUserActivityManager
    {
        private Config _config;
        /// <summary>
        /// 180000 ms is three minutes.
        /// </summary>
        private const int ScreenOffTime = 180000;
        private IBoard _baseBoard;
        private bool _screenOn = true;
        private IntPtr _activeWindow = IntPtr.Zero;
        private IDeviceControl _dc;
        private Timer UserIdleTimer = new Timer();

        public IdleManager()
        {
            this._baseBoard = ActualBoard.GetBoard;
            this._dc = Config.GetInstance.DeviceControl;
            base.EnableNotifications();
            // Polling every 10 s means the screen goes dark between 180 and 190 seconds after the
            // last activity.
            this.UserIdleTimer.Interval = 10000;
            this.UserIdleTimer.Enabled = true;
            this.UserIdleTimer.Tick += new EventHandler(this.UserIdleTimer_Tick);
        }

        private bool ScreenOn
        {
            set
            {
                if (this._screenOn != value)
                {
                    this._baseBoard.SetBacklight(value);
                    this._screenOn = value;
                    Win32Window.EnableWindow(this.ActiveWindow, value);
                }
            }
        }

        /// <summary>
        /// Keeps the last non-zero active window, so the window disabled when the screen went off
        /// is the same one enabled again even when GetActiveWindow returns zero.
        /// </summary>
        private IntPtr ActiveWindow
        {
            get
            {
                IntPtr activeWindow = Win32Window.GetActiveWindow();
                if (activeWindow != IntPtr.Zero)
                {
                    this._activeWindow = activeWindow;
                }
                return this._activeWindow;
            }
        }

        private void UserIdleTimer_Tick(object sender, EventArgs e)
        {
            // Only in the Ready state may the screen turn off. Any other state forces it on and
            // resets the inactivity count, so the three minutes restart once Ready returns.
            if (this._dc.ActState.Major.Actual == Status.Ready)
            {
                this.ScreenOn = base.UserInActivity < 180000;
            }
            else
            {
                this.ScreenOn = true;
                base.ResetTimer();
            }
        }

        /// <summary>
        /// A user action turns the screen on at once instead of waiting for the next tick.
        /// </summary>
        protected override void UserActionProc()
        {
            this.ScreenOn = true;
        }
    }
}
