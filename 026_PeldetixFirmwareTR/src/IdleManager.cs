/*
 * Turns the display backlight off after a period without user input while the device is idle, and
 * back on at the next user action. A 10-second timer compares the inactivity time with a
 * three-minute limit only in the idle state. In any other state it forces the screen on and resets
 * the inactivity count. Switching the screen also disables or re-enables the active window, so
 * input is not passed to it while the screen is dark.
 */
using System;
using System.Windows.Forms;
using Peldetix.Library.CE.DeviceManage;
using Peldetix.Library.TR;
using Peldetix.Firmware.BaseBoards;

namespace Peldetix.Firmware.TR
{
    public class IdleManager : CeUserActivityManager
    {
        const int ScreenOffTime = 3 * 60 * 1000; //3 mins
        #region members

        private bool _screenOn = true;
        IBoard _baseBoard;
        IDeviceControl _dc;
        IntPtr _activeWindow = IntPtr.Zero;

        Timer UserIdleTimer = new Timer();

        #endregion

        #region private props

        /// <summary>
        /// Setting the screen on or off
        /// </summary>
        private bool ScreenOn
        {
            set
            {
                if (_screenOn != value)
                {
                   _baseBoard.SetBacklight(value);
                    _screenOn = value;
                    OpenNETCF.Win32.Win32Window.EnableWindow(ActiveWindow, value);
                }
            }
        }

        private IntPtr ActiveWindow
        {
            get
            {
                IntPtr handle = OpenNETCF.Win32.Win32Window.GetActiveWindow();
                // Keeps the last non-zero handle, so the window that was disabled at screen-off is
                // enabled again even if no window is active at that moment.
                if (handle != IntPtr.Zero) _activeWindow = handle;
                return _activeWindow;
            }
        }

        #endregion

        #region constructor

        /// <summary>
        /// Empty constructor
        /// </summary>
        public IdleManager()
        {
            // get the current board
            _baseBoard = ActualBoard.GetBoard;
            _dc = Config.GetInstance.DeviceControl;

            EnableNotifications();

            UserIdleTimer.Interval = 10000;
            UserIdleTimer.Enabled = true;
            UserIdleTimer.Tick += new EventHandler(UserIdleTimer_Tick);
        }

        #endregion

        #region CeUserActivityManager overrides 

        protected override void UserActionProc()
        {
            // turn the screen on
            ScreenOn = true;
        }

        #endregion

        #region private methods
       
        private void UserIdleTimer_Tick(object sender, EventArgs e)
        {
            if (_dc.cActState.Major == Status.eMajorState.eMajorState_Idle)
            {
                // Example: 200000 ms without input exceeds the 180000 ms limit, so the screen goes
                // off; below the limit it stays on or turns on.
                ScreenOn = (this.UserInActivity < ScreenOffTime);
            }
            else
            {
                this.ScreenOn = true;
                ResetTimer();
            }
        }
        #endregion private methods
    }
}
