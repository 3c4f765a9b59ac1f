/*
 * A typed ArrayList of Series whose own indexer returns items as Series.
 */
using System.Collections;

namespace Peldetix.Library.CE.Controls.ChartControl
{
    class SeriesContainer : ArrayList
    {
        internal SeriesContainer()
            : base()
        {
        }

        internal new Series this[int index]
        {
            // Throws InvalidCastException if a non-Series item was added through the base methods.
            get { return (Series)base[index]; }
        }
    }
}
