/*
 * Enumerates the outcomes a license check can report, from invalid signature to success.
 */
namespace Peldetix.DataAdapter.License
{
	public enum CheckLicenseResult
	{
		InvalidSignature,
		InvalidCode,
		KeyAlreadyUsed,
		Ok,
		FullLicense,
		LicenseExtended,
		OptionNotAvailable
	}
}
