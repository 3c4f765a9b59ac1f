using System.Windows.Forms;

namespace Peldetix.Firmware.TR.MeasurementData
{
    /// <summary>
    /// Fragt den Benutzer (Ergebnisse speichern oder verwerfen).
    /// </summary>
    public static class UserDialogs
    {
        public static DialogResult AskUserSaveData()
        {
            using (AddTransformerSave2 f = new AddTransformerSave2())
            {
                return f.ShowDialog();
            }
        }
    }
}
