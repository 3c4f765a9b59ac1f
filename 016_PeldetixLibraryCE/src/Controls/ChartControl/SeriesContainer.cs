using System.Collections;

namespace Peldetix.Library.CE.Controls.ChartControl
{
    class SeriesContainer : ArrayList
    {
        internal SeriesContainer()
            : base()
        {
        }
    }
}
