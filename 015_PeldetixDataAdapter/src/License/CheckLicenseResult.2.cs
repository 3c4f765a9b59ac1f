namespace Peldetix.DataAdapter.License
{
    /// <summary>
    /// The order of the members sets their numeric values, so inserting members changes them.
    /// </summary>
    public enum CheckLicenseResult
    {
        InvalidSignature,           // The signature is not from the issuer. Maybe a copy?
        InvalidCode,                // Not a valid code for that channel
        KeyAlreadyUsed,             // The key has been used to extend a license (probably by another party)
        Ok,                         // License OK
        FullLicense,                // Full license - No more restrictions
        LicenseExtended,            // We have a more restricted license, but the key was new, and we add time and channels
        OptionNotAvailable,              // The wrong software with regards to the following control commands
    }
}
