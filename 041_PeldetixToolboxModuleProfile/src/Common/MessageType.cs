/*
 * Information is 0, so default(MessageType) is Information, not None.
 */
namespace Peldetix.Toolbox.Module.Profile.Common;



public enum MessageType
{
	Information,
	Error,
	Warning,
	DemagProgress,
	None
}
