/*
 * Provides a singleton full-screen dialog for up to three relay multiplexers, with one tab per
 * measuring channel and a final Setup tab. On the Setup tab each channel gets a mux address
 * letter. The assignment is saved to config as a three-character string and mirrored into the
 * static ActiveWRMuxs array, which other code reads through MuxRequired, NoMuxRequired and
 * PowerSupplySwitchedOn. Relay choices come in through CheckedChange, which copies transformer
 * settings to the other muxes and writes to the device only when device control reports ATOS safe.
 * Chain-change events from the serial provider are moved onto the UI thread, refresh captions and
 * state, and check every assigned letter against the detected chain.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using Peldetix.Library.CE;
using Peldetix.Firmware.WR50.Controls;
using Peldetix.Library.CE.SerialPort;
using Peldetix.Library.CE.SerialPort.WR;
using Peldetix.Library.CE.Forms;

using Peldetix.Firmware.WR50.Drivers;

namespace Peldetix.Firmware.WR50.Measurement
{
    /// <summary>
    /// WR-Mux-Einstellung der drei Kanäle (Relais je Mux, Zuordnung Kanal-Mux, Reinigung).
    /// </summary>
    public class SetWRMuxABC3 : ExtendedForm
    {
        private System.ComponentModel.IContainer components;
        private Peldetix.Firmware.WR50.Controls.WRMuxControl WRMuxCtr1;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Label lblState;

        /// <summary>
        /// Holds the single instance that GetInstance creates on its first call and returns on
        /// every later call.
        /// </summary>
        private static SetWRMuxABC3 _this;
        /// <summary>
        /// Serial provider taken from the printer port. Its chain mode, chain string and
        /// chain-change event drive the status text and the connection checks.
        /// </summary>
        private SerialPortWRMUXProvider Prov;


        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tpgMux1;
        private System.Windows.Forms.TabPage tpgMux2;
        private System.Windows.Forms.TabPage tpgMux3;
        private Peldetix.Firmware.WR50.Controls.WRMuxControl WRMuxCtr2;
        private Peldetix.Firmware.WR50.Controls.WRMuxControl WRMuxCtr3;
        private System.Windows.Forms.TabPage tpgSetup;
        private Config _cfg;
        private CtrWRMuxOne ctrCh3;
        private CtrWRMuxOne ctrCh2;
        private CtrWRMuxOne ctrCh1;
        private System.Windows.Forms.Button btnAuto;
        private System.Windows.Forms.Label lblChain;

        /// <summary>
        /// These three arrays are indexed by channel 0..2, and each WRMuxControl's Reference holds
        /// the same index. AllPages keeps pages that are removed from the tab control, so their
        /// captions are still updated.
        /// </summary>
        private Peldetix.Firmware.WR50.Controls.WRMuxControl[] AllMux;
        private CtrWRMuxOne[] AllCtr;
        private System.Windows.Forms.TabPage[] AllPages;
        private System.Windows.Forms.Button btnClean;
        private System.Windows.Forms.Label lblClean;

        /// <summary>
        /// Stays true until the constructor finishes, so CheckChain skips the Main refresh and the
        /// error popup while the form is still being built.
        /// </summary>
        private bool bInit = true;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.btnOK = new System.Windows.Forms.Button();
            this.lblState = new System.Windows.Forms.Label();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tpgMux1 = new System.Windows.Forms.TabPage();
            this.WRMuxCtr1 = new Peldetix.Firmware.WR50.Controls.WRMuxControl();
            this.tpgMux2 = new System.Windows.Forms.TabPage();
            this.WRMuxCtr2 = new Peldetix.Firmware.WR50.Controls.WRMuxControl();
            this.tpgMux3 = new System.Windows.Forms.TabPage();
            this.WRMuxCtr3 = new Peldetix.Firmware.WR50.Controls.WRMuxControl();
            this.tpgSetup = new System.Windows.Forms.TabPage();
            this.lblClean = new System.Windows.Forms.Label();
            this.btnClean = new System.Windows.Forms.Button();
            this.lblChain = new System.Windows.Forms.Label();
            this.btnAuto = new System.Windows.Forms.Button();
            this.ctrCh3 = new Peldetix.Firmware.WR50.Measurement.CtrWRMuxOne();
            this.ctrCh2 = new Peldetix.Firmware.WR50.Measurement.CtrWRMuxOne();
            this.ctrCh1 = new Peldetix.Firmware.WR50.Measurement.CtrWRMuxOne();
            this.tabControl1.SuspendLayout();
            this.tpgMux1.SuspendLayout();
            this.tpgMux2.SuspendLayout();
            this.tpgMux3.SuspendLayout();
            this.tpgSetup.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(251, 214);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(61, 20);
            this.btnOK.TabIndex = 5;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // lblState
            // 
            this.lblState.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
            this.lblState.ForeColor = System.Drawing.Color.Red;
            this.lblState.Location = new System.Drawing.Point(11, 214);
            this.lblState.Name = "lblState";
            this.lblState.Size = new System.Drawing.Size(234, 20);
            this.lblState.Text = "No Device - Caption only";
            this.lblState.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tpgMux1);
            this.tabControl1.Controls.Add(this.tpgMux2);
            this.tabControl1.Controls.Add(this.tpgMux3);
            this.tabControl1.Controls.Add(this.tpgSetup);
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(320, 209);
            this.tabControl1.TabIndex = 7;
            // 
            // tpgMux1
            // 
            this.tpgMux1.Controls.Add(this.WRMuxCtr1);
            this.tpgMux1.Location = new System.Drawing.Point(4, 25);
            this.tpgMux1.Name = "tpgMux1";
            this.tpgMux1.Size = new System.Drawing.Size(312, 180);
            this.tpgMux1.Text = "Mux 1";
            // 
            // WRMuxCtr1
            // 
            this.WRMuxCtr1.Location = new System.Drawing.Point(0, 0);
            this.WRMuxCtr1.Name = "WRMuxCtr1";
            this.WRMuxCtr1.Size = new System.Drawing.Size(310, 180);
            this.WRMuxCtr1.TabIndex = 4;
            // 
            // tpgMux2
            // 
            this.tpgMux2.Controls.Add(this.WRMuxCtr2);
            this.tpgMux2.Location = new System.Drawing.Point(4, 25);
            this.tpgMux2.Name = "tpgMux2";
            this.tpgMux2.Size = new System.Drawing.Size(312, 180);
            this.tpgMux2.Text = "Mux 2";
            // 
            // WRMuxCtr2
            // 
            this.WRMuxCtr2.Location = new System.Drawing.Point(0, 0);
            this.WRMuxCtr2.Name = "WRMuxCtr2";
            this.WRMuxCtr2.Size = new System.Drawing.Size(301, 180);
            this.WRMuxCtr2.TabIndex = 5;
            // 
            // tpgMux3
            // 
            this.tpgMux3.Controls.Add(this.WRMuxCtr3);
            this.tpgMux3.Location = new System.Drawing.Point(4, 25);
            this.tpgMux3.Name = "tpgMux3";
            this.tpgMux3.Size = new System.Drawing.Size(312, 180);
            this.tpgMux3.Text = "Mux 3";
            // 
            // WRMuxCtr3
            // 
            this.WRMuxCtr3.Location = new System.Drawing.Point(0, 0);
            this.WRMuxCtr3.Name = "WRMuxCtr3";
            this.WRMuxCtr3.Size = new System.Drawing.Size(301, 180);
            this.WRMuxCtr3.TabIndex = 5;
            // 
            // tpgSetup
            // 
            this.tpgSetup.Controls.Add(this.lblClean);
            this.tpgSetup.Controls.Add(this.btnClean);
            this.tpgSetup.Controls.Add(this.lblChain);
            this.tpgSetup.Controls.Add(this.btnAuto);
            this.tpgSetup.Controls.Add(this.ctrCh3);
            this.tpgSetup.Controls.Add(this.ctrCh2);
            this.tpgSetup.Controls.Add(this.ctrCh1);
            this.tpgSetup.Location = new System.Drawing.Point(4, 25);
            this.tpgSetup.Name = "tpgSetup";
            this.tpgSetup.Size = new System.Drawing.Size(312, 180);
            this.tpgSetup.Text = "Setup";
            // 
            // lblClean
            // 
            this.lblClean.Location = new System.Drawing.Point(8, 132);
            this.lblClean.Name = "lblClean";
            this.lblClean.Size = new System.Drawing.Size(202, 19);
            this.lblClean.Text = "Clean";
            // 
            // btnClean
            // 
            this.btnClean.Location = new System.Drawing.Point(217, 132);
            this.btnClean.Name = "btnClean";
            this.btnClean.Size = new System.Drawing.Size(91, 20);
            this.btnClean.TabIndex = 7;
            this.btnClean.Text = "Clean";
            this.btnClean.Click += new System.EventHandler(this.btnClean_Click);
            // 
            // lblChain
            // 
            this.lblChain.Location = new System.Drawing.Point(7, 157);
            this.lblChain.Name = "lblChain";
            this.lblChain.Size = new System.Drawing.Size(204, 18);
            this.lblChain.Text = "lblChain";
            this.lblChain.ParentChanged += new System.EventHandler(this.lblChain_ParentChanged);
            // 
            // btnAuto
            // 
            this.btnAuto.Location = new System.Drawing.Point(217, 155);
            this.btnAuto.Name = "btnAuto";
            this.btnAuto.Size = new System.Drawing.Size(91, 20);
            this.btnAuto.TabIndex = 6;
            this.btnAuto.Text = "Auto Setup";
            this.btnAuto.Click += new System.EventHandler(this.btnAuto_Click);
            // 
            // ctrCh3
            // 
            this.ctrCh3.Location = new System.Drawing.Point(7, 95);
            this.ctrCh3.Name = "ctrCh3";
            this.ctrCh3.Size = new System.Drawing.Size(301, 31);
            this.ctrCh3.TabIndex = 2;
            // 
            // ctrCh2
            // 
            this.ctrCh2.Location = new System.Drawing.Point(7, 58);
            this.ctrCh2.Name = "ctrCh2";
            this.ctrCh2.Size = new System.Drawing.Size(301, 31);
            this.ctrCh2.TabIndex = 1;
            // 
            // ctrCh1
            // 
            this.ctrCh1.Location = new System.Drawing.Point(7, 21);
            this.ctrCh1.Name = "ctrCh1";
            this.ctrCh1.Size = new System.Drawing.Size(301, 31);
            this.ctrCh1.TabIndex = 0;
            // 
            // SetWRMuxABC
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(320, 240);
            this.ControlBox = false;
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.lblState);
            this.Controls.Add(this.btnOK);
            this.FullScreen = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SetWRMuxABC";
            this.Text = "WRMux A";
            this.tabControl1.ResumeLayout(false);
            this.tpgMux1.ResumeLayout(false);
            this.tpgMux2.ResumeLayout(false);
            this.tpgMux3.ResumeLayout(false);
            this.tpgSetup.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Returns the mux control for channel i, which runs 0..2. Any other index throws.
        /// </summary>
        public WRMuxControl WRMux(int i)
        {
            return AllMux[i];
        }

        #region Singleton

        private static object mutex = new object();

        public static SetWRMuxABC3 GetInstance()
        {

            if (_this == null)
            {
                lock (mutex)
                {
                    _this = new SetWRMuxABC3();
                }
            }
            return _this;
        }

        #endregion

        private SetWRMuxABC3()
        { 
            bInit = true;

            InitializeComponent();

            AllCtr = new CtrWRMuxOne[] { ctrCh1, ctrCh2, ctrCh3 };

            _cfg = Config.GetInstance;
            // Prov must be set before the loop below, because RefreshState(i) reads
            // Prov.WRMuxCount.
            Prov = Peldetix.Firmware.WR.Drivers.Prt.Printer.GetInstance._portPrinter._provider as SerialPortWRMUXProvider;
       
            AllPages = new TabPage[] { tpgMux1, tpgMux2, tpgMux3 };
            AllMux = new WRMuxControl[] { WRMuxCtr1,WRMuxCtr2,WRMuxCtr3};
         
            for (int i = 0; i < AllMux.Length;i++ )
            { 
                var mux = AllMux[i];
                mux.DrawControl(WRMuxControl3.RelaisCmdTemp,WRMuxControl3.LblAnsiPrim);
                mux.OnNewSettings += new dlgNewSettings(CheckedChange);
                // Reference ties the control to its channel. CheckedChange, SetMuxConfig and
                // mux_OnSetLabelPressed use it to index ActiveWRMuxs and the config label sets.
                mux.Reference = i;
                mux.SetLabels(GetLabels(i));
                // ActiveWRMuxs is static, so at this point the captions reflect whatever it
                // already holds; ctrCh_Changed below recomputes it.
                this.RefreshState(i);
                mux.SetButtons(false, true);
                mux.OnSetLabelPressed += new System.EventHandler(this.mux_OnSetLabelPressed);
            }

            ctrCh1.N = 1;
            ctrCh2.N = 2;
            ctrCh3.N = 3;


            // Adding three spaces guarantees that indexes 0..2 exist even for a short or empty
            // stored value. For example, "AB" becomes "AB   ", which gives channel 3 a space. A
            // space means no mux, as btnAuto_Click also uses.
            string s = _cfg.MuxConfigString.Value+"   ";
            ctrCh1.MxChar = s[0];
            ctrCh2.MxChar = s[1];
            ctrCh3.MxChar = s[2];

            // Channel 3's tab is removed first, so index 1 still points at Mux 2 when the next
            // block runs. With one channel, removing at 2 and then at 1 leaves Mux 1 and Setup.
            if (_cfg.UChannels.Num < 3)
            {
                tabControl1.TabPages.RemoveAt(2);
                ctrCh3.Visible = false;
                ctrCh3.MxChar = ' ';
            }

            if (_cfg.UChannels.Num < 2)
            {
                tabControl1.TabPages.RemoveAt(1);
                ctrCh2.Visible = false;
                ctrCh2.MxChar = ' ';
            }


            ctrCh1.Changed += new EventHandler(ctrCh_Changed);
            ctrCh2.Changed += new EventHandler(ctrCh_Changed);
            ctrCh3.Changed += new EventHandler(ctrCh_Changed);

            // The Changed handlers are only attached just above, so the clearings made earlier
            // raised nothing. This explicit call saves the letters, fills ActiveWRMuxs and checks
            // the chain. ctrCh_Changed calls Main._this.RefreshWrMuxChain directly, so that
            // refresh runs even while bInit is set.
            ctrCh_Changed(ctrCh1, null);

            // The tab handler is hooked only after the tabs have been removed, so those removals
            // do not reach RefreshState through it.
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
           
            Prov.OnWrMuxChainChangeEvent += new SerialPortWRMUXProvider.delOnWrMuxChainChange(Prov_OnWrMuxChainChangeEvent);

            bInit = false;
        }   

        private void Prov_OnWrMuxChainChangeEvent(SerialPortWRMUXProvider.eWRMUXMode WRMuxChainMode, string s)
        {
            if (this.InvokeRequired)
            {
                try
                {
                    // Re-enters this handler on the UI thread. Any exception from Invoke is
                    // swallowed, and that notification is dropped.
                    Invoke(new SerialPortWRMUXProvider.delOnWrMuxChainChange(Prov_OnWrMuxChainChangeEvent), WRMuxChainMode,s);
                }
                catch { };

                return;
            }

            // Clearing the flag lets CheckChain show the configuration error again for the new
            // chain.
            ErrorReported = false;

            this.RefreshState();

            if (Prov.WRMuxChainMode == SerialPortWRMUXProvider.eWRMUXMode.WRMUX)
                lblChain.Text = string.Format("Mux {0} found", Prov.WRMuxChain);
            else
                lblChain.Text = "No Mux found";
            lblChain.Text = "";

            CheckChain();
        }

        /// <summary>
        /// Re-entry guard for ctrCh_Changed: a call that arrives while the handler is already
        /// running returns at once.
        /// </summary>
        bool Nur1x = false;

        void ctrCh_Changed(object sender, EventArgs e)
        {
            if (Nur1x) return;
            Nur1x = true;
            CtrWRMuxOne ctrSrc = (CtrWRMuxOne)sender;
            foreach (CtrWRMuxOne item in AllCtr)
            {
                // Duplicates are resolved in favour of the control that changed. For example, if
                // channel 1 picks 'B' while channel 2 holds 'B', channel 2 becomes a space.
                // Nothing is cleared when the source is not a mux.
                if (ctrSrc != null && ctrSrc != item && ctrSrc.isMux && ctrSrc.MxChar == item.MxChar)
                    item.MxChar = ' ';
            }
            // Starting with string.Empty makes this string concatenation rather than adding the
            // numeric char codes. For example, 'A', 'B' and ' ' give "AB ".
            _cfg.MuxConfigString.Value = string.Empty + ctrCh1.MxChar + ctrCh2.MxChar + ctrCh3.MxChar;
            ActiveWRMuxs[0]= WRMUX.Get(ctrCh1.MxChar);
            ActiveWRMuxs[1] = WRMUX.Get(ctrCh2.MxChar);
            ActiveWRMuxs[2] = WRMUX.Get(ctrCh3.MxChar);
            CheckChain();
         
            Main._this.RefreshWrMuxChain(Prov.WRMuxChainMode, Prov.WRMuxChain);

            // The guard is released before RefreshState runs, and RefreshState updates the tab
            // captions to the new letters.
            Nur1x = false;

            RefreshState();
        }

        #region Auswahl

        void mux_OnSetLabelPressed(object sender, EventArgs e)
        {
            WRMuxControl ctr = sender as WRMuxControl;
            // The control's Reference selects which channel's label set is edited and, after OK,
            // saved.
            int _muxId = (int)ctr.Reference;
            SetWRMuxLabels dlg = new SetWRMuxLabels(_muxId, GetLabels(_muxId));
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                this.SetLabels(_muxId, dlg.Labels);
            }
        }
        #endregion

        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The last tab is Setup. Passing -1 makes RefreshState show the overall chain state
            // instead of one mux.
            if (tabControl1.SelectedIndex == LastTabPage)
            {
                RefreshState(-1);
                return;
            }
            RefreshState(tabControl1.SelectedIndex);
        }

        public void RefreshLabelsFromConfig()
        {
            for (int i = 0; i < AllMux.Length; i++)
            {
                AllMux[i].SetLabels(this.GetLabels(i));
            }
        }

        public DialogResult ShowDialog(int mx)
        {
            bool bError = false;
            // Marked as reported before opening, so CheckChain does not pop up the error while the
            // dialog starts.
            ErrorReported = true;
            if (mx == -1)
                bError = true;
            else
            {
                // Any assigned mux that is not present sends the dialog to the Setup tab, even
                // when mx itself is valid.
                foreach (WRMUX w in ActiveWRMuxs)
                {
                    if (w == null) continue;
                    if (!w.boolPresent) bError = true;
                }


                {
                    WRMUX wr;
                    try
                    {
                        wr = ActiveWRMuxs[mx];

                        if (wr != null)
                            AllMux[mx].FindActiveButton(wr.LastRelConfig);
                        tabControl1.SelectedIndex = mx;
                    }
                    catch { bError = true; }
                }
            }

            if (bError)
                tabControl1.SelectedIndex = tabControl1.TabPages.Count - 1;

            return base.ShowDialog();

        }

        /// <summary>
        /// Selects Cmd on whichever channel is assigned this mux letter. A letter that no channel
        /// holds changes nothing.
        /// </summary>
        private void SetMuxConfig(char mux, string Cmd)
        {
            WRMUX WrMux;
            foreach (WRMuxControl item in AllMux)
            {
                WrMux = ActiveWRMuxs[(int)item.Reference];
                if (WrMux != null && WrMux.cAdr == mux)
                    item.FindActiveButton(Cmd);
            }
        }
        /// <summary>
        /// Copies a transformer choice to the other muxes. A with T2 or T3 sets B, C and D to T2. B
        /// with T2 sets A, C and D to T2. C with T2 sets A to T3 and B and D to T2. D with T2 sets
        /// A and B to T3 and C to T2. Any other code changes nothing.
        /// </summary>
        private void TRAutoSelcet(char mux, string RC)
        {
            bool bT0 = RC == "T0";
            bool bT2 = RC == "T2";
            bool bT3 = RC == "T3";

            bool isA = mux == 'A';
            bool isB = mux == 'B';
            bool isC = mux == 'C';
            bool isD = mux == 'D';

            if (isA)
            {
                if (bT2 || bT3)
                {
                    SetMuxConfig('B', "T2");
                    SetMuxConfig('C', "T2");
                    SetMuxConfig('D', "T2");
                }
            }


            if (isB)
            {
                if (bT2)
                {
                    SetMuxConfig('A', "T2");
                    SetMuxConfig('C', "T2");
                    SetMuxConfig('D', "T2");
                }
            }

            if (isC)
            {
                if (bT2)
                {
                    SetMuxConfig('A', "T3");
                    SetMuxConfig('B', "T2");
                    SetMuxConfig('D', "T2");
                }
            }

            if (isD)
            {
                if (bT2)
                {
                    SetMuxConfig('A', "T3");
                    SetMuxConfig('B', "T3");
                    SetMuxConfig('C', "T2");
                }
            }
        }

        public event dlgNewSettings OnNewSettings;
        /// <summary>
        /// Handles a relay choice on channel Ch. It updates the caption, forwards the event and
        /// propagates the choice before the safety check, so subscribers and the other muxes see it
        /// even when the device write is refused.
        /// </summary>
        private void CheckedChange(int Ch, string Bez, string RC, string ProfilString)
        {
            IWRMuxControl ctr = AllMux[Ch];
            ctr.lblBez.Text = Bez;
            WRMUX WrMux = ActiveWRMuxs[(int)ctr.Reference];
            if (OnNewSettings != null)
                OnNewSettings(Ch, Bez, RC, ProfilString);
            if (WrMux != null)
            {

                TRAutoSelcet(WrMux.cAdr, RC);
                // The relay configuration is written only when ATOS is reported safe. Otherwise
                // only the red status message appears.
                if (DevControl.DeviceControl.GetInstance().isSafe(DevControl.DeviceControl.eWRSystem.ATOS))
                {
                    WrMux.RelaisConfig = RC;
                    // It waits for completion only when the mux is present. A failed wait shows
                    // "Fail" as the caption.
                    if (WrMux.boolPresent)
                        if (!WrMux.WaitUntilFinish())
                        {
                            ctr.lblBez.Text = "Fail";
                            return;
                        }
                }
                else
                {
                    lblState.Text = "Not allowed during unsafe";
                    lblState.ForeColor = Color.Red;
                }
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        private void btnSetLabels_Click(object sender, EventArgs e)
        {
            SetWRMuxLabels dlg = new SetWRMuxLabels(0,GetLabels(0));
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                this.SetLabels(0,dlg.Labels);
            }
        }

        private bool _Enabled = false;

        /// <summary>
        /// This property hides the form's inherited Enabled. It toggles the mux controls, the
        /// channel selectors and Auto Setup, but leaves the form, OK and Clean enabled. Calls made
        /// through a Form or Control reference reach the base property instead.
        /// </summary>
        public bool Enabled
        {
            get
            {
                return _Enabled;
            }
            set
            {
                foreach (WRMuxControl item in AllMux)
                {
                    item.Enabled = value;
                }
                foreach (System.Windows.Forms.Control item in AllCtr)
                {
                    item.Enabled = value;
                }

                btnAuto.Enabled = value;

                _Enabled = value;

            }
        }

        /// <summary>
        /// Index 1 maps to label set 2, index 2 to set 3, and any other index to set 1. The caption
        /// is re-read from the selected radio button if there is one, then the config is persisted.
        /// </summary>
        public void SetLabels(int _muxId, string[] Labels)
        {
            switch (_muxId)
            {
                case 1:
                    _cfg.WRMuxLabels2.Value = Labels;
                    break;
                case 2:
                    _cfg.WRMuxLabels3.Value = Labels;
                    break;
                default:
                    _cfg.WRMuxLabels1.Value = Labels;
                    break;
            }
            WRMuxControl muxCtrl = AllMux[_muxId];
            muxCtrl.SetLabels(Labels);

            if (muxCtrl.ActRadioButton_1 != null)
                muxCtrl._lblBez.Text = muxCtrl.GetRadioBez();
            _cfg.Save();
        }

        /// <summary>
        /// Uses the same mapping as SetLabels, so every index other than 1 or 2 reads label set 1.
        /// </summary>
        public string[] GetLabels(int _muxId)
        {
            switch (_muxId)
            {
                case 1:
                    {
                        return _cfg.WRMuxLabels2.Value;
                    };
                case 2:
                    {
                        return _cfg.WRMuxLabels3.Value;
                    };
                default:
                    return _cfg.WRMuxLabels1.Value;
            };
        }

        public void RefreshState()
        {
            for (int i = 0; i < AllMux.Length; i++)
            {
                RefreshState(i);
            }
            // The -1 call runs last, so the chain-mode text overwrites any per-tab lblState text
            // set by the loop.
            RefreshState(-1);

            bool bReqest = false;
            foreach (WRMuxControl item in AllMux)
            {
                WRMUX wr = ActiveWRMuxs[(int)item.Reference];
                if (wr != null)
                    bReqest |= wr.MuxCycles.CheckCleaning();
            }

            // The text is only set when cleaning is requested. Otherwise the label is just hidden.
            if (bReqest)
                lblClean.Text = "Mux Contacts should be cleaned";
            lblClean.Visible = bReqest;

            btnClean.Visible = bReqest;

        }

        /// <summary>
        /// With -1, this shows the chain mode. Any mode not handled in the switch leaves lblState
        /// unchanged. For a channel index it sets the tab caption, for example "MUX C!" when C is
        /// assigned but absent, or "Cap Ch2" when unassigned. lblState is touched only when that
        /// tab is the selected one.
        /// </summary>
        public void RefreshState(int i)
        {
            if (i == -1)
            {
                switch (Prov.WRMuxChainMode)
                {
                    case SerialPortWRMUXProvider.eWRMUXMode.WRMUX:
                        lblState.Text = string.Format("Connected to Mux {0}", Prov.WRMuxChain);
                        lblState.ForeColor = Color.Green;
                        break; ;
                    case SerialPortWRMUXProvider.eWRMUXMode.none:
                        lblState.Text = "No Mux connected";
                        lblState.ForeColor = Color.Black;
                        break;
                    case SerialPortWRMUXProvider.eWRMUXMode.WrongAdresses:
                        lblState.ForeColor = Color.Red;
                        lblState.Text = string.Format("Wrong Mux Configuration {0}", Prov.WRMuxChain);
                        break;
                }
          
                return;
            }
            // Indexes at or beyond the number of channels are ignored.
            if (i < AllMux.Length)
            {
                WRMUX wr = ActiveWRMuxs[i];
                WRMuxControl muxctrl = AllMux[i];
                if (wr != null)
                {
                    AllPages[i].Text = "MUX " + wr.cAdr;
                    if (!wr.boolPresent)
                        AllPages[i].Text += "!";
                }
                else
                {
                    AllPages[i].Text = "Cap Ch" + (i + 1).ToString();
                }

                if (wr != null && wr.boolPresent)
                {

                    if (i == tabControl1.SelectedIndex)
                    {
                        lblState.Text = string.Format(MainRes2.Setup_Mux_Online, wr.cAdr);
                        lblState.ForeColor = Color.Green;
                    }
                    muxctrl.FindActiveButton(wr.LastRelConfig);
                }
                else
                {
                    if (i == tabControl1.SelectedIndex)
                    {
                        lblState.Text = MainRes2.Setup_Mux_Offline;
                        lblState.ForeColor = Color.Red;
                    }
                }


                // Mux A gets two TR options plus T3, and other letters get a single TR and T2.
                // Only Bypass is offered when no mux is assigned or the provider counts no muxes.
                if (wr != null && Prov.WRMuxCount != 0)
                {
                    if (wr.cAdr == 'A')
                        muxctrl.DrawAuxRadioButton("TR A:B", "TR A:C", "Bypass", "T2", "T3", "T0");
                    else
                        muxctrl.DrawAuxRadioButton("TR", "", "Bypass", "T2", "", "T0");
                }
                else
                {
                    muxctrl.DrawAuxRadioButton("", "", "Bypass", "", "", "");
                }

                // Clears the caption and relay-code labels. CheckedChange and UpdateCaption fill
                // the caption later.
                muxctrl._lblBez.Text = "";
                muxctrl._lblRelCd.Text = "";
            }
        }

        private int LastTabPage
        {
            get
            {
                // Setup is added last and never removed, so it is always the final page.
                return tabControl1.TabPages.Count - 1;
            }
        }
        /// <summary>
        /// Looks up each assigned letter in the chain string. For example, with chain "AB", channel
        /// 3 set to 'C' shows "Mux C not found". The popup appears once, until ErrorReported is
        /// cleared, and only after Setup is initialized.
        /// </summary>
        private void CheckChain()
        {
            string ls = Prov.WRMuxChain;
            bool error = false;
            foreach (CtrWRMuxOne item in AllCtr)
            {
                if (item.isMux)
                {
                    if (ls.IndexOf(item.MxChar) == -1)
                    {
                        item.isConnected = false;
                        item.Text = string.Format("Mux {0} not found", item.MxChar);
                        error = true;
                    }
                    else
                    {
                        item.isConnected = true;
                        item.Text = "connected ";
                    }
                }
                else
                {
                    item.isConnected = false;
                    item.Text = "";
                }   
            }

            // Stops here during construction, after the per-channel texts are set.
            if (bInit) return;

            Main._this.RefreshWrMuxChain(Prov.WRMuxChainMode, Prov.WRMuxChain);

            if (!Setup.isInitialized) return;
            if (error && !ErrorReported)
            {
                MessageBox2.Show("WRMux Error", "WR Mux Configuration not correct!", MessageBoxButtons.OK);
                ErrorReported = true;
            }
        }
        /// <summary>
        /// Checks only slots 0..2, as last filled by ctrCh_Changed.
        /// </summary>
        public static bool MuxRequired
        {
            get
            {
                return (ActiveWRMuxs[0] != null || ActiveWRMuxs[1] != null || ActiveWRMuxs[2] != null);
            }
        }

        public static bool NoMuxRequired
        {
            get
            {
                return (ActiveWRMuxs[0] == null && ActiveWRMuxs[1] == null && ActiveWRMuxs[2] == null);
            }
        }

        private void btnAuto_Click(object sender, EventArgs e)
        {
            // When the chain is valid, the provider's detected muxes are copied per channel.
            // Otherwise all channels are cleared. Only ctrCh_Changed writes config and
            // ActiveWRMuxs.
            if (Prov.WRMuxChainMode == SerialPortWRMUXProvider.eWRMUXMode.WRMUX)
            {
                ctrCh1.MxChar = Prov.ActiveWRMuxs[0] != null ? Prov.ActiveWRMuxs[0].cAdr : ' ';
                ctrCh2.MxChar = Prov.ActiveWRMuxs[1] != null ? Prov.ActiveWRMuxs[1].cAdr : ' ';
                ctrCh3.MxChar = Prov.ActiveWRMuxs[2] != null ? Prov.ActiveWRMuxs[2].cAdr : ' ';
                return;
            }

            ctrCh1.MxChar = ctrCh2.MxChar = ctrCh3.MxChar = ' ';
        }
        /// <summary>
        /// Static, so MuxRequired and PowerSupplySwitchedOn work without an instance. ctrCh_Changed
        /// fills slots 0..2 per channel, and a null slot means no mux.
        /// </summary>
        public static WRMUX[] ActiveWRMuxs = new WRMUX[4];

        private void lblChain_ParentChanged(object sender, EventArgs e)
        {

        }

        private void btnClean_Click(object sender, EventArgs e)
        {
            Form  frm = new Settings.DebugWRMuxClean();
            frm.ShowDialog();
        }


        /// <summary>
        /// Neue Bezeichnung eines Kanals (Phase und Klemmen aus dem Profil) auf seiner Mux-Seite.
        /// </summary>
        public void UpdateCaption(int Ch, string Phase, string ProfilString)
        {
            if (Ch < 0 || Ch >= AllMux.Length) return;
            // A non-empty profile string wins over the phase. For example, ("L1", "") gives "L1".
            AllMux[Ch]._lblBez.Text = string.IsNullOrEmpty(ProfilString) ? Phase : ProfilString;
        }

        /// <summary>
        /// Reinigungshinweis nach den Schaltspielen der zugeordneten Mux neu bestimmen.
        /// </summary>
        public void RefreshCleanState()
        {
            // Unlike RefreshState, this also clears the text, and it walks all four slots.
            bool bReqest = false;
            foreach (WRMUX wr in ActiveWRMuxs)
                if (wr != null)
                    bReqest |= wr.MuxCycles.CheckCleaning();
            lblClean.Text = bReqest ? "Mux Contacts should be cleaned" : string.Empty;
            lblClean.Visible = btnClean.Visible = bReqest;
        }

        /// <summary>
        /// Das Netzteil schaltet ein: die zugeordneten Mux zählen ein Schaltspiel, ihr Zähler wird
        /// neu gelesen.
        /// </summary>
        public static void PowerSupplySwitchedOn()
        {
            // Only assigned muxes that are present are queried.
            foreach (WRMUX wr in ActiveWRMuxs)
                if (wr != null && wr.boolPresent)
                    wr.QueryMuxCycles();
        }

        private bool _boolErrorReported = false;
        /// <summary>
        /// Set after the popup is shown or when ShowDialog opens, and cleared on every chain
        /// change.
        /// </summary>
        private bool ErrorReported { get { return _boolErrorReported; } set { _boolErrorReported = value; } }
    }
}
