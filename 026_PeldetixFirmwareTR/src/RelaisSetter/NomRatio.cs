/*
 * Holds a nominal ratio and phase angle; ToString gives the ratio, a comma, then the angle to two
 * decimals with a degree sign.
 */
namespace Peldetix.Firmware.TR.RelaisSetter
{
    internal class NomRatio
    {
        internal float Ratio;
        internal float Angle;
        internal NomRatio(float Ratio, float Angle)
        {
            this.Ratio = Ratio;
            this.Angle = Angle;
        }
        public override string ToString()
        {
            return string.Format("{0},{1:F2}°", Ratio, Angle);
        }
    }
}
