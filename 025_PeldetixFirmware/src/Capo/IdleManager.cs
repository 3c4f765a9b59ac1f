/*
 * Controls the display backlight from user activity. A 10 s timer checks the state: on battery
 * power with the device Ready, the backlight stays on only while inactivity is under 3 minutes. In
 * any other state, the backlight is forced on and ResetTimer is called. Any user action turns the
 * backlight back on, and is4Shutdown reports inactivity beyond 15 minutes.
 */
using System;
using Peldetix.Library.CE.DeviceManage;
using Peldetix.Library.CTD;
using System.Windows.Forms;
using OpenNETCF.Win32;
using Peldetix.Firmware.BaseBoards;

namespace Peldetix.Firmware.Capo
{
	public class IdleManager : CeUserActivityManager
	{
		const int h60s = 1000 * 60;
		const int ScreenOffTime = 3 * 60 * 1000; // 3mins

		public const int DeviceOffTime = 15 * 60 * 1000; // 15mins


		IBoard _baseBoard;
		IDeviceControl _dc;

		System.Windows.Forms.Timer UserIdleTimer = new System.Windows.Forms.Timer();

		bool _screenOn = true;
		bool ScreenOn
		{
			get { return _screenOn; }
			set
			{
				// The board is called only on an actual change, so repeated ticks with the same
				// result do not drive the backlight again.
				if( _screenOn != value )
				{
					_baseBoard.SetBacklight( value );
					_screenOn = value;
				}
			}
		}
		
		IntPtr _activeWindow = IntPtr.Zero;
		IntPtr ActiveWindow
		{
			get
			{
				IntPtr actwin = Win32Window.GetActiveWindow();
				if( actwin != IntPtr.Zero )
					_activeWindow = actwin;
				return _activeWindow;
			}
		}
		public IdleManager()
		{
			_baseBoard = ActualBoard.GetBoard;
			_dc = Config.GetInstance.DeviceControl;
			base.EnableNotifications();
			UserIdleTimer.Interval = 10000;
			UserIdleTimer.Enabled = true;
			UserIdleTimer.Tick += new EventHandler(UserIdleTimer_Tick);
		}

		/// <summary>
		/// Because ResetTimer is called on each tick outside battery and Ready, this can only
		/// become true after a long stretch in that state.
		/// </summary>
		public bool is4Shutdown { get { return base.UserInActivity > DeviceOffTime; } }

		protected override void UserActionProc()
		{
			ScreenOn = true;
		}

		void UserIdleTimer_Tick(object sender, EventArgs e)
		{
			if( DeviceControlDev.CapoFlgs.ACS_PowerBat.Value && _dc.ActState.Major.Actual == Status.Ready )
			{
				ScreenOn = base.UserInActivity < ScreenOffTime;
			}else
			{
				this.ScreenOn = true;
				// Calling ResetTimer here means the 3-minute limit is measured against activity
				// timing restarted within the last 10 s tick before battery-and-Ready began.
				base.ResetTimer();
			}
		}
	}
}
