/*
 * Names the kinds of measurement messages, fixing each kind to a consecutive integer from 0 to 17,
 * with Unkn as the zero default.
 */
namespace Peldetix.Library.CT1.Controller
{
    public enum SerialParserMeasurementMessageClassification
    {
        Unkn = 0,
        Calibration = 1,
        Degauss = 2,
        Excitation = 3,
        Turnsratio = 4,
        Finished = 5,
        Heartbeat = 6,
        CommError = 7,
        MeasLimitUx = 8,
        MeasLimitIx = 9,
        Debug = 10,
        External = 11,
        SelfTest = 12,
        Err_UhLimit = 13,
        Err_IxLimit = 14,
        Err_Emerg = 15,
        Err_TrOvTemp = 16,
        Err_Uearth = 17
    }
}
