/*
 * Shows the AddTransformerSave2 dialog modally, returns its result and disposes the form
 * afterwards. AskUserSaveData uses the parameterless form, while AskUserDeleteData passes the
 * title, message and confirmation question for clearing all measurements from the resources.
 */
using System.Windows.Forms;

namespace Peldetix.Firmware.TR.MeasurementData
{
    public static class UserDialogs
    {
        public static DialogResult AskUserSaveData()
        {
            using (AddTransformerSave2 f = new AddTransformerSave2())
            {
                return f.ShowDialog();
            }
        }

        public static DialogResult AskUserDeleteData()
        {
            using (AddTransformerSave2 f = new AddTransformerSave2(Peldetix.Firmware.CT1.Res.MainRes.Result_ClearAllMeasurementsTitle, 
                                                                   Peldetix.Firmware.CT1.Res.MainRes.Result_ClearAllMeasurements,
                                                                    Peldetix.Firmware.CT1.Res.MainRes.Results_Clear_AreYouSure
                                                                   ))
            {
                return f.ShowDialog();
            }
        }
    }
}
