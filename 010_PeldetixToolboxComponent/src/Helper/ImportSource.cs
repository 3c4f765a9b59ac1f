/*
 * Names where imported data comes from: the file system, a device, or nowhere.
 */
namespace Peldetix.Toolbox.Component.Helper
{
    public enum ImportSource
    {
        FileSystem,
        Device,
        None
    }
}
