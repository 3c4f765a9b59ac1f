using System.Windows.Forms;

namespace Peldetix.Library.CT1.Controller
{
    /// <summary>
    /// Selects which of the two calibration modes applies: voltage (Ux) or current (Ix).
    /// Voltage and Current are the names the calibration dialog uses for the same two modes.
    /// </summary>
    public enum CalibModes
    {
        Ux,
        Ix,
        Voltage = Ux,
        Current = Ix
    }
}
