/*
 * Static helpers that each show a modal confirmation form, one for saving changes and one for
 * clearing all measurements. Each returns the user's DialogResult and disposes the form after it
 * closes.
 */
using System.Windows.Forms;

namespace Peldetix.Firmware.TR.MeasurementData
{
    public static class UserDialogs
    {
        public static DialogResult AskUserSaveData()
        {
            using (AddTransformerSave2 frm = new AddTransformerSave2( WR50.ResWR.MainRes2.ResultOpenDetails_SaveChanges_Title, WR50.ResWR.MainRes2.ResultOpenDetails_SaveChanges_Msg))
            {
                return frm.ShowDialog();
            }
        }

        public static DialogResult AskUserDeleteData()
        {
            // The delete dialog gets a third text, the are-you-sure question.
            using (AddTransformerSave2 frm = new AddTransformerSave2(Res.MainRes.Result_ClearAllMeasurementsTitle, Res.MainRes.Result_ClearAllMeasurements, Res.MainRes.Results_Clear_AreYouSure))
            {
                return frm.ShowDialog();
            }
        }
    }

}
