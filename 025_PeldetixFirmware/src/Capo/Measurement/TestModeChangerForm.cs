/*
 * Shows a tabbed pop-up for choosing a measurement setup: a single test mode, a transformer
 * sequence, a multi-setup list, an excitation-current sequence or an interference-suppression
 * mode. The constructor builds the fixed item lists, creates the controls, attaches one OnSelect
 * handler per selector and can preselect a page and entry. Each handler stores its result in
 * SelectedItem, records the choice in LastPressedMode as page index times 100 plus entry index,
 * and sets DialogResult to OK. SelectTestMode reads the same encoding back, so callers can pass a
 * stored LastPressedMode as StartMode to reopen on the earlier choice.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Peldetix.Library.CTD;
using Peldetix.Library.CTD.Devices;
using Peldetix.Library.CE.Misc;
using Peldetix.Library.CE.Forms;
using System.Collections.Generic;


namespace Peldetix.Firmware.Capo.Measurement
{
    public class TestModeChangerForm : PopUpForm
    {
        /// <summary>
        /// Result read by the caller after a handler fires; it is a CapoTestSetupGrp for the
        /// Xformer, Multi and Iexci pages and the bare setup for the Select page.
        /// </summary>
        public ICaption SelectedItem;

        /// <summary>
        /// Encoded as page*100 + entry index, with page numbers as in eTestMode: for example 0..6
        /// on Select, 102 for the third Xformer entry, 200 for Multi, 305 for the last Iexci entry.
        /// </summary>
        public int LastPressedMode;

        /// <summary>
        /// Entries for the Xformer page and the Iexci page, in display order; their positions
        /// become the indices encoded in LastPressedMode.
        /// </summary>
        Settings.uctlTestModeSelector.Item[] arr_TestSeq_Txx;
        Settings.uctlTestModeSelector.Item[] arr_TestSeq_Iex_Yn_I1;

        Settings.uctlTestModeSelector.Item TestSeq_T2_HV;
        Settings.uctlTestModeSelector.Item TestSeq_T2_LV;
        Settings.uctlTestModeSelector.Item TestSeq_T3_HV;
        Settings.uctlTestModeSelector.Item TestSeq_T3_LV;
        Settings.uctlTestModeSelector.Item TestSeq_T3_TV;
        Settings.uctlTestModeSelector.Item TestSeq_Iex_Yn_I1;
        Settings.uctlTestModeSelector.Item TestSeq_Iex_Yn_I2;
        Settings.uctlTestModeSelector.Item TestSeq_Iex_Yn_I3;
        Settings.uctlTestModeSelector.Item TestSeq_Iex_D_I1;
        Settings.uctlTestModeSelector.Item TestSeq_Iex_D_I2;
        Settings.uctlTestModeSelector.Item TestSeq_Iex_D_I3;

        private IContainer components;
        private TabControl tabControl1;
        private TabPage tpgTestMode;
        private TabPage tpgXformer;
        private Settings.uctlTestModeSelector ucTrafoSel;
        private Settings.uctlTestModeSelector ucTestModeSel;
        private TabPage tpgMulti;
        private Settings.uctlSetupListMode ucMulti;
        private TabPage tpgExci;
        private Settings.uctlTestModeSelector ucIexci;
        private TabPage tpgIntSupp;
        private Settings.uctlTestModeInterferenceSuppressionSelector uctlTestModeIntSuppression;

        public TestModeChangerForm(int StartMode)
        {
            // Each transformer entry tags its item with a three-step sequence; the label of each
            // step names what is measured in that mode.
            TestSeq_T2_HV = new Settings.uctlTestModeSelector.Item("HL  HV",
                                "2 Wdg HV (CH+CHL,CH,CHL)", "Img_T2_HV.png", 
                                         new TestModeSeq() { Name = "HL HV",  
                                             Seq = new List<Combi>(new Combi[]{
                                                 new Combi(Capo25.Mode_GSTg_B, "CH+CHL"), 
                                                 new Combi(Capo25.Mode_GSTgAB, "CH"),  
                                                 new Combi(Capo25.Mode_UST_A_, "CHL")})}
                                        );
            TestSeq_T2_LV = new Settings.uctlTestModeSelector.Item("HL  LV",
                                "2 Wdg LV (CL+CHL,CL,CHL)", "Img_T2_LV.png",
                                         new TestModeSeq() { Name = "HL LV",  
                                             Seq = new List<Combi>(new Combi[]{new Combi(Capo25.Mode_GSTg_B, "CL+CHL"), 
                                                 new Combi(Capo25.Mode_GSTgAB, "CL"), 
                                                 new Combi(Capo25.Mode_UST_A_, "CHL")})}
                                        );
            TestSeq_T3_HV = new Settings.uctlTestModeSelector.Item("HLT  HV",
                                "3 Wdg HV (CH+CHL,CH,CHL)", "Img_T3_HV.png",
                                         new TestModeSeq() { Name = "HLT HV",  
                                             Seq = new List<Combi>(new Combi[]{
                                                 new Combi(Capo25.Mode_GSTg_B, "CH+CHL"), 
                                                 new Combi(Capo25.Mode_GSTgAB, "CH"), 
                                                 new Combi(Capo25.Mode_UST_A_, "CHL")})}
                                        );
            // Unlike the other transformer entries, this one steps through GSTgA_ and UST__B
            // rather than GSTg_B and UST_A_.
            TestSeq_T3_LV = new Settings.uctlTestModeSelector.Item("HLT  LV",
                                "3 Wdg LV (CL+CLT,CL,CLT)", "Img_T3_LV.png",
                                         new TestModeSeq() { Name = "HLT LV", 
                                             Seq = new List<Combi>(new Combi[]{new Combi(Capo25.Mode_GSTgA_, "CL+CLT"), 
                                                 new Combi(Capo25.Mode_GSTgAB, "CL"), 
                                                 new Combi(Capo25.Mode_UST__B, "CLT")})}
                                        );
            TestSeq_T3_TV = new Settings.uctlTestModeSelector.Item("HLT  TV",
                                "3 Wdg TV (CT+CHT,CT,CHT)", "Img_T3_TV.png",
                                         new TestModeSeq() { Name = "HLT TV", 
                                             Seq = new List<Combi>(new Combi[]{
                                                 new Combi(Capo25.Mode_GSTg_B, "CT+CHT"),
                                                 new Combi(Capo25.Mode_GSTgAB, "CT"), 
                                                 new Combi(Capo25.Mode_UST_A_, "CHT")})}
                                        );
            // The six excitation entries are one-step sequences, all in Mode_UST_A_; they differ
            // only in label, name and image.
            TestSeq_Iex_Yn_I1 = new Settings.uctlTestModeSelector.Item("Yn I10",
                                "Iexci I10  (UST A)", "Img_Exci_YN_I1.png", 
                                         new TestModeSeq() { Name = "Yn I10", 
                                             Seq = new List<Combi>(new Combi[]{new Combi(Capo25.Mode_UST_A_,"Iexci 10")})}
                                        );
            TestSeq_Iex_Yn_I2 = new Settings.uctlTestModeSelector.Item("Yn I20",
                                "Iexci I20  (UST A)", "Img_Exci_YN_I2.png",
                                         new TestModeSeq() { Name = "Yn I20", 
                                             Seq = new List<Combi>(new Combi[]{new Combi(Capo25.Mode_UST_A_,"Iexci 20")})}
                                        );
            TestSeq_Iex_Yn_I3 = new Settings.uctlTestModeSelector.Item("Yn I30",
                                "Iexci I30  (UST A)", "Img_Exci_YN_I3.png",
                                         new TestModeSeq() { Name = "Yn I30", 
                                             Seq = new List<Combi>(new Combi[]{new Combi(Capo25.Mode_UST_A_,"Iexci 30")})}
                                        );
            TestSeq_Iex_D_I1 = new Settings.uctlTestModeSelector.Item("D I12",
                                "Iexci I12  (UST A)", "Img_Exci_D_I1.png", 
                                         new TestModeSeq() { Name = "D I12", 
                                             Seq = new List<Combi>(new Combi[]{new Combi(Capo25.Mode_UST_A_, "Iexci 12")})}
                                        );
            TestSeq_Iex_D_I2 = new Settings.uctlTestModeSelector.Item("D I23",
                                "Iexci I23  (UST A)", "Img_Exci_D_I2.png", 
                                         new TestModeSeq() { Name = "D I23", 
                                             Seq = new List<Combi>(new Combi[]{new Combi(Capo25.Mode_UST_A_, "Iexci 23")})}
                                        );
            TestSeq_Iex_D_I3 = new Settings.uctlTestModeSelector.Item("D I31",
                                "Iexci I31  (UST A)", "Img_Exci_D_I3.png", 
                                         new TestModeSeq() { Name = "D I31", 
                                             Seq = new List<Combi>(new Combi[]{new Combi(Capo25.Mode_UST_A_, "Iexci 31")})}
                                        );
            // Controls exist only after this call, so the page captions and the Load calls below
            // must follow it.
            InitializeComponent();
            {
                // These override four of the captions set in InitializeComponent; the Suppression
                // page keeps its designer text.
                this.tpgMulti.Text = "Multi";
                tpgXformer.Text = "Xfrmr";
                tpgTestMode.Text = "Select";
                this.tpgExci.Text = "Iexci";
            }
            tabControl1.SelectedIndex = 0;

            // Both arrays must be filled before LoadTrafoModes and LoadIExciModes hand them to the
            // selectors.
            arr_TestSeq_Txx = new Settings.uctlTestModeSelector.Item[] { 
                TestSeq_T2_HV, TestSeq_T2_LV, TestSeq_T3_HV, TestSeq_T3_LV, TestSeq_T3_TV };
            arr_TestSeq_Iex_Yn_I1 = new Settings.uctlTestModeSelector.Item[] { 
                TestSeq_Iex_Yn_I1, TestSeq_Iex_Yn_I2,  TestSeq_Iex_Yn_I3, 
                TestSeq_Iex_D_I1, TestSeq_Iex_D_I2, TestSeq_Iex_D_I3};
            LoadTrafoModes();
            LoadTestModeSel();
            LoadMultiModeSel();
            LoadIExciModes();
            LoadInterferenceModes();

            // Cleared before any preselection so it holds a value only if a handler sets one.
            SelectedItem = null;
            // A negative StartMode skips preselection and leaves the first page shown.
            if (StartMode >= 0)
                SelectTestMode(StartMode);
        }

        /// <summary>
        /// Each time the form becomes active, the Xformer, Multi and Iexci selectors are disabled
        /// while the device reports high voltage. The Select and Suppression selectors are not
        /// touched.
        /// </summary>
        protected override void OnActivated(EventArgs e)
        {
            if (this.ucIexci != null) this.ucIexci.Enabled = !DeviceControlDev.GetInstance().ActState.isHighVolt();
            if (this.ucMulti != null) this.ucMulti.Enabled = !DeviceControlDev.GetInstance().ActState.isHighVolt();
            if (this.ucTrafoSel != null) this.ucTrafoSel.Enabled = !DeviceControlDev.GetInstance().ActState.isHighVolt();
            base.OnActivated(e);
        }

        /// <summary>
        /// Decodes a LastPressedMode value. For example 302 gives page 3 (Iexci) and entry 2. The
        /// tab switch is skipped when the page number is past the last tab. Multi does not take an
        /// entry index: its OK handler is called directly. A page number of 4 only switches the
        /// tab, and 5 or more matches no case.
        /// </summary>
        public void SelectTestMode(int testmode)
        {
            int Tpg_No = testmode / 100;
            if (Tpg_No < tabControl1.TabPages.Count)
                tabControl1.SelectedIndex = Tpg_No;

            switch ((eTestMode)Tpg_No)
            {
                case TestModeChangerForm.eTestMode.Iexci:
                    ucIexci.SelectedIndex = testmode % 100;
                    break;
                case TestModeChangerForm.eTestMode.Multi:
                    ucMulti.btnOk_Click(null, null);
                    break;
                case TestModeChangerForm.eTestMode.TestMode:
                    ucTestModeSel.SelectedIndex = testmode % 100;
                    break;
                case TestModeChangerForm.eTestMode.TrafoSel:
                    ucTrafoSel.SelectedIndex = testmode % 100;
                    break;
            }

        }

        /// <summary>
        /// Values match the order in which InitializeComponent adds the tab pages, so a page number
        /// doubles as a tab index.
        /// </summary>
        enum eTestMode
        {
            TestMode = 0,
            TrafoSel = 1,
            Multi = 2,
            Iexci = 3,
            IntSupp = 4
        }

        /// <summary>
        /// The handler wraps the chosen entry's three-step sequence in a group tagged with the
        /// Trafo sweep mode and reports 100 plus the entry index.
        /// </summary>
        private void LoadTrafoModes()
        {
            this.ucTrafoSel.LoadData(arr_TestSeq_Txx, 0, "");
            this.ucTrafoSel.OnSelect += new EventHandler(
                delegate(Object s, EventArgs e)
                {
                    var ucTrafoSelItem = ucTrafoSel.SelectedItem;
                    // The Tag cast relies on every entry having been built with a TestModeSeq tag,
                    // as all the constructor entries are.
                    SelectedItem = new CapoTestSetupGrp(ucTrafoSelItem.ShortName, "", CapoSweepMode.eCapoSweepMode.Trafo, (ucTrafoSelItem.Tag as TestModeSeq).Seq);
                    this.DialogResult = DialogResult.OK;
                    LastPressedMode = 100 + ucTrafoSel.SelectedIndex;
                }
             );
        }

 

        /// <summary>
        /// The handler builds a group tagged IExciYN for every entry, including the three "D" ones,
        /// and reports 300 plus the entry index.
        /// </summary>
        private void LoadIExciModes()
        {
            this.ucIexci.LoadData(arr_TestSeq_Iex_Yn_I1, 0, "");
            this.ucIexci.OnSelect += new EventHandler(
                delegate(Object s, EventArgs e)
                {
                    var ucIexciItem = ucIexci.SelectedItem;
                    SelectedItem = new CapoTestSetupGrp(ucIexciItem.ShortName, "", CapoSweepMode.eCapoSweepMode.IExciYN, (ucIexciItem.Tag as TestModeSeq).Seq);
                    this.DialogResult = DialogResult.OK;
                    LastPressedMode = 300 + ucIexci.SelectedIndex;
                }
             );
        }

        /// <summary>
        /// The mode list comes from the suppression selector's own static AllIFSModes.
        /// </summary>
        private void LoadInterferenceModes()
        {
            this.uctlTestModeIntSuppression.LoadData(Settings.uctlTestModeInterferenceSuppressionSelector.AllIFSModes, 0, "Interference Suppression");
            this.uctlTestModeIntSuppression.OnSelect += new EventHandler(
                delegate(Object s, EventArgs e)
                {
                    // This handler sets only DialogResult; SelectedItem and LastPressedMode keep
                    // whatever values they already had.
                    var ucTTestModeIntSuppression = uctlTestModeIntSuppression.SelectedItem;
                    this.DialogResult = DialogResult.OK;
                }
             );
        }


        /// <summary>
        /// Wraps one setup as a one-step sequence. The short name is the setup's caption, and the
        /// long text is Title, or the caption when Title is null, as in every call here.
        /// </summary>
        Settings.uctlTestModeSelector.Item MkItem(CapoTestSetup setup, string Img, string Title)
        {
            string Name = setup.Caption;
            string NameEx = Title == null ? setup.Caption : Title;
            string ImgFilePath = Img;
            return new Settings.uctlTestModeSelector.Item(Name, NameEx,  ImgFilePath,
                                   new TestModeSeq() { Name = setup.Caption, 
                                       Seq = new List<Combi>(new Combi[]{new Combi(setup)})}
                           );
        }

        /// <summary>
        /// The order of these seven entries fixes the indices 0..6 that LastPressedMode records for
        /// this page.
        /// </summary>
        private void LoadTestModeSel()
        {

            List<Settings.uctlTestModeSelector.Item> setups = new List<Settings.uctlTestModeSelector.Item>();
            setups.Add(MkItem(Capo25.Mode_UST_A_, "img_TestMode_A__.png", null));
            setups.Add(MkItem(Capo25.Mode_UST__B, "img_TestMode__B_.png", null));
            setups.Add(MkItem(Capo25.Mode_UST_AB, "img_TestMode_AB_.png", null));
            setups.Add(MkItem(Capo25.Mode_GSTgA_, "img_TestMode__BE.png", null));
            setups.Add(MkItem(Capo25.Mode_GSTg_B, "img_TestMode_A_E.png", null));
            setups.Add(MkItem(Capo25.Mode_GSTgAB, "img_TestMode___E.png", null));
            setups.Add(MkItem(Capo25.Mode_GST_AB, "img_TestMode_ABE.png", null));
            this.ucTestModeSel.LoadData(setups.ToArray(), 0, "");
            this.ucTestModeSel.OnSelect += new EventHandler(
                delegate(Object s, EventArgs e)
                {
                    var ucTestModeSelItem = ucTestModeSel.SelectedItem;
                    TestModeSeq seq = ucTestModeSelItem.Tag as TestModeSeq;
                    // Unwraps the single step back to its setup, so this page yields a plain setup
                    // rather than a group.
                    SelectedItem = seq.Seq[0].setup;
                    this.DialogResult = DialogResult.OK;
                    LastPressedMode = ucTestModeSel.SelectedIndex;
                }
                 );
        }

        /// <summary>
        /// The Multi page is not given data here; its handler builds the group from the control's
        /// SelectedValues and always reports 200.
        /// </summary>
        private void LoadMultiModeSel()
        {
            this.ucMulti.OnSelect += new EventHandler(
                delegate(Object s, EventArgs e)
                {
                    // The caption is the first ';'-separated part plus "...": "A;B;C" gives
                    // "A...", and a value with no ';' is used whole.
                    string Name = ucMulti.CfgValues.Value.Split(';')[0] + "...";
                    SelectedItem = new CapoTestSetupGrp(Name, "", CapoSweepMode.eCapoSweepMode.Trafo, ucMulti.SelectedValues);
                    LastPressedMode = 200;
                    this.DialogResult = DialogResult.OK;
                }
              );
        }

        /// <summary>
        /// Disposes the designer container along with the form when disposing explicitly.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Adds the five tab pages in the order Select, Xformer, Multi, Iexci, Suppression, giving
        /// them indices 0 to 4 as eTestMode expects. Every selector fills its page at the same
        /// size.
        /// </summary>
        private void InitializeComponent()
        {
            this.tabControl1 = new TabControl();
            this.tpgTestMode = new TabPage();
            this.ucTestModeSel = new Settings.uctlTestModeSelector();
            this.tpgXformer = new TabPage();
            this.ucTrafoSel = new Settings.uctlTestModeSelector();
            this.tpgMulti = new TabPage();
            this.ucMulti = new Settings.uctlSetupListMode();
            this.tpgExci = new TabPage();
            this.ucIexci = new Settings.uctlTestModeSelector();
            this.tpgIntSupp = new TabPage();
            this.uctlTestModeIntSuppression = new Settings.uctlTestModeInterferenceSuppressionSelector();
            this.tabControl1.SuspendLayout();
            this.tpgTestMode.SuspendLayout();
            this.tpgXformer.SuspendLayout();
            this.tpgMulti.SuspendLayout();
            this.tpgExci.SuspendLayout();
            this.tpgIntSupp.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tpgTestMode);
            this.tabControl1.Controls.Add(this.tpgXformer);
            this.tabControl1.Controls.Add(this.tpgMulti);
            this.tabControl1.Controls.Add(this.tpgExci);
            this.tabControl1.Controls.Add(this.tpgIntSupp);
            this.tabControl1.Location = new Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new Size(295, 192);
            this.tabControl1.TabIndex = 1;
            // 
            // tpgTestMode
            // 
            this.tpgTestMode.Controls.Add(this.ucTestModeSel);
            this.tpgTestMode.Location = new Point(4, 25);
            this.tpgTestMode.Name = "tpgTestMode";
            this.tpgTestMode.Size = new Size(287, 163);
            this.tpgTestMode.Text = "Trafo";
            // 
            // ucTestModeSel
            // 
            this.ucTestModeSel.Location = new Point(-2, -2);
            this.ucTestModeSel.Name = "ucTestModeSel";
            this.ucTestModeSel.Size = new Size(291, 167);
            this.ucTestModeSel.TabIndex = 1;
            // 
            // tpgXformer
            // 
            this.tpgXformer.Controls.Add(this.ucTrafoSel);
            this.tpgXformer.Location = new Point(4, 25);
            this.tpgXformer.Name = "tpgXformer";
            this.tpgXformer.Size = new Size(287, 163);
            this.tpgXformer.Text = "Xformer";
            // 
            // ucTrafoSel
            // 
            this.ucTrafoSel.Location = new Point(-2, -2);
            this.ucTrafoSel.Name = "ucTrafoSel";
            this.ucTrafoSel.Size = new Size(291, 167);
            this.ucTrafoSel.TabIndex = 0;
            // 
            // tpgMulti
            // 
            this.tpgMulti.Controls.Add(this.ucMulti);
            this.tpgMulti.Location = new Point(4, 25);
            this.tpgMulti.Name = "tpgMulti";
            this.tpgMulti.Size = new Size(287, 163);
            this.tpgMulti.Text = "Multi";
            // 
            // ucMulti
            // 
            this.ucMulti.Location = new Point(-2, -2);
            this.ucMulti.Name = "ucMulti";
            this.ucMulti.Size = new Size(291, 167);
            this.ucMulti.TabIndex = 2;
            // 
            // tpgExci
            // 
            this.tpgExci.Controls.Add(this.ucIexci);
            this.tpgExci.Location = new Point(4, 25);
            this.tpgExci.Name = "tpgExci";
            this.tpgExci.Size = new Size(287, 163);
            this.tpgExci.Text = "IExci";
            // 
            // ucIexci
            // 
            this.ucIexci.Location = new Point(-2, -2);
            this.ucIexci.Name = "ucIexci";
            this.ucIexci.Size = new Size(291, 167);
            this.ucIexci.TabIndex = 1;
            // 
            // tpgIntSupp
            // 
            this.tpgIntSupp.Controls.Add(this.uctlTestModeIntSuppression);
            this.tpgIntSupp.Location = new Point(4, 25);
            this.tpgIntSupp.Name = "tpgIntSupp";
            this.tpgIntSupp.Size = new Size(287, 163);
            this.tpgIntSupp.Text = "Suppression";
            // 
            // uctlTestModeIntSuppression
            // 
            this.uctlTestModeIntSuppression.Location = new Point(-2, -2);
            this.uctlTestModeIntSuppression.Name = "uctlTestModeIntSuppression";
            this.uctlTestModeIntSuppression.Size = new Size(291, 167);
            this.uctlTestModeIntSuppression.TabIndex = 2;
            // 
            // TestModeChangerForm
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new Size(298, 195);
            this.Controls.Add(this.tabControl1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TestModeChangerForm";
            this.Text = "VoltageChangerForm";
            this.tabControl1.ResumeLayout(false);
            this.tpgTestMode.ResumeLayout(false);
            this.tpgXformer.ResumeLayout(false);
            this.tpgMulti.ResumeLayout(false);
            this.tpgExci.ResumeLayout(false);
            this.tpgIntSupp.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Tag stored on each selector item: a display name plus the ordered steps to run.
        /// </summary>
        public class TestModeSeq
        {
            public string Name;
            public List<Combi> Seq;

            /// <summary>
            /// Returns Name so that any control displaying the object shows that name.
            /// </summary>
            public override string ToString()
            {
                return Name;
            }
        }

    }
}
