/*
 * Contract for objects that can return their image as a byte buffer.
 */
namespace Peldetix.Toolbox.Graphics.Common
{
    public interface IImageExport
    {
        byte[] GetImageBuffer();
    }
}
