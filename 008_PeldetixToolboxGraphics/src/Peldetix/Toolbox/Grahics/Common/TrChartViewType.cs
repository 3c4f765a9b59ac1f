/*
 * String constants naming chart views, one for phase and two tap views.
 */
namespace Peldetix.Toolbox.Grahics.Common
{
    public static class TrChartViewType
    {
        public const string Phase = "Phase";

        public const string Tap_Prim = "Tap Prim";
        public const string Tap_Sec = "Tap Sec";
    }
}
