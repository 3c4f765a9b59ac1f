/*
 * Value sets for designer property editors and activity settings: error handling, connection,
 * phase, start/stop, switch, tap changer, timeout unit, channel and measurement mode. The
 * underlying values follow declaration order, which WorkflowDataService relies on when it casts 0
 * to Switch.On and 1 to Switch.Off.
 */
namespace Peldetix.Toolbox.Module.Sequence.Editors
{
    public enum ActionOnError
    {
        Default,
        Ignore,
        Stop,
        Ask
    }

    public enum ConnectionAction
    {
        Connect,
        Disconnect
    }

    internal enum DeviceType
    {
        None, WR, TR
    }

    public enum Phase
    {
        ABC,
        A,
        B,
        C
    }

    public enum StartStopAction
    {
        None,
        Start,
        Stop
    }

    public enum Switch
    {
        On,
        Off
    }

    public enum TapChangerDirection
    {
        Up, Down
    }

    public enum TapChangerLtcMode
    {
        NLTC, OLTC
    }

    public enum TapChangerSwitchMode
    {
        Auto, Manual
    }

    public enum TimeoutUnit
    {
        Hours,
        Minutes,
    }

    public enum WrChannel
    {
        None, A, B, C, D
    }

    public enum WrMeasurementMode
    {
        Single, Continous, Interval
    }
}
