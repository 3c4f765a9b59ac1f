/*
 * Presents transformer data in a form built on BaseTransformerView. A shared instance is created
 * on first access and bound to the measurement data adapter. Other callers can build their own
 * view with the public constructor. Editing asks for confirmation and then assigns the current
 * profile to the configured serial number. OK archives the profile only when it is a template.
 * Property overrides decide when editing, creating and cloning are offered.
 */
using System;
using System.Windows.Forms;
using Peldetix.Firmware.Res;
using Peldetix.Library.CE;
using Peldetix.Library.CE.Forms;
using Peldetix.Firmware.TR.MeasurementData;
using Peldetix.DataAdapter;
using Peldetix.Firmware.Capo.DataAdapters;
using Peldetix.Firmware.Capo.MeasurementData;

namespace Peldetix.Firmware.TR.Measurement
{
    /// <summary>
    /// Display current transformer
    /// </summary>
    internal class TransformerView : BaseTransformerView
    {
        #region Singleton methods
        /// <summary>
        /// Holds the instance returned by GetInstance. It stays null until the first access.
        /// </summary>
        private static TransformerView _this;
        /// <summary>
        /// Create a View form for the transformer data
        /// Used by Meas point selection
        /// </summary>
        public TransformerView(Transformer trafo, bool ShowNewestTrafoCheck)
            : base(trafo, ShowNewestTrafoCheck)
        {
        }

        /// <summary>
        /// Create a View form for the transformer data
        /// </summary>
        private TransformerView()
            : base(DataAdapterMeasurement.GetInstance, false)
        {
        }

        /// <summary>
        /// Get or create the singleton instance.
        /// </summary>
        public static TransformerView GetInstance
        {
            get
            {
                // On first access the form is built from the measurement data adapter with the
                // newest-trafo check hidden. Later accesses return that same object.
                if (_this == null)
                {
                    _this = new TransformerView();
                }
                return _this;
            }
        }
        #endregion


        /// <summary>
        /// Handle the edit event
        /// </summary>
        protected override void btnEdit_Click(object sender, EventArgs e)
        {
            try
            {
                // Only a Yes answer changes ownership; No leaves the profile as it was. The
                // message shows the serial number and the profile caption.
                if (MessageBox2.Show(MainRes.TransformerView_Edit_Title,
                    string.Format(MainRes.TransformerView_Edit_Msg, _config.SerialNumber, _config.CurrentTransformer.Profil.Caption),
                    MessageBoxButtons.YesNo) == DialogResult.Yes)
                {// take over the profile under _config.SerialNumber

                    _config.CurrentTransformer.Profil.Owner = _config.SerialNumber;
                }
            }
            catch
            {
                // Any exception from building the message or setting the owner lands here, for
                // example when there is no current transformer or profile.
                MessageBox2.Show(MainRes.TransformerView_Edit_Title, "No Transformer defined!", MessageBoxButtons.OK);
            }

            // Runs after Yes, No or an error, so the edit controls always reflect the current
            // owner.
            SetEditEnable();
        }

        /// <summary>
        /// Handle the OK event and exit the form
        /// </summary>
        protected override void btnOK_Click(object sender, EventArgs e)
        {
            _ = CurrentTransformer.Profil;
            // Profiles that are not templates are not written to the archive here.
            if (CurrentTransformer.isTemplate())
            {   // only the template are save to data source
                Archive.SaveCurrentProfil();
            }
            try
            {
                DataAdapterMeasurement dm = CurrentTransformer as DataAdapterMeasurement;
            }
            catch
            {
            }
            // Setting DialogResult before Close tells the caller that the form ended with OK.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
        protected override bool IsEditor
        {
            get
            {
                return true;
            }
        }
        protected override bool AllowEdit
        {
            get
            {
                // A profile whose AddInfoTrafoSN begins with "Template", in any letter case, is
                // editable whatever its owner. For example, "template-A" gives true.
                if (CurrentTransformer != null && CurrentTransformer.Profil != null && CurrentTransformer.Profil.AddInfoTrafoSN != null
                    && CurrentTransformer.Profil.AddInfoTrafoSN.StartsWith("Template", StringComparison.OrdinalIgnoreCase))
                    return true;
                // Otherwise the owner decides. "!XYZ" gives false and "123" gives true. A missing
                // transformer or profile also gives false.
                if (CurrentTransformer != null && CurrentTransformer.Profil != null && !CurrentTransformer.Profil.Owner.StartsWith("!"))
                    return true;
                else
                    return false;
            }
        }
        protected override bool AllowNew
        {
            get
            {
                return true;
            }
        }
        protected override bool AllowClone
        {
            get
            {
                // Cloning needs an existing profile to copy, while AllowNew is always true.
                if (CurrentTransformer != null && CurrentTransformer.Profil != null)
                    return true;
                else
                    return false;
            }
        }
    }
}
