using Peldetix.Firmware.WR50.MeasurementData;

namespace Peldetix.Firmware.WR50.HRTCalc
{
    /// <summary>
    /// Gewähltes Auswertemodell einer Messreihe: Kurventyp, Anzeige R oder θ, Info nach der
    /// Auswertung und das Modell der Öltemperatur.
    /// </summary>
    public class CurveFit
    {
        public CurveType curveType = CurveType.None;
        public HRTMode ShowMode = HRTMode.Rx;
        public bool ShowInfo = false;
        public HrtModelOilTemp Oil = new HrtModelOilTemp();
    }
}
