/*
 * Offers a modal choice between a new transformer, loading one from the archive, copying the
 * current one, or a new measurement, and returns that choice as an Actions value. One shared form
 * instance is reused for every showing. Each button records its action and closes the dialog by
 * setting DialogResult.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Peldetix.Firmware.TR.MeasurementData
{
    public class MainNewTR : Peldetix.Library.CE.Forms.PopUpForm
    {
        public enum Actions
        {
            NewTransformer,
            CopyActual,
            LoadTransformer,
            NewMeasurement,
            Cancel,
        };
        /// <summary>
        /// Holds the choice for the current showing. It is reset to Cancel at each ShowDialog, so
        /// closing without pressing a button reports Cancel.
        /// </summary>
        private Actions Act;

        private static MainNewTR _this;
        private System.ComponentModel.IContainer components = null;
        public Button btnNewMeas;
        public Button btnNewNew;
        public Button btnLoadArchive;
        public Button btnCopyActual;

        public MainNewTR()
        {
            InitializeComponent();

            this.Text = Peldetix.Firmware.TR.Res.MainRes.MainNew_Title;
            btnNewMeas.Text = Peldetix.Firmware.TR.Res.MainRes.MainNew_NewMeasurement;
            btnNewNew.Text = Peldetix.Firmware.TR.Res.MainRes.MainNew_NewTransformer;
            btnLoadArchive.Text = Peldetix.Firmware.TR.Res.MainRes.MainNew_LoadFromArchive;
            btnCopyActual.Text = Peldetix.Firmware.TR.Res.MainRes.MainNew_CopyActTransformer;

            this.BackColor = Config.GetInstance.ColorPanel.Value;
            this.CenterForm();
        }

        public static MainNewTR GetInstance
        {
            get
            {
                if (_this == null)
                {
                    _this = new MainNewTR();
                }
                return _this;
            }
        }

        /// <summary>
        /// Hides the base ShowDialog rather than overriding it, so the Actions result is returned
        /// only when the call goes through a MainNewTR reference. The background colour set here
        /// replaces the panel colour chosen in the constructor.
        /// </summary>
        public Actions ShowDialog()
        {
            Act = Actions.Cancel;
            this.BackColor = Config.GetInstance.ColorBackground.Value;
            base.ShowDialog();
            return Act;
        }

        private void btnNewNew_Click(object sender, EventArgs e)
        {
            Act = Actions.NewTransformer;
            // Setting DialogResult on a modal form closes it, which returns control to ShowDialog.
            this.DialogResult = DialogResult.OK;
        }

        private void btnLoadArchive_Click(object sender, EventArgs e)
        {
            Act = Actions.LoadTransformer;
            this.DialogResult = DialogResult.OK;
        }

        private void btnCopyActual_Click(object sender, EventArgs e)
        {
            Act = Actions.CopyActual;
            this.DialogResult = DialogResult.OK;
        }

        private void btnNewMeas_Click(object sender, EventArgs e)
        {
            Act = Actions.NewMeasurement;
            this.DialogResult = DialogResult.OK;
        }
        #region Dispose
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Windows Form Designer Code
        private void InitializeComponent()
        {
            this.btnNewMeas = new System.Windows.Forms.Button();
            this.btnNewNew = new System.Windows.Forms.Button();
            this.btnLoadArchive = new System.Windows.Forms.Button();
            this.btnCopyActual = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnNewMeas
            // 
            this.btnNewMeas.Location = new System.Drawing.Point(34, 121);
            this.btnNewMeas.Name = "btnNewMeas";
            this.btnNewMeas.Size = new System.Drawing.Size(166, 25);
            this.btnNewMeas.TabIndex = 3;
            this.btnNewMeas.Click += new System.EventHandler(this.btnNewMeas_Click);
            // 
            // btnNewNew
            // 
            this.btnNewNew.Location = new System.Drawing.Point(34, 14);
            this.btnNewNew.Name = "btnNewNew";
            this.btnNewNew.Size = new System.Drawing.Size(166, 25);
            this.btnNewNew.TabIndex = 0;
            this.btnNewNew.Click += new System.EventHandler(this.btnNewNew_Click);
            // 
            // btnLoadArchive
            // 
            this.btnLoadArchive.Location = new System.Drawing.Point(34, 45);
            this.btnLoadArchive.Name = "btnLoadArchive";
            this.btnLoadArchive.Size = new System.Drawing.Size(166, 25);
            this.btnLoadArchive.TabIndex = 1;
            this.btnLoadArchive.Click += new System.EventHandler(this.btnLoadArchive_Click);
            // 
            // btnCopyActual
            // 
            this.btnCopyActual.Location = new System.Drawing.Point(34, 76);
            this.btnCopyActual.Name = "btnCopyActual";
            this.btnCopyActual.Size = new System.Drawing.Size(166, 25);
            this.btnCopyActual.TabIndex = 2;
            this.btnCopyActual.Click += new System.EventHandler(this.btnCopyActual_Click);
            // 
            // MainNew
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(238, 155);
            this.Controls.Add(this.btnCopyActual);
            this.Controls.Add(this.btnLoadArchive);
            this.Controls.Add(this.btnNewNew);
            this.Controls.Add(this.btnNewMeas);
            this.Location = new System.Drawing.Point(40, 30);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MainNew";
            this.Text = "New....";
            this.ResumeLayout(false);

        }
        #endregion
    }
}
