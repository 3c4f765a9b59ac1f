/*
 * Lists the outcomes of a license code check, from failures to kinds of success.
 */
namespace Peldetix.Toolbox.Library.LicenseCode
{
    public enum CheckLicenseResult
    {
        InvalidSignature,
        InvalidCode,
        KeyAlreadyUsed,
        Ok,
        FullLicense,
        LicenseExtended,
        OptionNotAvailable,
    }
}
