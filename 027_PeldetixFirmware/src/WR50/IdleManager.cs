/*
 * Dims the backlight and disables the active window after a period of user inactivity while the
 * unit runs on battery, and powers it off after a longer one. A Forms timer checks the base
 * class's UserInActivity count every 10 seconds. User actions and ResetTimer switch the screen
 * back on. The window that was disabled when the screen went dark is remembered, so the same
 * window is enabled again.
 */
using System;
using System.Windows.Forms;
using OpenNETCF.Win32;

using Peldetix.Library.CE.DeviceManage;
using Peldetix.Firmware.BaseBoards;

namespace Peldetix.Firmware.WR50
{
    public class IdleManager : CeUserActivityManager
    {
        public const int ScreenOffTime = 3 * 60000;
        public const int DeviceOffTime = 15 * 60000;

        private System.Windows.Forms.Timer UserIdleTimer = new System.Windows.Forms.Timer();

        private IntPtr _activeWindow = IntPtr.Zero;
        private IntPtr _activeWindowScreenOff = IntPtr.Zero;

        private bool _screenOn = true;
        private bool ScreenOn
        {
            get { return _screenOn; }
            set
            {
                if (_screenOn != value)
                {
                    _Board.SetBacklight(value);

                    // Turning on re-enables the window that was saved at switch-off, not whatever
                    // window is active now.
                    IntPtr AW = _activeWindowScreenOff;
                    if (!value)
                    {
                        AW = ActiveWindow;
                        _activeWindowScreenOff = AW;
                    }
                    if (AW == IntPtr.Zero)
                    {
                        // The backlight has already changed, but _screenOn stays as it was, so the
                        // next assignment repeats the whole switch.
                        return;
                    }

                    // The flag changes only when EnableWindow's result equals the requested state;
                    // otherwise later assignments retry.
                    if (OpenNETCF.Win32.Win32Window.EnableWindow(AW, value) == value)
                    {
                        _screenOn = value;
                    }
                }
            }
        }

        private IntPtr ActiveWindow
        {
            get
            {
                IntPtr AW = OpenNETCF.Win32.Win32Window.GetActiveWindow();
                if (AW != IntPtr.Zero)
                {
                    // Keeps the last non-zero handle, so the getter still returns a window when
                    // none is active at the moment.
                    _activeWindow = AW;
                }
                return _activeWindow;
            }
        }

        private Peldetix.Firmware.WR50.DevControl.DeviceControl _dc;
        private IBoard _Board;

        public IdleManager()
        {
            _Board = ActualBoard.GetBoard;
            _dc = DevControl.DeviceControl.GetInstance();

            EnableNotifications();
            UserIdleTimer.Interval = 10000;
            UserIdleTimer.Enabled = true;
            UserIdleTimer.Tick += new EventHandler(UserIdleTimer_Tick);
        }

        protected override void UserActionProc()
        {
            ScreenOn = true;
        }

        public override void ResetTimer()
        {
            base.ResetTimer();
            ScreenOn = true;
        }

        private void UserIdleTimer_Tick(object sender, EventArgs e)
        {
            if (_dc.isSafe(DevControl.DeviceControl.eWRSystem.WR)
                && ((_dc.WR14PowerState == Commands.WR14.ePowerStates.ePwrActBat)
                    || (_dc.WR14PowerState == Commands.WR14.ePowerStates.ePwrOnBat)
                        || (_dc.WR14PowerState == Commands.WR14.ePowerStates.ePwrStbyBat)))
            {
                // The screen threshold is below the power-off threshold, so the screen goes dark
                // before any power-off.
                ScreenOn = (UserInActivity < ScreenOffTime);

                if (UserInActivity >= DeviceOffTime)
                {
                    Main._this.Set2LocalWithMessage();
                    System.Threading.Thread.Sleep(1000);
                    _dc.WR14PowerOff();
                }
            }
            else
            {
                // Outside battery states, or when WR is not safe, the screen is forced on by each
                // tick.
                ResetTimer();
            }
        }

        public void SwitchOff()
        {
            // The next tick then powers the unit off, but only if the battery and safety checks
            // pass.
            UserInActivity = DeviceOffTime;
        }
    }
}
