using System;
using System.Windows.Forms;
using Peldetix.Library.CE.Forms;
using MR = Peldetix.Firmware.TR.Res.MainRes;
namespace Peldetix.Firmware.TR.MeasurementData.Chart
{
    public class TCRefChanger : PopUpForm
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.tapChangerPrimary = new Peldetix.Firmware.TR.TapChanger.TapChangerExtControl();
            this.tapChangerSecondary = new Peldetix.Firmware.TR.TapChanger.TapChangerExtControl();
            this.rBTCPrim = new System.Windows.Forms.RadioButton();
            this.rBTCSec = new System.Windows.Forms.RadioButton();
            this.lblTC = new System.Windows.Forms.Label();
            this.pnlTaps = new System.Windows.Forms.Panel();
            this.pnlTapsSec = new System.Windows.Forms.Panel();
            this.pnlTapsPrim = new System.Windows.Forms.Panel();
            this.pnlCmdButtons = new System.Windows.Forms.Panel();
            this.pnlTaps.SuspendLayout();
            this.pnlTapsSec.SuspendLayout();
            this.pnlTapsPrim.SuspendLayout();
            this.pnlCmdButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
            this.btnOK.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.btnOK.Location = new System.Drawing.Point(227, 3);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(78, 25);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
            this.btnCancel.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.btnCancel.Location = new System.Drawing.Point(6, 4);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(78, 25);
            this.btnCancel.TabIndex = 7;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // tapChangerPrimary
            // 
            this.tapChangerPrimary.Location = new System.Drawing.Point(0, 0);
            this.tapChangerPrimary.Name = "tapChangerPrimary";
            this.tapChangerPrimary.Size = new System.Drawing.Size(283, 71);
            this.tapChangerPrimary.TabIndex = 12;
            // 
            // tapChangerSecondary
            // 
            this.tapChangerSecondary.Location = new System.Drawing.Point(0, 0);
            this.tapChangerSecondary.Name = "tapChangerSecondary";
            this.tapChangerSecondary.Size = new System.Drawing.Size(283, 71);
            this.tapChangerSecondary.TabIndex = 13;
            // 
            // rBTCPrim
            // 
            this.rBTCPrim.Location = new System.Drawing.Point(285, 30);
            this.rBTCPrim.Name = "rBTCPrim";
            this.rBTCPrim.Size = new System.Drawing.Size(20, 20);
            this.rBTCPrim.TabIndex = 14;
            this.rBTCPrim.CheckedChanged += new System.EventHandler(this.rBTCPrim_CheckedChanged);
            // 
            // rBTCSec
            // 
            this.rBTCSec.Location = new System.Drawing.Point(285, 30);
            this.rBTCSec.Name = "rBTCSec";
            this.rBTCSec.Size = new System.Drawing.Size(20, 20);
            this.rBTCSec.TabIndex = 15;
            this.rBTCSec.CheckedChanged += new System.EventHandler(this.rBTCSec_CheckedChanged);
            // 
            // lblTC
            // 
            this.lblTC.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.lblTC.Location = new System.Drawing.Point(285, -2);
            this.lblTC.Name = "lblTC";
            this.lblTC.Size = new System.Drawing.Size(27, 34);
            this.lblTC.Text = "Ref. Tap";
            this.lblTC.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // pnlTaps
            // 
            this.pnlTaps.Controls.Add(this.pnlTapsSec);
            this.pnlTaps.Controls.Add(this.pnlTapsPrim);
            this.pnlTaps.Location = new System.Drawing.Point(0, 3);
            this.pnlTaps.Name = "pnlTaps";
            this.pnlTaps.Size = new System.Drawing.Size(311, 142);
            // 
            // pnlTapsSec
            // 
            this.pnlTapsSec.Controls.Add(this.tapChangerSecondary);
            this.pnlTapsSec.Controls.Add(this.rBTCSec);
            this.pnlTapsSec.Location = new System.Drawing.Point(0, 71);
            this.pnlTapsSec.Name = "pnlTapsSec";
            this.pnlTapsSec.Size = new System.Drawing.Size(311, 71);
            // 
            // pnlTapsPrim
            // 
            this.pnlTapsPrim.Controls.Add(this.lblTC);
            this.pnlTapsPrim.Controls.Add(this.tapChangerPrimary);
            this.pnlTapsPrim.Controls.Add(this.rBTCPrim);
            this.pnlTapsPrim.Location = new System.Drawing.Point(0, 0);
            this.pnlTapsPrim.Name = "pnlTapsPrim";
            this.pnlTapsPrim.Size = new System.Drawing.Size(311, 71);
            // 
            // pnlCmdButtons
            // 
            this.pnlCmdButtons.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
            this.pnlCmdButtons.Controls.Add(this.btnOK);
            this.pnlCmdButtons.Controls.Add(this.btnCancel);
            this.pnlCmdButtons.Location = new System.Drawing.Point(0, 152);
            this.pnlCmdButtons.Name = "pnlCmdButtons";
            this.pnlCmdButtons.Size = new System.Drawing.Size(320, 31);
            // 
            // TCRefChanger
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(311, 182);
            this.Controls.Add(this.pnlCmdButtons);
            this.Controls.Add(this.pnlTaps);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TCRefChanger";
            this.Text = "Reference Tap Selector";
            this.pnlTaps.ResumeLayout(false);
            this.pnlTapsSec.ResumeLayout(false);
            this.pnlTapsPrim.ResumeLayout(false);
            this.pnlCmdButtons.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private Peldetix.DataAdapter.TrafoProfilStructure.VectorGroupsRow Vector;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        internal Peldetix.Firmware.TR.TapChanger.TapChangerExtControl tapChangerPrimary;
        internal Peldetix.Firmware.TR.TapChanger.TapChangerExtControl tapChangerSecondary;
        private System.Windows.Forms.RadioButton rBTCPrim;
        private System.Windows.Forms.RadioButton rBTCSec;
        private System.Windows.Forms.Label lblTC;
        private System.Windows.Forms.Panel pnlTaps;
        private System.Windows.Forms.Panel pnlTapsSec;
        private System.Windows.Forms.Panel pnlTapsPrim;
        private System.Windows.Forms.Panel pnlCmdButtons;

        public Peldetix.DataAdapter.TrafoProfilStructure.SetupTapsRow RefTap
        {
            get 
            {
                if (this.TC == Peldetix.DataAdapter.DataAdapter.WS.Secondary)
                    return tapChangerSecondary.CurrentTap;
                else
                    return tapChangerPrimary.CurrentTap;
            }
        }

        public Int32 RefTapIndex
        {
            get
            {
                if (this.TC == Peldetix.DataAdapter.DataAdapter.WS.Secondary)
                    return tapChangerSecondary.CurrentTapIndex;
                else
                    return tapChangerPrimary.CurrentTapIndex;
            }
        }
        public Peldetix.DataAdapter.DataAdapter.WS TC
        {
            get
            {
                if (this.rBTCPrim.Checked)
                    return Vector.WSSecondary.WindingSystem;
                else
                    return Vector.WSPrimary.WindingSystem;
            }
        }

        public TCRefChanger(Peldetix.DataAdapter.Transformer Transformer, Peldetix.DataAdapter.TrafoProfilStructure.VectorGroupsRow Vector, Peldetix.DataAdapter.DataAdapter.WS TC, Int32 RefTapIndex)
        {
            InitializeComponent();
            Peldetix.Library.CE.Controls.CmdButton.SetCmdButtons(pnlCmdButtons, new Button[4], new string[] { MR.MB_btnCancel, null, null, MR.MB_btnOK });
            CenterForm();
            tapChangerPrimary.ActTrafo = Transformer;
            tapChangerSecondary.ActTrafo = Transformer;
            base.FormLocationMod += new Peldetix.Library.CE.Forms.PopUpForm.FormLocationModDelegate(TapChangerExt_FormLocationMod);

            this.Vector = Vector;
            if (TC == Peldetix.DataAdapter.DataAdapter.WS.Secondary)
                rBTCSec.Checked = true;
            else
                rBTCPrim.Checked = true;

            SetRefTapEnable();
            Peldetix.DataAdapter.TrafoProfilStructure.SetupTapsRow[] a = Transformer.GetTaps(Vector.WSPrimary);
            Peldetix.DataAdapter.TrafoProfilStructure.SetupTapsRow[] b = Transformer.GetTaps(Vector.WSSecondary);
            tapChangerPrimary.SetTaps(a, Vector.WSPrimary, (TC == Peldetix.DataAdapter.DataAdapter.WS.Secondary ? 0 : RefTapIndex));
            tapChangerSecondary.SetTaps(b, Vector.WSSecondary, (TC == Peldetix.DataAdapter.DataAdapter.WS.Secondary ? RefTapIndex : 0));

            System.Drawing.Color color = Config.GetInstance.ColorPanel.Value;
            pnlTaps.BackColor = color;
            pnlTapsPrim.BackColor = color;
            pnlTapsSec.BackColor = color;
            this.BackColor = color;
        }

        private void SetRefTapEnable()
        {
            if (this.TC == Peldetix.DataAdapter.DataAdapter.WS.Secondary)
            {
                tapChangerPrimary.Enabled = false;
                tapChangerSecondary.Enabled = true;
            }
            else
            {
                tapChangerPrimary.Enabled = true;
                tapChangerSecondary.Enabled = false;
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Close();
        }

        private void rBTCPrim_CheckedChanged(object sender, EventArgs e)
        {
            rBTCSec.Checked = !rBTCPrim.Checked;
            SetRefTapEnable();
        }

        private void rBTCSec_CheckedChanged(object sender, EventArgs e)
        {
            rBTCPrim.Checked = !rBTCSec.Checked;
            SetRefTapEnable();
        }

        private void TapChangerExt_FormLocationMod(ref System.Drawing.Point Location)
        {
            Location = new System.Drawing.Point(Location.X, Location.Y - 10);
        }
    }
}
