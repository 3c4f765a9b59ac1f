/*
 * Describes a heat-run test license: its serial, date, duration, remaining days, validity, whether
 * it is permanent, and its id.
 */
namespace Peldetix.Toolbox.Library.Device
{
    public interface IHeatRunTestLicense
    {
        int Serial { get; }
        System.DateTime Date { get; }
        int Duration { get; }
        int DaysRemaining { get; }
        bool IsValid { get; }
        bool IsPermanent { get; }
        string Id { get; }
    }
}
