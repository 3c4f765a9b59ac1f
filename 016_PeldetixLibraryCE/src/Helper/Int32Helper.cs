namespace Peldetix.Library.CE.Helper.Int32
{
    /// <summary>
    /// Grenzen für ganze Zahlen.
    /// </summary>
    public static class Helper
    {
        /// <summary>
        /// True, wenn min &lt;= v &lt;= max.
        /// </summary>
        public static bool IsInLimit(int v, int min, int max)
        {
            return v >= min && v <= max;
        }

        /// <summary>
        /// v auf [min, max] begrenzt.
        /// </summary>
        public static int Limit(int v, int min, int max)
        {
            return v < min ? min : (v > max ? max : v);
        }
    }
}
