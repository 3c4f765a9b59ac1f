namespace Peldetix.DataAdapter.License
{
    /// <summary>
    /// Values are short because RemoteApplicationEnable (0x100) needs more than a byte. None (-1)
    /// is outside every range.
    /// </summary>
    public enum RentTimeCommand : short
    {
        None = -1,
        // Below Firmware Commands
        // 0 = 0x00, 1 = 0x10, 2 = 0x20, 3 = 0x30 reserved !!!
        Reset = 0x00, // first nibble = 0x0, 0x0
        NumOfChannels1 = 0x04, // first nibble = 0x04
        NumOfChannels2 = 0x05, // first nibble = 0x05
        NumOfChannels3 = 0x06, // first nibble = 0x06

        ActiveSyncOn = 0x08, // first nibble = 0x08
        ActiveSyncOff = 0x09, // first nibble = 0x09

        ExtendedRange2A = 0x0A, // first nibble = 0x0A
        ExtendedRange5A = 0x0B, // first nibble = 0x0B  
            
        // Below Heat Run Test commands
        HRT_ExtendedEditEnable = 0x80, // first nibble = 0x08
        HRT_ExtendedEditDisable = 0x81, // first nibble = 0x08

        // ADD FIRMWARE SPECIFIC COMANDS ABOVE HERE, between the range of 0x00 and 0x7f

        // Below Remote Application commands
        RemoteApplicationEnable = 0x100, // first 2 nibbles = 0x10
    }

    /// <summary>
    /// These numbers must match the option enum on the firmware side.
    /// </summary>
    public enum RentTimeOption : ushort
    {
        Firmware = 0,
        Heat_Run_Test = 1,
        Remote = 2, // Select an empty option number
        // Options added below must be in line, starting with 3, with the option enum on the firmware side.
    }
}
