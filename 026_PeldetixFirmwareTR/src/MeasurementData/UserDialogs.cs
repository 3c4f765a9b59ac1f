namespace Peldetix.Firmware.TR.MeasurementData
{
    using System.Windows.Forms;
    using Peldetix.Firmware.TR.Res;

    /// <summary>
    ///   provides methods to inform or ask the user (like message box with %details%)
    /// </summary>
    public static class UserDialogs
    {
        /// <summary>
        ///   inform the user about a potential failure of save measurement data
        /// </summary>
        /// <returns>yes / no</returns>
        public static DialogResult AskUserSaveData()
        {
            using (var frm = new AddTransformerSave2())
            {
                // The cast binds the call to ExtendedForm's ShowDialog rather than any method of
                // that name the dialog class declares with new. The form is disposed after the
                // result is returned.
                return ((Peldetix.Library.CE.Forms.ExtendedForm)frm).ShowDialog();
            }
        }

        public static DialogResult AskUserDeleteData()
        {
            // Same confirmation dialog, with the clear-all-measurements title, text and question.
            using (var frm = new AddTransformerSave2(MainRes.Result_ClearAllMeasurementsTitle, MainRes.Result_ClearAllMeasurements, MainRes.Results_Clear_AreYouSure))
            {
                return ((Peldetix.Library.CE.Forms.ExtendedForm)frm).ShowDialog();
            }
        }
    }
}
