/*
 * Lists device response codes; their underlying values run from None at 0 to Error at 15, with
 * NotUsed1 to NotUsed5 holding 8 to 12.
 */
namespace Peldetix.Firmware.Capo.BaseCommands {
	using System;
	using Peldetix.Library.CTD.Devices;

	public enum ResponseCode { None, Ok, Fail, Range, NoResult, Overload, Calibration, NotAllowed, NotUsed1, NotUsed2, NotUsed3, NotUsed4, NotUsed5, Terminator, ParityError, Error };
}
