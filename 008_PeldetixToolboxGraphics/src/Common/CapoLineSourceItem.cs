/*
 * Chart point holding X and Y doubles that turns each value into a "label: value" string using the
 * CapoValueType of its axis. The value part is an explicit X text if one was given, otherwise the
 * formatter's number and unit, otherwise the raw double.
 */
using Peldetix.Device.Driver.CAPO;

namespace Peldetix.Toolbox.Graphics.Common
{
    /// <summary>
    /// Zur Visualisierung der Barchart innerhalb des Charts
    /// </summary>
    internal class CapoLineSourceItem
        : LineSourceItemBase<double, double>
    {
        private readonly string _labelX;

        /// <summary>
        /// Chains to the two-value constructor so the base stores X and Y before the types and the
        /// label are set.
        /// </summary>
        public CapoLineSourceItem(double x, double y, CapoValueType xType, CapoValueType yType,
            string labelX)
            : this(x, y)
        {
            TypeX = xType;
            TypeY = yType;
            _labelX = labelX;
        }

        public CapoLineSourceItem(double x, double y)
            : base(x, y)
        {
        }

        public CapoValueType TypeX { get; set; }
        public CapoValueType TypeY { get; set; }

        public string LabelX
        {
            get
            {
                // A supplied X text replaces the number completely and gets no unit appended.
                if (_labelX != null)
                {
                    return $"{TypeX.Label}: {_labelX}";
                }

                if (TypeX.Formatter == null)
                {
                    return $"{TypeX.Label}: {X}";
                }

                // Set before Format and Unit are called, so both of them use the higher
                // resolution.
                TypeX.Formatter.MoreResolution = true;

                return $"{TypeX.Label}: {TypeX.Formatter.Format(X)} {TypeX.Formatter.Unit(X)}";
            }
        }

        public string LabelY
        {
            get
            {
                if (TypeY.Formatter == null)
                {
                    return $"{TypeY.Label}: {Y}";
                }

                TypeY.Formatter.MoreResolution = true;

                return $"{TypeY.Label}: {TypeY.Formatter.Format(Y)} {TypeY.Formatter.Unit(Y)}";
            }
        }
    }
}
