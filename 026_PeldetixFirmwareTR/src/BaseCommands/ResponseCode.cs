/*
 * Names the status codes a command response can carry, each pinned to an explicit value from 0 to
 * 15 so the numbers stay fixed.
 */
using System;

namespace Peldetix.Firmware.TR.BaseCommands
{
    public enum ResponseCode
    {
        None            = 0,
        Ok              = 1,
        Fail            = 2,
        Range           = 3,
        NoResult        = 4,
        Overload        = 5,
        Calibration     = 6,
        NotAllowed      = 7,
        /// <summary>
        /// NotUsed1 to NotUsed5 fill values 8 to 12, so the members after them keep their numbers.
        /// </summary>
        NotUsed1        = 8,
        NotUsed2        = 9,
        NotUsed3        = 10,
        NotUsed4        = 11,
        NotUsed5        = 12,
        Terminator      = 13,
        ParityError     = 14,
        Error          = 15

    };
}
