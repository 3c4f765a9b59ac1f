/*
 * Presents a reusable pop-up that asks which transformer or measurement action to start and
 * returns the choice as an Actions value. The constructor sets the localized texts and hides the
 * load-archive button. Each ShowDialog call resets the choice to Cancel and shows the form
 * modally. A button click records its action and closes the form by setting DialogResult, so the
 * caller receives the recorded action.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Peldetix.Firmware.WR50;
using Peldetix.Firmware.TR.Res;
using Peldetix.Library.CE.Forms;
using Peldetix.Library.CE.Controls;
using MainRes = Peldetix.Firmware.TR.Res.MainRes;

#pragma warning disable 108

namespace Peldetix.Firmware.TR.MeasurementData
{
    public class MainNewWR : PopUpForm
    {
        #region controls

        private System.ComponentModel.IContainer components;

        public Button btnNewMeas;
        public Button btnNewNew;
        public Button btnLoadArchive;
        public Button btnCopyActual;

        #region Windows Form Designer

        protected override void Dispose(bool disposing)
        {
            if(disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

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

        public enum Actions
        {
            NewTransformer,
            CopyActual,
            LoadTransformer,
            NewMeasurement,
            /// <summary>
            /// Cancel is returned whenever the form closes without a button click.
            /// </summary>
            Cancel
        }

        #endregion

        private Actions Act;

        /// <summary>
        /// There is a single instance, created on first access and reused afterwards. Because the
        /// form is reused, Act must be reset before every show.
        /// </summary>
        private static MainNewWR _this;

        public MainNewWR()
        {
            InitializeComponent();
            Text = MainRes.MainNew_Title;
            btnNewMeas.Text = MainRes.MainNew_NewMeasurement;
            btnNewNew.Text = MainRes.MainNew_NewTransformer;
            // The archive button is hidden, so the form offers only three choices.
            btnLoadArchive.Visible = false;
            btnCopyActual.Text = MainRes.MainNew_CopyActTransformer;
            BackColor = Config.GetInstance.ColorPanel.Value;
            CenterForm();
        }

        public static MainNewWR GetInstance
        {
            get
            {
                if (_this == null)
                    _this = new MainNewWR();
                return _this;
            }
        }

        public Actions ShowDialog()
        {
            Act = Actions.Cancel;
            // The background is reapplied on every show and replaces the panel color set in the
            // constructor.
            BackColor = Config.GetInstance.ColorBackground.Value;
            base.ShowDialog();
            return Act;
        }

        #region buttons

        private void btnNewNew_Click(object sender, EventArgs e)
        {
            Act = Actions.NewTransformer;
            // Setting DialogResult on a modal form closes it and returns control to ShowDialog,
            // which then reads Act.
            DialogResult = DialogResult.OK;
        }

        private void btnLoadArchive_Click(object sender, EventArgs e)
        {
            Act = Actions.LoadTransformer;
            DialogResult = DialogResult.OK;
        }

        private void btnCopyActual_Click(object sender, EventArgs e)
        {
            Act = Actions.CopyActual;
            DialogResult = DialogResult.OK;
        }

        private void btnNewMeas_Click(object sender, EventArgs e)
        {
            Act = Actions.NewMeasurement;
            DialogResult = DialogResult.OK;
        }
        #endregion
    }
}
