/*
 * Lets the user pick one of several named float lists and edit its values. LoadData binds the
 * lists and a CfgInt32 holding the selected index. The combo box writes that index, and the
 * CfgInt32's change notification reloads the list box through ReloadValues. Values are kept in a
 * SortedList keyed by the float, so they stay ascending and unique, and adding or deleting writes
 * them back to the selected CfgFloatDynArr.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Peldetix.Firmware.Res;

using Peldetix.Library.CE.Settings;

namespace Peldetix.Firmware.Capo.Settings
{
    public class uctlSetupList : UserControl
    {
        private IContainer components;
        private Button btnRemove;
        private Button btnAdd;
        private ListBox lbxVals;
        private Label lblCapTable;
        private Panel panel1;
        private Panel panel2;
        private ComboBox cbxNormalize;
        private Button btnOk;

        public event EventHandler OnSelect;

        /// <summary>
        /// Detaches from SweepSelect so the configuration object no longer calls into this control
        /// once it is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            if (disposing && SweepSelect != null)
            {
                SweepSelect.OnChange -= new delOnChange(SweepSelect_OnChange);
            }
            base.Dispose(disposing);
        }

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
            this.lblCapTable.Text = "Ix [A]";
            this.lbxVals.DisplayMember = "Value";
            this.lbxVals.Location = new Point(97, 31);
            this.lbxVals.Name = "lbxVals";
            this.lbxVals.Size = new Size(99, 130);
            this.lbxVals.TabIndex = 73;
            this.lbxVals.ValueMember = "Key";
            this.btnAdd.Location = new Point(10, 48);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new Size(82, 25);
            this.btnAdd.TabIndex = 64;
            this.btnAdd.TabStop = false;
            this.btnAdd.Text = "Add";
            this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
            this.btnRemove.Location = new Point(10, 79);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new Size(82, 25);
            this.btnRemove.TabIndex = 65;
            this.btnRemove.TabStop = false;
            this.btnRemove.Text = "Delete";
            this.btnRemove.Click += new EventHandler(this.btnRemove_Click);
            this.cbxNormalize.Location = new Point(10, 10);
            this.cbxNormalize.Name = "cbxNormalize";
            this.cbxNormalize.Size = new Size(82, 23);
            this.cbxNormalize.TabIndex = 76;
            this.btnOk.Location = new Point(207, 136);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(72, 25);
            this.btnOk.TabIndex = 78;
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
            base.Name = "uctlSetupList";
            base.Size = new Size(291, 167);
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            base.ResumeLayout(false);
        }

        public string LabelCapTable
        {
            get
            {
                return lblCapTable.Text;
            }
            set
            {
                lblCapTable.Text = value;
            }
        }

        /// <summary>
        /// Pairs a display name with one float-array setting; ToString returns the name, which is
        /// what the combo box shows.
        /// </summary>
        public class Item
        {
            public string Name;
            public CfgFloatDynArr List;
            public Item(string name, CfgFloatDynArr list)
            {
                Name = name;
                List = list;
            }

            public override string ToString()
            {
                return Name;
            }
        }

        public uctlSetupList.Item[] SweepValues;
        public CfgInt32 SweepSelect;

        /// <summary>
        /// Key is the value and Value its formatted text; keys stay sorted, and Add throws on a key
        /// that is already present.
        /// </summary>
        private SortedList<float, string> slValues = new SortedList<float, string>();

        #region Data Handling

        public uctlSetupList()
        {
            InitializeComponent();
            btnAdd.Text = Res.MainResMB.MB_btnAdd;
            btnRemove.Text = Res.MainResMB.MB_btnDelete;
            btnOk.Text = MainRes.MB_btnSelect;
            cbxNormalize.SelectedIndexChanged += new EventHandler(cbxNormalize_SelectedIndexChanged);
        }

        /// <summary>
        /// Index -1 (no selection) is written through as well; SweepSelect must already be set,
        /// which LoadData does before it touches the combo box.
        /// </summary>
        void cbxNormalize_SelectedIndexChanged(object sender, EventArgs e)
        {
            SweepSelect.Value = (Int32)cbxNormalize.SelectedIndex;
        }

        ~uctlSetupList()
        {
            if (SweepSelect != null)
            {
                SweepSelect.OnChange -= new delOnChange(SweepSelect_OnChange);
            }
        }

        public void LoadData(Item[] List, CfgInt32 Selection, string Label)
        {
            SweepSelect = Selection;
            // Clamps the stored index to the last list, e.g. three lists and a stored 5 give 2; an
            // empty array gives -1, which ReloadValues and ControlsRefresh treat as no selection.
            SweepSelect.Value = Math.Min(List.Length - 1, SweepSelect.Value);
            SweepValues = List;
            LabelCapTable = Label;
            cbxNormalize.Items.Clear();
            foreach (var item in SweepValues)
            {
                cbxNormalize.Items.Add(item);
            }
            cbxNormalize.SelectedIndex = SweepSelect.Value;
            // Removing before adding keeps a single subscription when LoadData is called again
            // with the same setting.
            SweepSelect.OnChange -= new delOnChange(SweepSelect_OnChange);
            SweepSelect.OnChange += new delOnChange(SweepSelect_OnChange);
            SweepSelect.FireOnChange(true);
        }

        private void SweepSelect_OnChange(Peldetix.Library.CE.Settings.Cfg cfg)
        {
            // Any change coming from SweepSelect disables editing, but ReloadValues then
            // re-enables all controls through ControlsRefresh while a list is selected.
            bool enable = !(cfg == SweepSelect);
            btnAdd.Enabled = btnRemove.Enabled = lbxVals.Enabled = lblCapTable.Enabled = enable;
            ReloadValues();
        }

        public CfgFloatDynArr CfgValues
        {
            get
            {
                // Reads the list at the selected index, so SweepSelect.Value must lie in
                // 0..SweepValues.Length-1.
                return SweepValues[SweepSelect.Value].List;
            }
        }

        /// <summary>
        /// Rounds to a whole number, e.g. 12.6 shows as 13; subclasses can override this for other
        /// formats.
        /// </summary>
        public virtual string FormatValue(float x)
        {
            return x.ToString("F0");
        }

        /// <summary>
        /// NaN makes btnAdd_Click add nothing, so values can only be added by a subclass that
        /// overrides this to return the entered number.
        /// </summary>
        public virtual float TextEditor()
        {
            return float.NaN;
        }

        public void ReloadValues()
        {
            slValues.Clear();
            // Sorting and Distinct come first because SortedList.Add throws on duplicates, e.g.
            // {5, 2, 5} loads as 2 and 5.
            if (SweepSelect.Value >= 0)
                CfgValues.Value.OrderBy(x => x).Distinct().ToList().ForEach(x =>
            {
                slValues.Add(x, FormatValue(x));
            });

            lbxVals.DataSource = slValues.ToList();
            btnOk.Enabled = (slValues.Count() > 0);

            ControlsRefresh();
        }

        public void RefreshPanelColors()
        {
        }

        public void UpdateConfig()
        {
            CfgValues.Value = slValues.Select(x => x.Key).ToArray();
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            float v = TextEditor();
            // NaN means nothing was entered and 0 is rejected; a value already listed is kept
            // once, but the config is still rewritten.
            if (float.IsNaN(v) || v == 0)
                return;
            if (!slValues.Keys.Contains(v))
            {
                slValues.Add(v, FormatValue(v));
            }
            lbxVals.DataSource = slValues.ToList();
            btnOk.Enabled = (slValues.Count() > 0);

            UpdateConfig();
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            if (lbxVals.SelectedIndex != -1)
            {
                slValues.Remove(((KeyValuePair<float, string>)lbxVals.SelectedItem).Key);
            }
            lbxVals.DataSource = slValues.ToList();
            btnOk.Enabled = (slValues.Count() > 0);
            UpdateConfig();
        }


        #endregion DataHandling

        #region Steuerung

        private void ControlsRefresh()
        {
            bool enable = SweepSelect.Value >= 0;
            btnAdd.Enabled = btnRemove.Enabled = lbxVals.Enabled = lblCapTable.Enabled = enable;
        }

        #endregion Steuerung

        private void btnOk_Click(object sender, EventArgs e)
        {
            // Values are stored before OnSelect fires, so handlers see the current list; the
            // configuration is saved afterwards.
            UpdateConfig();
            if (OnSelect != null)
            {
                OnSelect(this, EventArgs.Empty);
            }
            Peldetix.Library.CE.Settings.Config._config.Save();
        }

    }
}
