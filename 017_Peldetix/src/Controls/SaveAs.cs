/*
 * Asks whether to save to internal storage or to a USB key and returns the answer as an
 * eSelection. SaveTransformer shows the form as a modal dialog and disposes of it afterwards. Each
 * button sets Selection and an OK result before it closes the form, and any other way of closing
 * returns Abort.
 */
using System;

using System.ComponentModel;
using System.Drawing;
using Peldetix.Library.CE.Resources;
using System.Windows.Forms;

namespace Peldetix.Controls
{
    public class SaveAs : Peldetix.Library.CE.Forms.PopUpForm
    {
        private IContainer components;
        public enum eSelection
        {
            USB,
            Internal,
            Abort,
            // Namen der Firmwares für dieselbe Wahl
            CT1 = Internal,
            /// <summary>
            /// The aliases share their values, so eSAVE_TO_DEVICE equals Internal and eSAVE_TO_KEY
            /// equals USB.
            /// </summary>
            eSAVE_TO_DEVICE = Internal,
            eSAVE_TO_KEY = USB
        }

        public SaveAs.eSelection Selection { get; private set; }
        public SaveAs()
        {
            InitializeComponent();

            // The designer creates both buttons disabled, so they have to be enabled here, after
            // InitializeComponent.
            btnArchiv.Enabled = true;
            btnUSBKey.Enabled = true;

            this.BackColor = Peldetix.Library.CE.Settings.Config._config.ColorPanel.Value;

            // This is the default, so closing the form without pressing a button reports Abort.
            Selection = SaveAs.eSelection.Abort;
            this.CenterForm();
            this.Text = "Select Location";
        }

        public static SaveAs.eSelection SaveTransformer()
        {
            using (SaveAs save = new SaveAs())
            {
                if (save.ShowDialog() == DialogResult.OK)
                {
                    return save.Selection;

                }
            }
            return SaveAs.eSelection.Abort;
        }

        private void btnArchiv_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            Selection = eSelection.Internal;
            Close();
        }

        private void btnUSBKey_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            Selection = eSelection.USB;
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) { components.Dispose(); }
            base.Dispose(disposing);
        }

        #region Von Windows Form-Designer generierter Code
        private Resco.Controls.OutlookControls.ImageButton btnArchiv;
        private Resco.Controls.OutlookControls.ImageButton btnUSBKey;

        private void InitializeComponent()
        {
            Peldetix.Library.CE.Resources.ComponentResourceManager resources = new Peldetix.Library.CE.Resources.ComponentResourceManager(typeof(SaveAs));
            this.btnArchiv = new Resco.Controls.OutlookControls.ImageButton();
            this.btnUSBKey = new Resco.Controls.OutlookControls.ImageButton();
            ((System.ComponentModel.ISupportInitialize)(this.btnArchiv)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnUSBKey)).BeginInit();
            this.SuspendLayout();
            // 
            // btnArchiv
            // 
            this.btnArchiv.AutoTransparent = false;
            this.btnArchiv.Enabled = false;
            this.btnArchiv.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            this.btnArchiv.ImageDefault = ((System.Drawing.Image)(resources.GetObject("btnArchiv.ImageDefault")));
            this.btnArchiv.Location = new System.Drawing.Point(3, 3);
            this.btnArchiv.Name = "btnArchiv";
            this.btnArchiv.Size = new System.Drawing.Size(90, 61);
            this.btnArchiv.TabIndex = 0;
            this.btnArchiv.Click += new System.EventHandler(this.btnArchiv_Click);
            // 
            // btnUSBKey
            // 
            this.btnUSBKey.AutoTransparent = false;
            this.btnUSBKey.Enabled = false;
            this.btnUSBKey.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            this.btnUSBKey.ImageDefault = ((System.Drawing.Image)(resources.GetObject("btnUSBKey.ImageDefault")));
            this.btnUSBKey.Location = new System.Drawing.Point(99, 3);
            this.btnUSBKey.Name = "btnUSBKey";
            this.btnUSBKey.Size = new System.Drawing.Size(89, 61);
            this.btnUSBKey.TabIndex = 1;
            this.btnUSBKey.Click += new System.EventHandler(this.btnUSBKey_Click);
            // 
            // SaveAs
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(195, 70);
            this.Controls.Add(this.btnUSBKey);
            this.Controls.Add(this.btnArchiv);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SaveAs";
            this.Text = "Save Location";
            ((System.ComponentModel.ISupportInitialize)(this.btnArchiv)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnUSBKey)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
