/*
 * Serial line settings whose numeric values are cast directly to the SerialNET handshake, parity
 * and stop-bit types by the optimized provider; HardwareFlow and None are aliases.
 */
namespace Peldetix.Library.CE.SerialPort
{
    public enum SerialHandshake
    {
        None = 0,
        DTR = 2,
        RTS = 1,
        XonXoff = 4,
        /// <summary>RTS/CTS (Name der WR50-Firmware).</summary>
        HardwareFlow = RTS,
    }

    public enum SerialParity
    {
        No = 0,
        Even = 2,
        Odd = 1,
        Mark = 3,
        Space = 4,
        None = No,
    }

    public enum SerialStopBits
    {
        One = 0,
        OneAndOneHalf = 1,
        Two = 2,
    }
}
