/*
 * Hosts two RelaisPanel controls, one set to the primary and one to the secondary winding system,
 * so the user can confirm their relay settings. Both panels report through one ErrorChanged
 * handler, which enables Set only while neither panel is in error. Set and Cancel just close the
 * dialog with OK or Cancel. The caller then reads the chosen codes and strings from the
 * properties, which build their results from the panels' current state on each read.
 */
namespace Peldetix.Firmware.TR.RelaisSetter
{
    using Peldetix.DataAdapter;
    using Peldetix.Firmware.TR.Res;
    using Peldetix.Library.CE.Controls;
    using Peldetix.Library.CE.Forms;
    using Resco.Controls.SmartGrid;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class cRelaisSetter : PopUpForm
    {
        private DataAdapter.Standards Std;
        private IContainer components;
        private Config _config;
        private RelaisPanel relaisPanelH;
        private RelaisPanel relaisPanelX;
        private Button btnSet;
        private Button btnCancel;
        private Panel pnlCmdButtons;

        public cRelaisSetter(DataAdapter.Standards std)
        {
            this.InitializeComponent();
            CmdButton.SetCmdButtons(this.pnlCmdButtons, (Button[])null, null);
            this.btnCancel.Text = MainRes.MB_btnCancel;
            this.btnSet.Text = MainRes.MB_btnOK;
            this.CenterForm();
            this.Std = std;
            this._config = Config.GetInstance;
            this.relaisPanelH.WindingSystem = DataAdapter.WS.Primary;
            // Both panels share this handler; until either raises ErrorChanged, Set keeps the
            // enabled state it was created with.
            this.relaisPanelH.ErrorChanged += new EventHandler(this.relaisPanel_ErrorChanged);
            this.relaisPanelX.WindingSystem = DataAdapter.WS.Secondary;
            this.relaisPanelX.ErrorChanged += new EventHandler(this.relaisPanel_ErrorChanged);
            this.BackColor = this._config.ColorBackground.Value;
            this.relaisPanelH.BackColor = this._config.ColorBackground.Value;
            this.relaisPanelX.BackColor = this._config.ColorBackground.Value;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            base.DialogResult = DialogResult.Cancel;
            base.Close();
        }

        /// <summary>
        /// Handler of the Set button, wired in InitializeComponent.
        /// </summary>
        private void btnStart_Click(object sender, EventArgs e)
        {
            base.DialogResult = DialogResult.OK;
            base.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.relaisPanelX = new RelaisPanel();
            this.relaisPanelH = new RelaisPanel();
            this.btnSet = new Button();
            this.btnCancel = new Button();
            this.pnlCmdButtons = new Panel();
            this.pnlCmdButtons.SuspendLayout();
            base.SuspendLayout();
            this.relaisPanelX.Location = new Point(0x8d, 3);
            this.relaisPanelX.Name = "relaisPanelX";
            this.relaisPanelX.Size = new Size(0x83, 150);
            this.relaisPanelX.TabIndex = 1;
            this.relaisPanelH.Location = new Point(4, 3);
            this.relaisPanelH.Name = "relaisPanelH";
            this.relaisPanelH.Size = new Size(0x83, 150);
            this.relaisPanelH.TabIndex = 0;
            this.btnSet.Font = new Font("Tahoma", 9f, FontStyle.Regular);
            this.btnSet.Location = new Point(0xd7, 3);
            this.btnSet.Name = "btnSet";
            this.btnSet.Size = new Size(0x39, 0x19);
            this.btnSet.TabIndex = 1;
            this.btnSet.Text = "Set";
            this.btnSet.Click += new EventHandler(this.btnStart_Click);
            this.btnCancel.Font = new Font("Tahoma", 9f, FontStyle.Regular);
            this.btnCancel.Location = new Point(3, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(0x39, 0x19);
            this.btnCancel.TabIndex = 0;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            this.pnlCmdButtons.Controls.Add(this.btnCancel);
            this.pnlCmdButtons.Controls.Add(this.btnSet);
            this.pnlCmdButtons.Location = new Point(0, 0x9e);
            this.pnlCmdButtons.Name = "pnlCmdButtons";
            this.pnlCmdButtons.Size = new Size(280, 0x1f);
            base.AutoScaleDimensions = new SizeF(96f, 96f);
            base.AutoScaleMode = AutoScaleMode.Dpi;
            base.ClientSize = new Size(280, 190);
            base.Controls.Add(this.pnlCmdButtons);
            base.Controls.Add(this.relaisPanelX);
            base.Controls.Add(this.relaisPanelH);
            base.FullScreen = false;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "cRelaisSetter";
            this.Text = "Expert Relais Setter";
            this.pnlCmdButtons.ResumeLayout(false);
            base.ResumeLayout(false);
        }

        private void relaisPanel_ErrorChanged(object sender, EventArgs e)
        {
            // Both flags are read on every change, so an error cleared in one panel still leaves
            // Set disabled while the other reports an error.
            this.btnSet.Enabled = !this.relaisPanelH.Error && !this.relaisPanelX.Error;
        }

        public RelaisCodeH RelaisH
        {
            get
            {
                // A new RelaisCodeH is built from the panel's Configuration on each read, so two
                // reads return separate objects.
                return new RelaisCodeH(this.relaisPanelH.Configuration);
            }
        }

        public string strRelaisH
        {
            get
            {
                // The string form comes from the panel's Configuration2, separate from the
                // Configuration used for RelaisH.
                return this.relaisPanelH.Configuration2;
            }
        }

        public RelaisCodeX RelaisX
        {
            get
            {
                return new RelaisCodeX(this.relaisPanelX.Configuration);
            }
        }

        public string strRelaisX
        {
            get
            {
                return this.relaisPanelX.Configuration2;
            }
        }

        public RelaisCombination RelaisCombi
        {
            get
            {
                // Builds fresh H and X codes through the two properties above on every call.
                return new RelaisCombination(0, this.RelaisH, this.RelaisX);
            }
        }

        public bool TestMode
        {
            get
            {
                // Reads only the X panel's NoTest flag. The setter keeps both panels equal, so
                // this matches the H panel as long as NoTest is set only here.
                return this.relaisPanelX.NoTest;
            }
            set
            {
                this.relaisPanelX.NoTest = value;
                this.relaisPanelH.NoTest = value;
            }
        }
    }
}
