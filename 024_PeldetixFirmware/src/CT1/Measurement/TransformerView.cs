/*
 * Provides one shared editor dialog for transformer profiles, built on the base transformer view
 * with the measurement data adapter. The edit button switches the view into edit mode. OK saves
 * the current profile through that adapter and closes with an OK result, but only if the save
 * succeeds. The Allow properties decide whether a profile may be edited, created or cloned.
 */
using System;
using System.Windows.Forms;

namespace Peldetix.Firmware.CT1.Measurement
{
    class TransformerView : MeasurementData.BaseTransformerView
    {
        /// <summary>
        /// Holds the one instance. It is created on the first GetInstance access and reused after
        /// that.
        /// </summary>
        private static TransformerView _this;

        /// <summary>
        /// The constructor is private, so instances come only through GetInstance; it hands the
        /// measurement adapter instance and false to the base view.
        /// </summary>
        private TransformerView()
            : base(Peldetix.Firmware.CT1.DataAdapters.DataAdapterMeasurement.GetInstance, false)
        {
        }
        public static TransformerView GetInstance
        {
            get
            {
                if (_this == null)
                {
                    _this = new TransformerView();
                }
                return _this;
            }
        }

        protected override void btnEdit_Click(object sender, EventArgs e)
        {
            this.SetEditEnable();
        }
        protected override void btnOK_Click(object sender, EventArgs e)
        {
            var nameType = this.CurrentTransformer.Profil;
            var bOnlyTemplate = this.CurrentTransformer.isTemplate();
            // If saving fails, the error is shown and the dialog stays open so the edits are kept.
            try
            {
                ((DataAdapters.DataAdapterMeasurement)this.CurrentTransformer).SaveProfil();
            }
            catch (Exception ex)
            {
                Peldetix.Library.CE.Forms.MessageBox2.Show(Res.MainRes.Status_Error, ex.Message, MessageBoxButtons.OK);
                return;
            }
            // Reached only when SaveProfil returned without throwing.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        protected override bool IsEditor { get { return true; } }

        protected override bool AllowEdit
        {
            get
            {
                // A profile whose AddInfoTrafoSN starts with "Template" in any letter case, such
                // as "template-7", may be edited whatever its owner.
                if (this.CurrentTransformer != null && this.CurrentTransformer.Profil != null &&
                    this.CurrentTransformer.Profil.AddInfoTrafoSN.StartsWith("Template", StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
                // Otherwise editing needs a loaded profile whose owner does not begin with "!". An
                // owner of "!x" gives false, and so does a missing transformer or profile.
                return this.CurrentTransformer != null && this.CurrentTransformer.Profil != null &&
                        !this.CurrentTransformer.Profil.Owner.StartsWith("!");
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
                // Cloning only needs a loaded profile; its owner does not matter.
                return this.CurrentTransformer != null && this.CurrentTransformer.Profil != null;
            }
        }
    }
}
