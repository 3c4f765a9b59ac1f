/*
 * Declares the message codes that the CT1 device layer reports. Each code is a shared static
 * ErrorCode that pairs a severity category (Error, Warning, Info or Status) with its display text.
 * The codes are grouped as reset cause, exciter, data, communication and result codes.
 */
using Peldetix.Library.CE.DeviceControl;

namespace Peldetix.Library.CT1
{
    /// <summary>
    /// Adds no instance state to DCMessage; only the static codes below are defined here.
    /// </summary>
    public class CT1Message : DCMessage
    {
        /// <summary>
        /// Instances need no setup, because the codes are static and exist without any instance.
        /// </summary>
        public CT1Message() { }


        //*******************Reset Cause***********************************************
        public static readonly ErrorCode ErrResetMain = new ErrorCode(eMessageCat.Error, "Reset Main");
        /// <summary>
        /// Calibration has a paired Error code and Info code on the same subject, one for each
        /// outcome.
        /// </summary>
        public static readonly ErrorCode ErrMainNotCalibrated = new ErrorCode(eMessageCat.Error, "Main not calibrated");
        public static readonly ErrorCode InfoMainCalibrated   = new ErrorCode(eMessageCat.Info, "Main calibrated");
        public static readonly ErrorCode ErrTrafoOverTemp     = new ErrorCode(eMessageCat.Error, "Trafo Overtemp");

        //*******************Exciter Errors**************************
        public static readonly ErrorCode ExcUearth           = new ErrorCode(eMessageCat.Warning, "Uearth too high");
        /// <summary>
        /// Exciter overtemperature and earth voltage are Warning codes, while the Elvar
        /// overcurrent, error, enabled and channel overload codes below are only Status.
        /// </summary>
        public static readonly ErrorCode ExcElvarOverTemp    = new ErrorCode(eMessageCat.Warning, "Elvar Overtemp");
        public static readonly ErrorCode InfoElvarOverCurrent = new ErrorCode(eMessageCat.Status, "Elvar Overcurrent");
        public static readonly ErrorCode InfoElvarError      = new ErrorCode(eMessageCat.Status, "Elvar Error Overvolt,PWM,LineSync");
        public static readonly ErrorCode InfoElvarEnabled     = new ErrorCode(eMessageCat.Status, "Elvar Enabled");
        public static readonly ErrorCode InfoOverloadCh1     = new ErrorCode(eMessageCat.Status, "OverloadCh1");
        public static readonly ErrorCode InfoOverloadCh2     = new ErrorCode(eMessageCat.Status, "OverloadCh2");
        
        //*******************Data***********************************************
        public static readonly ErrorCode DataSelfTest   = new ErrorCode(eMessageCat.Info, "Selftest");
        

        //*******************Communication***********************************************
        public static readonly ErrorCode NoCommMain     = new ErrorCode(eMessageCat.Error, "Main:Com lost");


        //*******************Result***********************************************

        public static readonly ErrorCode DataResultKP   = new ErrorCode(eMessageCat.Info, "ResultKP;{1}");
    }

}
