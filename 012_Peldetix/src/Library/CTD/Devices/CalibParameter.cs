/*
 * Pairs a calibration speed with a condition and offers three predefined combinations as shared
 * static instances.
 */
namespace Peldetix.Library.CTD.Devices
{
    public class CalibParameter
    {
        public enum eSpeed { Slow, Fast }
        public eSpeed Speed;

        public enum eCond {Auto,Forced,SelfCal_25}
        public eCond Condition;

        public CalibParameter(eSpeed speed, eCond Condition)
        {
            this.Speed=speed;
            this.Condition=Condition;
        }

        /// <summary>
        /// SelfCal_25 has no predefined instance; it is only reachable through the constructor.
        /// </summary>
        public static readonly CalibParameter SlowForced 	= new CalibParameter(eSpeed.Slow, eCond.Forced);
        public static readonly CalibParameter FastAuto 		= new CalibParameter(eSpeed.Fast, eCond.Auto);
        public static readonly CalibParameter FastForced 	= new CalibParameter(eSpeed.Fast, eCond.Forced);

    }
}
