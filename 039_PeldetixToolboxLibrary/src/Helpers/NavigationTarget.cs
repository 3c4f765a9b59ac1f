using System.Windows;

namespace Peldetix.Toolbox.Library.Helpers
{
    /// <summary>
    /// Views that navigation messages can aim at.
    /// </summary>
    public enum NavigationTarget
    {
        None,
        Profile,
        TrafoCheck,
        TurnRatio,
        WindingResistance,
        CT,
        CAPO
    }
}
