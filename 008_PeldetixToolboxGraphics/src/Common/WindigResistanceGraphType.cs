/*
 * Chooses the winding resistance graph mode, numbered 0 to 4.
 */
namespace Peldetix.Toolbox.Graphics.Common
{
    public enum WindigResistanceGraphType
    {
        Tap = 0,
        Caption = 1,
        Time = 2,
        HeatRunTest = 3,
        None = 4
    }
}
