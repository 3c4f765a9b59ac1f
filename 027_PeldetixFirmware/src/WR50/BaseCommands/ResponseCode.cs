/*
 * Lists the status codes a command response can carry, with explicit values from 0 to 15.
 */
using System;

namespace Peldetix.Firmware.WR50.BaseCommands
{
    public enum ResponseCode
    {
        None = 0,
        Ok = 1,
        Fail = 2,
        Range = 3,
        NoResult = 4,
        Overload = 5,
        Calibration = 6,
        NotAllowed = 7,
        NotUsed1 = 8,
        NotUsed2 = 9,
        NotUsed3 = 10,
        NotUsed4 = 11,
        NotUsed5 = 12,
        Terminator = 13,
        ParityError = 14,
        Error = 15,
    }
}
