/*
 * Read-only license view; every member except RemoteRemaining and Error is nullable, so callers
 * must handle null apart from false or 0.
 */
namespace Peldetix.Device.Driver.InformationHandling
{
    public interface ILicenseInfo
    {
        bool? Sequence { get; }

        int? SequenceRemaining { get; }

        bool? Atos { get; }

        int? AtosRemaining { get; }

        bool? RemoteToolbox { get; }

        bool? Fimware { get; }

        int? FirmwareRemaining { get; }

        bool? HeatRunTest { get; }

        int? HeatRunTestRemaining { get; }

        int RemoteRemaining { get; }

        string Error { get; }
    }
}
