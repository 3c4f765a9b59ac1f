namespace Peldetix.Toolbox.Graphics.Common
{
    /// <summary>
    /// Zur Visualisierung der Caption (Modultypbezeichnung) im SummaryPlottyp
    /// </summary>
    internal sealed class CaptionLineSourceItem
        : LineSourceItemBase<double, string>
    {
        /// <summary>
        /// The base is declared with a string Y, yet this constructor passes a double y.
        /// </summary>
        public CaptionLineSourceItem(double x, double y)
            : base(x, y)
        {
        }
    }
}
