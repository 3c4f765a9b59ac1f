/*
 * A single editor form over the shared DataAdapterMeasurement. Edit asks whether to give the
 * current profile to this device by setting its Owner to the serial number. OK saves the profile
 * and closes with OK, or with Cancel if saving throws. The overridden flags decide which editor
 * actions are offered.
 */
namespace Peldetix.Firmware.TR.Measurement
{
    using System;
    using System.Windows.Forms;
    using Peldetix.DataAdapter;
    using Peldetix.Library.CE.Forms;
    using Peldetix.Firmware.TR.MeasurementData;
    using Peldetix.Firmware.TR.DataAdapters;
    using Peldetix.Firmware.TR.Res;

    internal class TransformerView : Peldetix.Firmware.TR.MeasurementData.BaseTransformerView
    {
        private static TransformerView _this;

        private TransformerView() : base(DataAdapterMeasurement.GetInstance)
        {
        }
        
        public static TransformerView GetInstance
        {
            get{
                // Created lazily on first use and then reused, so every caller gets the same form.
                if (_this == null)
                {
                    _this = new TransformerView();
                }
                return _this;
            }
        }
        protected override void btnEdit_Click(object sender, EventArgs e)
        {
            try
            {
                // On Yes the profile's Owner becomes this device's serial number, which AllowEdit
                // then checks for a leading "!".
                if (MessageBox2.Show(
                        MainRes.TransformerView_Edit_Title,
                        string.Format(
                            MainRes.TransformerView_Edit_Msg,
                            _config.SerialNumber, _config.CurrentTransformer.Profil.Caption
                        ),
                        MessageBoxButtons.YesNo
                    ) == DialogResult.Yes)
                {
                    _config.CurrentTransformer.Profil.Owner = _config.SerialNumber;
                }
            }   
            catch
            {
                MessageBox2.Show(MainRes.TransformerView_Edit_Title, "No Transformer defined!", MessageBoxButtons.OK);
            }
            // Runs on every path, so the edit controls reflect any Owner change.
            SetEditEnable();
        }

        protected override void btnOK_Click(object sender, EventArgs e)
        {
            var _p = CurrentTransformer.Profil;

            // For a template, the current profile is first saved through the archive, then saved
            // again by the adapter below.
            if (CurrentTransformer.isTemplate())
            {
                Peldetix.Firmware.TR.MeasurementData.Archive.SaveCurrentProfil();
            }

            // A failed save is reported, and the form closes with Cancel.
            try
            {
                ((DataAdapterMeasurement)CurrentTransformer).SaveProfil();
            }
            catch (Exception ex)
            {
                MessageBox2.Show(MainRes.TransformerView_Edit_Title, ex.Message, MessageBoxButtons.OK);
                DialogResult = DialogResult.Cancel;
                Close();
                return;
            }

            DialogResult = DialogResult.OK;
            Close();
        }

        #region 
        protected override bool IsEditor
        {
            get{ return true; }
        }

        protected override bool AllowEdit
        {
            get 
            {
                // A profile whose AddInfoTrafoSN starts with Template, in any letter case, is
                // always editable. Any other profile is editable unless its Owner starts with "!".
                // For example, Owner "!A1" with AddInfoTrafoSN "T-5" is locked.
                if (CurrentTransformer != null &&
                    CurrentTransformer.Profil != null &&
                    CurrentTransformer.Profil.AddInfoTrafoSN.StartsWith("Template", StringComparison.OrdinalIgnoreCase))
                    return true;

                return (CurrentTransformer != null && 
                        CurrentTransformer.Profil != null && 
                        !CurrentTransformer.Profil.Owner.StartsWith("!"));
            }
        }

        protected override bool AllowNew
        {
            get { return true; }
        }

        protected override bool AllowClone
        {
            get
            {
                return (CurrentTransformer != null && CurrentTransformer.Profil != null);
            }
        }
        #endregion
    }
}
