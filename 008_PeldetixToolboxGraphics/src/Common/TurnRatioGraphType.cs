/*
 * Chooses which turn-ratio quantity a graph shows, numbered 0 to 4.
 */
namespace Peldetix.Toolbox.Graphics.Common
{
    public enum TurnRatioGraphType
    {
        Actual = 0,
        Deviation = 1,
        Itest = 2,
        Angle = 3,

        None = 4
    }
}
