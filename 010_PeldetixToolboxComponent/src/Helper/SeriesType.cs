/*
 * Lists the chart series kinds a caller can choose from.
 */
namespace Peldetix.Toolbox.Component.Helper
{
    public enum SeriesType
    {
        Line,
        Bar,
        Column,
        Scatter,
        Pie
    }
}
