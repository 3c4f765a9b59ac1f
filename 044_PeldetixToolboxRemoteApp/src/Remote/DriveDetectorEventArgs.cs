/*
 * Event data carrying a drive string plus Cancel and HookQueryRemove flags, which default to empty
 * and false.
 */
using System;
using System.Windows.Forms;

namespace Peldetix.Toolbox.RemoteApp.Remote
{
	public class DriveDetectorEventArgs : EventArgs
	{
		public Boolean Cancel;
		public String Drive;
		public bool HookQueryRemove;
		public DriveDetectorEventArgs()
		{
			Cancel = false;
			Drive = "";
			HookQueryRemove = false;
		}
	}
}
