/*
 * Lets the user choose whether transformer data goes to the device adapter or the key adapter, and
 * returns the chosen adapter. SaveTransformer shows the dialog only when the key adapter reports
 * that its database root is available. Each button handler stores its adapter in AdapterSel and
 * closes the dialog with OK, and SaveTransformer then reads AdapterSel.
 */
namespace Peldetix.Firmware.TR.MeasurementData
{
    public class SaveAs : Peldetix.Library.CE.Forms.PopUpForm
    {
        private System.ComponentModel.IContainer components;
        private Resco.Controls.OutlookControls.ImageButton btnArchiv;
        private Resco.Controls.OutlookControls.ImageButton btnUSBKey;
        /// <summary>
        /// Stays null until a button handler sets it, and SaveTransformer reads it only after the
        /// dialog returns OK.
        /// </summary>
        public Peldetix.DataAdapter.DataAdapter AdapterSel;

        #region Von Designer generierter Code
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if ((components != null))
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        //Wird für den Windows.Forms-Designer benötigt

        private void InitializeComponent()
        {
            Peldetix.Library.CE.Resources.ComponentResourceManager resources = new Peldetix.Library.CE.Resources.ComponentResourceManager(typeof(SaveAs));
            btnArchiv = new Resco.Controls.OutlookControls.ImageButton();
            btnUSBKey = new Resco.Controls.OutlookControls.ImageButton();
            ((System.ComponentModel.ISupportInitialize)(btnArchiv)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(btnUSBKey)).BeginInit();
            SuspendLayout();
            // 
            // btnArchiv
            // 
            btnArchiv.AutoTransparent = false;
            btnArchiv.Enabled = false;
            btnArchiv.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            btnArchiv.ImageDefault = ((System.Drawing.Image)(resources.GetObject("btnArchiv.ImageDefault")));
            btnArchiv.Location = new System.Drawing.Point(3, 3);
            btnArchiv.Name = "btnArchiv";
            btnArchiv.Size = new System.Drawing.Size(90, 61);
            btnArchiv.TabIndex = 0;
            btnArchiv.Click += new System.EventHandler(btnArchiv_Click);
            // 
            // btnUSBKey
            // 
            btnUSBKey.AutoTransparent = false;
            btnUSBKey.Enabled = false;
            btnUSBKey.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            btnUSBKey.ImageDefault = ((System.Drawing.Image)(resources.GetObject("btnUSBKey.ImageDefault")));
            btnUSBKey.Location = new System.Drawing.Point(99, 3);
            btnUSBKey.Name = "btnUSBKey";
            btnUSBKey.Size = new System.Drawing.Size(89, 61);
            btnUSBKey.TabIndex = 1;
            btnUSBKey.Click += new System.EventHandler(btnUSBKey_Click);
            // 
            // SaveAs
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            BackColor = System.Drawing.Color.White;
            ClientSize = new System.Drawing.Size(195, 70);
            Controls.Add(btnUSBKey);
            Controls.Add(btnArchiv);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "SaveAs";
            Text = "Save Location";
            ((System.ComponentModel.ISupportInitialize)(btnArchiv)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(btnUSBKey)).EndInit();
            ResumeLayout(false);
        }

        #endregion Von Designer generierter Code
        public SaveAs()
            : base()
        {
            //Dieser Aufruf ist für den Windows.Forms-Designer erforderlich.
            InitializeComponent();
            Text = Peldetix.Firmware.TR.Res.MainRes.SaveLocation_Title;

            // The designer code creates both buttons disabled, so they are enabled here after
            // InitializeComponent.
            btnArchiv.Enabled = true;
            btnUSBKey.Enabled = true;
            // Replaces the white background set in InitializeComponent with the configured panel
            // colour, so it must come after that call.
            BackColor = Config.GetInstance.ColorPanel.Value;

            CenterForm();
        }

        /// <summary>
        /// Without an available key root, no dialog is shown and the device adapter is returned. If
        /// the dialog closes with any result other than OK, the caller gets null.
        /// </summary>
        public static Peldetix.DataAdapter.DataAdapter SaveTransformer()
        {
            if (Peldetix.Firmware.TR.DataAdapters.DataAdapterKey.GetInstance.DataBaseRootAvaiable)
            {
                SaveAs dialog = new SaveAs();
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    return dialog.AdapterSel;
                return null;
            }
            return Peldetix.Firmware.TR.DataAdapters.DataAdapterDevice.GetInstance;
        }

        private void btnArchiv_Click(object sender, System.EventArgs e)
        {
            AdapterSel = Peldetix.Firmware.TR.DataAdapters.DataAdapterDevice.GetInstance;
            // The OK result is what makes SaveTransformer return AdapterSel instead of null.
            DialogResult = System.Windows.Forms.DialogResult.OK;
            Close();
        }

        private void btnUSBKey_Click(object sender, System.EventArgs e)
        {
            AdapterSel = Peldetix.Firmware.TR.DataAdapters.DataAdapterKey.GetInstance;
            DialogResult = System.Windows.Forms.DialogResult.OK;
            Close();
        }
    }
}
