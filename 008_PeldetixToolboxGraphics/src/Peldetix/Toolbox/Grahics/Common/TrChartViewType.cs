namespace Peldetix.Toolbox.Grahics.Common
{
    public static class TrChartViewType
    {
        /// <summary>
        /// Identifier strings for turn-ratio chart views.
        /// </summary>
        public const string PHASE = "Phase";

        public const string TAP_1 = "Tap Prim";
        public const string TAP_2 = "Tap Sec";
    }
}
