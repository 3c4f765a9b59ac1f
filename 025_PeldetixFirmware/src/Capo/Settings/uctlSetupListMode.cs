/*
 * Lets the user keep ten test mode lists and pick one of them. The combo box index is stored in
 * SweepSelect, and CfgValues reads that index again on every access, so viewing, Add, Delete and
 * Select all act on whichever list is chosen at that moment. Add and Delete parse the stored
 * string, change the parsed list, write it back and then refill the list box. Select raises
 * OnSelect and then saves the whole configuration.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Peldetix.Firmware.Res;
using Peldetix.Library.CE.Settings;
using Peldetix.Library.CTD.Devices;

namespace Peldetix.Firmware.Capo.Settings
{
    /// <summary>
    /// Settings list for the ten test mode sequences (Multi tab of the test mode dialog): each list
    /// is a ';'-separated string of test mode hashes (e.g. "USTA;USTB;USTB;USTA"). Select hands the
    /// chosen list on as a sequence of setups.
    /// </summary>
    public class uctlSetupListMode : UserControl
    {
        private Button btnRemove;
        private Button btnAdd;
        private ListBox lbxVals;
        private Label lblCapTable;
        private Panel panel1;
        private Panel panel2;
        private ComboBox cbxNormalize;
        private Button btnOk;

        public event EventHandler OnSelect;

        private CfgString[] Lists;
        private CfgInt32 SweepSelect;

        private void InitializeComponent()
        {
            this.panel1 = new Panel();
            this.panel2 = new Panel();
            this.lblCapTable = new Label();
            this.lbxVals = new ListBox();
            this.btnAdd = new Button();
            this.btnRemove = new Button();
            this.cbxNormalize = new ComboBox();
            this.btnOk = new Button();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            base.SuspendLayout();
            this.panel1.BackColor = Color.Black;
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Location = new Point(97, 10);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(99, 22);
            this.panel2.BackColor = Color.Blue;
            this.panel2.Controls.Add(this.lblCapTable);
            this.panel2.Location = new Point(1, 1);
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(120, 20);
            this.lblCapTable.Font = new Font("Tahoma", 10f, FontStyle.Bold);
            this.lblCapTable.ForeColor = SystemColors.ActiveCaptionText;
            this.lblCapTable.Location = new Point(3, 2);
            this.lblCapTable.Name = "lblCapTable";
            this.lblCapTable.Size = new Size(95, 17);
            this.lblCapTable.Text = "Mode";
            this.lbxVals.Location = new Point(97, 31);
            this.lbxVals.Name = "lbxVals";
            this.lbxVals.Size = new Size(99, 130);
            this.lbxVals.TabIndex = 73;
            this.btnAdd.Location = new Point(10, 48);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new Size(82, 25);
            this.btnAdd.TabStop = false;
            this.btnAdd.Text = "Add";
            this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
            this.btnRemove.Location = new Point(10, 79);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new Size(82, 25);
            this.btnRemove.TabStop = false;
            this.btnRemove.Text = "Delete";
            this.btnRemove.Click += new EventHandler(this.btnRemove_Click);
            this.cbxNormalize.Location = new Point(10, 10);
            this.cbxNormalize.Name = "cbxNormalize";
            this.cbxNormalize.Size = new Size(82, 23);
            this.btnOk.Location = new Point(207, 136);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(72, 25);
            this.btnOk.TabStop = false;
            this.btnOk.Text = "Select";
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            base.AutoScaleDimensions = new SizeF(96f, 96f);
            base.AutoScaleMode = AutoScaleMode.Dpi;
            base.Controls.Add(this.btnOk);
            base.Controls.Add(this.cbxNormalize);
            base.Controls.Add(this.panel1);
            base.Controls.Add(this.lbxVals);
            base.Controls.Add(this.btnAdd);
            base.Controls.Add(this.btnRemove);
            base.Name = "uctlSetupListMode";
            base.Size = new Size(291, 167);
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            base.ResumeLayout(false);
        }

        public uctlSetupListMode()
        {
            InitializeComponent();
            btnAdd.Text = Res.MainResMB.MB_btnAdd;
            btnRemove.Text = Res.MainResMB.MB_btnDelete;
            btnOk.Text = MainRes.MB_btnSelect;

            Config cfg = Config.GetInstance;
            Lists = new CfgString[] { cfg.ModeSweepValues0, cfg.ModeSweepValues1, cfg.ModeSweepValues2, cfg.ModeSweepValues3, cfg.ModeSweepValues4,
                                      cfg.ModeSweepValues5, cfg.ModeSweepValues6, cfg.ModeSweepValues7, cfg.ModeSweepValues8, cfg.ModeSweepValues9 };
            SweepSelect = cfg.ModeSweepSelect;
            for (int i = 0; i < Lists.Length; i++)
                cbxNormalize.Items.Add("List" + (i + 1));
            // Only the upper bound is clamped here, so a stored value of 12 shows as List10.
            cbxNormalize.SelectedIndex = Math.Min(Lists.Length - 1, SweepSelect.Value);
            // The handler is attached after the initial index is set, so setting that index
            // neither writes SweepSelect back nor triggers an extra reload.
            cbxNormalize.SelectedIndexChanged += delegate(object s, EventArgs e)
            {
                SweepSelect.Value = cbxNormalize.SelectedIndex;
                ReloadValues();
            };
            ReloadValues();
        }

        /// <summary>
        /// The selected list as stored text.
        /// </summary>
        public CfgString CfgValues
        {
            // The index is clamped on both sides, so any stored value still maps to one of the ten
            // lists: -1 gives List1 and 15 gives List10.
            get { return Lists[Math.Max(0, Math.Min(Lists.Length - 1, SweepSelect.Value))]; }
        }

        /// <summary>
        /// The selected list as a sequence of setups; unknown entries are left out.
        /// </summary>
        public List<Combi> SelectedValues
        {
            get { return CapoTestSetup.Parse(CfgValues.Value).Select(s => new Combi(s)).ToList(); }
        }

        private void ReloadValues()
        {
            lbxVals.Items.Clear();
            foreach (var s in CapoTestSetup.Parse(CfgValues.Value))
                lbxVals.Items.Add(s.Caption);
            // An empty list disables Select, so the button cannot hand on an empty sequence.
            btnOk.Enabled = lbxVals.Items.Count > 0;
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            CapoTestSetup[] modes = Capo25._GetAllTestModes;
            int i = Peldetix.Library.CE.Forms.PopUpButtons.ShowForm(Config.GetInstance, MainRes.SetupTextEditorAddValue, modes.Select(m => m.Caption).ToArray());
            // Any index outside the captions array leaves the list unchanged.
            if (i < 0 || i >= modes.Length)
                return;
            var list = CapoTestSetup.Parse(CfgValues.Value);
            list.Add(modes[i]);
            CfgValues.Value = CapoTestSetup.ToString(list);
            ReloadValues();
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            // List box rows are filled in order from the same Parse result, so row i is entry i of
            // the parsed list.
            int i = lbxVals.SelectedIndex;
            if (i < 0)
                return;
            var list = CapoTestSetup.Parse(CfgValues.Value);
            list.RemoveAt(i);
            CfgValues.Value = CapoTestSetup.ToString(list);
            ReloadValues();
        }

        /// <summary>
        /// Public: the test mode dialog replays it for a stored Multi selection.
        /// </summary>
        public void btnOk_Click(object sender, EventArgs e)
        {
            if (OnSelect != null)
            {
                OnSelect(this, EventArgs.Empty);
            }
            // Add and Delete only set Value, and this save also stores the chosen list index.
            // Config changes are written only when Select runs.
            Peldetix.Library.CE.Settings.Config._config.Save();
        }
    }
}
