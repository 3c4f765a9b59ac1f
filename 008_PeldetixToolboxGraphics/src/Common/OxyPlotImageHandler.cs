using System.IO;
using OxyPlot;
using OxyPlot.SkiaSharp;

namespace Peldetix.Toolbox.Graphics.Common
{
    /// <summary>
    /// Renders a plot model off-screen to PNG (for the reports).
    /// </summary>
    internal static class OxyPlotImageHandler
    {
        /// <summary>
        /// PNG of the model at the given resolution and size; null without a model.
        /// </summary>
        public static byte[] GetGraphImageBuffer(PlotModel model, int dpi, int width, int height)
        {
            if (model == null)
            {
                return null;
            }

            using (var stream = new MemoryStream())
            {
                new PngExporter { Width = width, Height = height, Dpi = dpi }.Export(model, stream);
                return stream.ToArray();
            }
        }
    }
}
