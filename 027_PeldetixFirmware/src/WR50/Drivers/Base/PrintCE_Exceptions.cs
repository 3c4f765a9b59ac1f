/*
 * Exceptions for a failed PrintCE.dll load and for a too-old library version, each with a fixed
 * message.
 */
using System;

namespace Peldetix.Firmware.WR50.Drivers.Base
{
	public class PrintCE_LoadLib_Exception : System.Exception
	{
		public override string Message
		{
			get { return "PrintCE.dll not found"; }
		}
	}
	public class PrintCE_VersionLib_Exception : System.Exception
	{
		public override string Message
		{
			get { return "You need PrintCE.dll version 2.5 or higher"; }
		}
	}
}
