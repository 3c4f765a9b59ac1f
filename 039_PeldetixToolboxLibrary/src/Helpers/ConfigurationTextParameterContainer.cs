/*
 * Holds a text and two float coordinates, and formats them as one space-separated line that does
 * not depend on the current culture.
 */
namespace Peldetix.Toolbox.Library.Helpers
{
    using System;
    using System.Globalization;

    public class ConfigurationTextParameterContainer
    {
        public float X { get; set; }
        public float Y { get; set; }
        public string Text { get; set; }

        public override string ToString()
        {
            // The invariant culture keeps the decimal point a dot, e.g. Text "A", X 1.5 and Y 2
            // give "A 1.5 2".
            return String.Format(CultureInfo.InvariantCulture, "{0} {1} {2}", Text, X, Y);
        }
    }
}
