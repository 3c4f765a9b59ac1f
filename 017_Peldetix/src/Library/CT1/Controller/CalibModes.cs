using System.Windows.Forms;

namespace Peldetix.Library.CT1.Controller
{
    /// <summary>
    /// Selects which of the two calibration modes applies; only Ux and Ix exist.
    /// </summary>
    public enum CalibModes
    {
        Ux,
        Ix
    }
}
