/*
 * Defines numbered error exceptions, codes 1 to 10, each kept as one shared static instance with a
 * fixed message. Callers can tell them apart by N or by reference. Because the same object is
 * reused, each throw replaces its stack trace, and all threads see that one instance.
 */
using System;

namespace Peldetix.Library.TR
{
	class ExCept : Exception
	{
		public int N;
		public static readonly ExCept ExcCalibAbort = new ExCept(1, "Calib Abort");
		public static readonly ExCept ExcCommLost = new ExCept(2, "Comm Lost");
		public static readonly ExCept ExcError = new ExCept(3, "Error");
		public static readonly ExCept ExcH8Reset = new ExCept(4, "H8 Reset");
		public static readonly ExCept ExcOvercurrent = new ExCept(5, "Overcurrent");
		public static readonly ExCept ExcEmergenyPressed = new ExCept(6, "Emergency Pressed");
		public static readonly ExCept ExcTestSetup = new ExCept(7, "Check Test Setup");
		public static readonly ExCept ExcNoTRex = new ExCept(8, "No TRex found");
		public static readonly ExCept ExcNoOpt250V = new ExCept(9, "250V Option missing");
		public static readonly ExCept ExcStop = new ExCept(10, "Measurement Stopped");
		public ExCept(int N, string Bez) : base(Bez)
		{
			this.N = N;
		}
	}
}
