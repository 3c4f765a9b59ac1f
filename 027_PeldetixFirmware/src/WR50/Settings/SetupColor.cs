/*
 * Modal dialog that lets the user edit four UI colors kept in the shared Config instance. The
 * constructor sets localized labels and copies the current config colors into the BackColor of
 * four swatch buttons. Those swatches are the working copy: the color pickers and the two preset
 * pictures change only the swatches. The Ok handler is the only place that writes them back to
 * Config and then calls SetNewColor.
 */
using System;
using Peldetix.Firmware.WR50.ResWR;
using Peldetix.Library.CE.Forms;
using System.Drawing;
using System.Windows.Forms;
using ColorDialog = Peldetix.Library.CE.Forms.ColorDialog;

namespace Peldetix.Firmware.WR50.Settings
{
    public class SetupColor : ExtendedForm
    {
        /// <summary>
        /// Shared instance from Config.GetInstance. It is read when the dialog opens and written
        /// only in btnOk_Click.
        /// </summary>
        private Config _config;
        private System.ComponentModel.IContainer components;

        public System.Windows.Forms.Button btnOk;
        private PictureBox pictureBox2;
        private PictureBox pictureBox1;
        private Label label3;
        private Label label2;
        private Label lblPanels;
        private Button btnPanel;
        private Button btnHeaderText;
        private Label lblHeader;
        private Button btnHeader;
        private Label lblBackground;
        private Button btnBackground;

        /// <summary>
        /// The constructor is private, so callers open the dialog through this method. The using
        /// block disposes the form once ShowDialog returns.
        /// </summary>
        public static void Show()
        {
            using (Form dlg = new SetupColor()) { dlg.ShowDialog(); }
        }

        private SetupColor()
        {
            this.InitializeComponent();
            label2.Text = MainRes.Setup_label2; //Default A
            label3.Text = MainRes.Setup_label3;   //Default B
            lblBackground.Text = MainRes.Setup_lblBackground;
            lblHeader.Text = MainRes.Setup_lblHeader;
            lblPanels.Text = MainRes.Setup_lblPanels;
            this.Text = MainRes.Setup_tpgColors;

            // Must be assigned before RefreshPanelColors, which reads all four color values from
            // it.
            this._config = Config.GetInstance;
            this.RefreshPanelColors();
            this.CenterForm();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;

            // All four swatch colors are stored before SetNewColor runs, so it sees a complete set
            // of new values.
            this._config.ColorBackground.Value = btnBackground.BackColor;
            this._config.ColorPanel.Value = btnPanel.BackColor;
            this._config.ColorHeader.Value = btnHeader.BackColor;
            this._config.ColorHeaderText.Value = btnHeaderText.BackColor;
            this._config.SetNewColor();
        }

        /// <summary>
        /// The picker starts on the swatch's current color. The swatch changes only when the picker
        /// returns OK, so cancelling the picker keeps the earlier choice.
        /// </summary>
        private void btnBackground_Click(object sender, EventArgs e)
        {
            ColorDialog dlg = new ColorDialog();
            dlg.SelectedColor = btnBackground.BackColor;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                btnBackground.BackColor = dlg.SelectedColor;
            }
        }
        private void btnPanel_Click(object sender, EventArgs e)
        {
            ColorDialog dlg = new ColorDialog();
            dlg.SelectedColor = btnPanel.BackColor;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                btnPanel.BackColor = dlg.SelectedColor;
                // The designer hides btnBackground. While it is hidden, the background follows the
                // panel color: picking red for panels makes Ok save red as the background too.
                if(!btnBackground.Visible)
                {
                    btnBackground.BackColor = dlg.SelectedColor;
                }
            }
        }
        private void btnHeader_Click(object sender, EventArgs e)
        {
            ColorDialog dlg = new ColorDialog();
            dlg.SelectedColor = btnHeader.BackColor;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                btnHeader.BackColor = dlg.SelectedColor;
            }
        }

        private void btnHeaderText_Click(object sender, EventArgs e)
        {
            ColorDialog dlg = new ColorDialog();
            dlg.SelectedColor = btnHeaderText.BackColor;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                btnHeaderText.BackColor = dlg.SelectedColor;
            }
        }


        /// <summary>
        /// Preset "Default A" fills the swatches with a white background, white panels, a black
        /// header and white header text. Nothing reaches Config until Ok.
        /// </summary>
        private void pictureBox1_Click(object sender, EventArgs e)
        {
            btnBackground.BackColor = Color.White;
            btnHeader.BackColor = Color.Black;
            btnHeaderText.BackColor = Color.White;
            btnPanel.BackColor = Color.White;
        }

        /// <summary>
        /// Preset "Default B" uses a yellow background and panels, a blue header and white header
        /// text. Like preset A, it changes only the swatches.
        /// </summary>
        private void pictureBox2_Click(object sender, EventArgs e)
        {
            btnBackground.BackColor = Color.Yellow;
            btnHeader.BackColor = Color.Blue;
            btnHeaderText.BackColor = Color.White;
            btnPanel.BackColor = Color.Yellow;             
        }

        /// <summary>
        /// Loads the stored colors into the swatches, so the dialog opens showing the current
        /// settings.
        /// </summary>
        private void RefreshPanelColors()
        {
            btnBackground.BackColor = this._config.ColorBackground.Value;
            btnPanel.BackColor = this._config.ColorPanel.Value;
            btnHeader.BackColor = this._config.ColorHeader.Value;
            btnHeaderText.BackColor = this._config.ColorHeaderText.Value;
        }
        
        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so the null check keeps disposal from
            // throwing.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// lblBackground and btnBackground start with Visible set to false, which makes
        /// btnPanel_Click copy the panel color into the background swatch.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new Peldetix.Library.CE.Resources.ComponentResourceManager(typeof(SetupColor));
            this.btnOk = new System.Windows.Forms.Button();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.lblPanels = new System.Windows.Forms.Label();
            this.btnPanel = new System.Windows.Forms.Button();
            this.btnHeaderText = new System.Windows.Forms.Button();
            this.lblHeader = new System.Windows.Forms.Label();
            this.btnHeader = new System.Windows.Forms.Button();
            this.lblBackground = new System.Windows.Forms.Label();
            this.btnBackground = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(207, 117);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(60, 23);
            this.btnOk.TabIndex = 6;
            this.btnOk.Text = "Ok";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
            this.pictureBox2.Location = new System.Drawing.Point(132, 117);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(36, 20);
            this.pictureBox2.Click += new System.EventHandler(this.pictureBox2_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(132, 92);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(36, 20);
            this.pictureBox1.Click += new System.EventHandler(this.pictureBox1_Click);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(13, 117);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(98, 20);
            this.label3.Text = "Default B";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(13, 92);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(98, 20);
            this.label2.Text = "Default A";
            // 
            // lblPanels
            // 
            this.lblPanels.Location = new System.Drawing.Point(13, 9);
            this.lblPanels.Name = "lblPanels";
            this.lblPanels.Size = new System.Drawing.Size(98, 20);
            this.lblPanels.Text = "Panels";
            // 
            // btnPanel
            // 
            this.btnPanel.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.btnPanel.Location = new System.Drawing.Point(132, 9);
            this.btnPanel.Name = "btnPanel";
            this.btnPanel.Size = new System.Drawing.Size(36, 20);
            this.btnPanel.TabIndex = 14;
            this.btnPanel.Click += new System.EventHandler(this.btnPanel_Click);
            // 
            // btnHeaderText
            // 
            this.btnHeaderText.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.btnHeaderText.Location = new System.Drawing.Point(172, 35);
            this.btnHeaderText.Name = "btnHeaderText";
            this.btnHeaderText.Size = new System.Drawing.Size(36, 20);
            this.btnHeaderText.TabIndex = 15;
            this.btnHeaderText.Click += new System.EventHandler(this.btnHeaderText_Click);
            // 
            // lblHeader
            // 
            this.lblHeader.Location = new System.Drawing.Point(13, 35);
            this.lblHeader.Name = "lblHeader";
            this.lblHeader.Size = new System.Drawing.Size(98, 20);
            this.lblHeader.Text = "Header / Text";
            // 
            // btnHeader
            // 
            this.btnHeader.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.btnHeader.Location = new System.Drawing.Point(132, 35);
            this.btnHeader.Name = "btnHeader";
            this.btnHeader.Size = new System.Drawing.Size(36, 20);
            this.btnHeader.TabIndex = 16;
            this.btnHeader.Click += new System.EventHandler(this.btnHeader_Click);
            // 
            // lblBackground
            // 
            this.lblBackground.Location = new System.Drawing.Point(13, 61);
            this.lblBackground.Name = "lblBackground";
            this.lblBackground.Size = new System.Drawing.Size(98, 20);
            this.lblBackground.Text = "Background";
            this.lblBackground.Visible = false;
            // 
            // btnBackground
            // 
            this.btnBackground.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.btnBackground.Location = new System.Drawing.Point(132, 61);
            this.btnBackground.Name = "btnBackground";
            this.btnBackground.Size = new System.Drawing.Size(36, 20);
            this.btnBackground.TabIndex = 17;
            this.btnBackground.Visible = false;
            this.btnBackground.Click += new System.EventHandler(this.btnBackground_Click);
            // 
            // SetupColor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(281, 158);
            this.ControlBox = false;
            this.Controls.Add(this.pictureBox2);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.lblPanels);
            this.Controls.Add(this.btnPanel);
            this.Controls.Add(this.btnHeaderText);
            this.Controls.Add(this.lblHeader);
            this.Controls.Add(this.btnHeader);
            this.Controls.Add(this.lblBackground);
            this.Controls.Add(this.btnBackground);
            this.Controls.Add(this.btnOk);
            this.Location = new System.Drawing.Point(38, 34);
            this.Name = "SetupColor";
            this.Text = "Setup Color";
            this.ResumeLayout(false);

        }

        #endregion
    }
}
