/*
 * Selects which version channel an update check reads from the manifest.
 */
namespace Peldetix.Toolbox.Core.Common
{
    public enum UpdateType
    {
        None,

        ToStableVersion,

        ToReleaseCandidateVersion,
    }
}
