/*
 * Subtracts two sizes dimension by dimension; a negative width or height makes the WPF Size
 * constructor throw ArgumentException.
 */
namespace Peldetix.Toolbox.Library.Extensions
{
    using System.Windows;

    public static class VisualExtensions
    {
        public static Size Subtract(this Size s1, Size s2)
        {
            return new Size(s1.Width - s2.Width, s1.Height - s2.Height);
        }
    }
}
