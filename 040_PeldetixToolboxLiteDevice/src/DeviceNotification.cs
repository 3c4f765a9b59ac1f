/*
 * Defines three constant GUID-formatted strings, one each for importing data, synchronizing data
 * and starting a firmware update.
 */
namespace Peldetix.Toolbox.Lite.Device
{
  public static class DeviceNotification
  {
    public const string IMPORT_DATA = "{97672974-9CC0-4950-9C63-4E6E8321DCEB}";
    public const string SYNCHRONIZE_DATA = "{3E771ED6-B8EB-47FE-B828-03450559FD6C}";
    public const string START_FIRMWARE_UPDATE = "{DC0CCFED-F4AE-44F9-AB73-DE8B17E0CB75}";
  }
}
