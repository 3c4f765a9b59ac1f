using System.Windows.Forms;

using Peldetix.Library.CE.Mathematics;
using Peldetix.Firmware.WR50.Commands;

namespace Peldetix.Firmware.WR50
{
    /// <summary>
    /// Selects which licensed option a command applies to. LastOption shares the value 4 with
    /// FCIDetect, so it marks the upper bound rather than a separate option.
    /// </summary>
    public enum RentTimeOption : ushort
    {
        Firmware = 0,
        Heat_Run_Test = 1,
        TBaseRemote = 2,
        TBaseSequence = 3,
        FCIDetect = 4,

        LastOption = 4
    }

    /// <summary>
    /// Codes for option commands. Values not listed here, such as 1 to 3 and 7, have no name.
    /// </summary>
    public enum RentTimeCommand : short
    {
        None = -1,
        Reset = 0,

        NumOfChannels1 = 4,
        NumOfChannels2 = 5,
        NumOfChannels3 = 6,

        ActiveSyncOn = 8,
        ActiveSyncOff = 9,

        ExtendedRange2A = 10,
        ExtendedRange5A = 11,

        FullLicense = 15,

        HRT_ExtendedEditEnable = 128,
        HRT_ExtendedEditDisable = 129,
    }
}
