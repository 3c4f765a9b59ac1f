using System;
using System.Runtime.InteropServices;
using System.Threading;
using Peldetix.Library.CE.BaseBoards;
using Peldetix.Library.CE.Drivers;
using Peldetix.Library.CE.Forms;

namespace Peldetix.Library.CE.DeviceManage
{
	///<summary>
	///CeUserActivityManager measures the user inactivity time in milliseconds, e.g. to invoke an action dialog like a screensaver. UserActionProc is called whenever user activity is signalled by the power manager.
	///</summary>
	public class CeUserActivityManager: IDisposable
	{
		[DllImport("coredll.dll", EntryPoint = "WaitForSingleObject")]
		private static extern int CEWaitForSingleObject(IntPtr hMsgQ, int wait);

		[DllImport("coredll.dll")]
		private static extern IntPtr OpenEvent(UInt32 dwDesiredAcess, Boolean bInheritHandle, String lpName);

		[DllImport("coredll.dll")]
		private static extern Boolean EventModify(IntPtr hEvent, UInt32 func);

		[DllImport("coredll.dll")]
		private static extern IntPtr CloseHandle(IntPtr hObject);

		[DllImport("coredll.dll")]
        private static extern IntPtr CreateEvent(IntPtr eventAttributes,Boolean manualReset,Boolean initialState,String name);

		enum Wait : uint
		{
			Object				= 0x00000000,
			Abandoned			= 0x00000080,
			Failed				= 0xFFFFFFFF,
			Timeout				= 0x00000102
		}

		private bool abortPowerThread=false;
		private bool powerThreadRunning=false;
		private bool bDisposed=false;
		int _UserInactivity=0;
		Thread thdUserActivitiy;

		///<summary>Inactivity state in milliseconds</summary>
		///<value>get the incativity millisecond int</value>
		public int UserInActivity
		{
			get {return _UserInactivity;}
			set {_UserInactivity= value;}
		}
		/// <summary>
		/// The finalizer goes through Dispose, which only sets flags, so it never waits on the
		/// worker thread.
		/// </summary>
		~CeUserActivityManager()
		{
			this.Dispose();
		}
		///<summary>Manual Dispose Method</summary>
		public void Dispose()
		{
			if (!bDisposed) {
				this.DisableNotifications();
				bDisposed = true;
				GC.SuppressFinalize(this);
			}
		}
		///<summary>Activates the Notifications</summary>
		public void EnableNotifications()
		{
			// Calling this again while a thread is still running starts a new thread; the older
			// one ends after its current wait because it is no longer the current worker.
			abortPowerThread = false;
			powerThreadRunning = true;
			thdUserActivitiy = new Thread(new ThreadStart(this.UserActivityThread));
			thdUserActivitiy.Name="UserActivityThread";
			thdUserActivitiy.Start();
		}
		private void UserActivityThread()
		{
			// Creating the named event opens the one the power manager signals when it already
			// exists; the event is manual-reset and created signalled, so the first wait returns
			// at once and counts as activity.
			IntPtr hEvent = CreateEvent((IntPtr)0, true, true, "PowerManager/UserActivity_Active");
			Wait waitret;
			int WAITTIME = 1000;

			while (!abortPowerThread && thdUserActivitiy == Thread.CurrentThread)
			{
				// The one-second timeout is what lets the loop notice abortPowerThread within
				// about a second after DisableNotifications, because the thread is never joined.
				waitret=(Wait)CEWaitForSingleObject(hEvent, WAITTIME);

				// A wait that ends after an abort request is dropped, so UserActionProc is never
				// called once notifications are disabled.
				if (abortPowerThread || thdUserActivitiy != Thread.CurrentThread)
				{
					break;
				}

				switch (waitret)
				{
					case Wait.Object:
						
						_UserInactivity =0;
						UserActionProc();
						// The event is manual-reset and stays signalled while the user is active,
						// so this pause keeps the loop from spinning and calling UserActionProc
						// continuously.
						Thread.Sleep(1000);
						break;

					case Wait.Abandoned:

						// An abandoned wait ends the loop for good, but powerThreadRunning stays
						// true until DisableNotifications is called.
						abortPowerThread = true;
						
						break;

					case Wait.Timeout:
						
						// Inactivity grows in whole WAITTIME steps, so the value is a multiple of
						// 1000; for example, five timeouts in a row give 5000.
						_UserInactivity+=WAITTIME;
						break;
				}
			}

			CloseHandle(hEvent);
		}
		/// <summary>
		/// Runs on the background thread, not the UI thread, so overrides that touch controls must
		/// marshal to the UI thread themselves.
		/// </summary>
		protected virtual void UserActionProc()
		{
		}

		///<summary>Resets the Timer</summary>
		public virtual void ResetTimer()
		{
			_UserInactivity = 0;
		}

		///<summary>Disables the Notifications</summary>
		public void DisableNotifications()
		{
			if (!powerThreadRunning)
			{
				return;
			}

			abortPowerThread = true;
			powerThreadRunning = false;
		}
	}
}
