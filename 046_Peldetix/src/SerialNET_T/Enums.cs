/*
 * Integer codes for serial port settings (handshake mode, parity and stop bits), plus platform and
 * registry root key values. ConfigPort in Form1 uses Handshake.None, Parity.No and Parity.Even.
 */
namespace SerialNET
{
    public enum Handshake : int
    {
        None    = 0,
        RTS     = 1,
        DTR     = 2,
        XonXoff = 4
    }

    public enum Parity : int
    {
        No    = 0,
        Odd   = 1,
        Even  = 2,
        Mark  = 3,
        Space = 4
    }

    internal enum Platform : int
    {
        None  = 0,
        WinXP = 1,
        WinCE = 2
    }

    internal enum RootKeys : uint
    {
        ClassesRoot  = 0x80000000,
        CurrentUser  = 0x80000001,
        LocalMachine = 0x80000002,
        Users        = 0x80000003
    }

    public enum StopBits : int
    {
        One           = 0,
        OneAndOneHalf = 1,
        Two           = 2
    }
}
