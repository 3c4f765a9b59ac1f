using System.Windows.Forms;

namespace Peldetix.Firmware.CT1.Settings
{
    /// <summary>
    /// Bildertabelle der Setup-Seiten: die Seiten laden ihre Tab- und Knopfbilder aus den
    /// Ressourcen dieser Klasse (uctlSetupPicturesTable.resx).
    /// </summary>
    public class uctlSetupPicturesTable : UserControl
    {
    }
}
