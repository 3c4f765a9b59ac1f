/*
 * Edits two lists of positive float values, ACT and AVT, in two list boxes. The Add and Remove
 * buttons act on the list that last had focus. ReloadValues fills both boxes from Config, and
 * UpdateConfig writes them back. In between, edits stay only in the boxes. Every refill goes
 * through Fill, so each box stays sorted, without duplicates and without values of zero or below.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

using Peldetix.Library.CE.Controls;

namespace Peldetix.Firmware.CT1.Settings
{
    /// <summary>
    /// Setup-Seite ACT: die Stützstellen der ACT-Messung (Config.ACTValues) und der AVT-Messung
    /// (Config.AVTValues) ansehen, ergänzen, entfernen oder auf die Vorgabe setzen. Config.OnLoad
    /// sortiert die Listen und entfernt doppelte und nicht positive Werte; das gilt hier genauso.
    /// </summary>
    public class uctlSetupACT : UserControl, IuctlSetupPage
    {
        Config cfg;
        private Resco.Controls.CommonControls.TabPage tpgACT;
        private Label lblACT;
        private Label lblAVT;
        private ListBox lstACT;
        private ListBox lstAVT;
        private Button btnAdd;
        private Button btnRemove;
        private Button btnDefault;
        /// <summary>
        /// Target of Add and Remove. It starts as lstACT and is then switched by lst_GotFocus.
        /// </summary>
        private ListBox lstActive;

        public Resco.Controls.CommonControls.TabPage TapPage
        { get { return this.tpgACT; } }

        public uctlSetupACT()
        {
            this.cfg = Config.GetInstance;
            InitializeComponent();
            tpgACT.TabItem.Name = "ACT";
            btnAdd.Text = Res.MainResCT.MB_btnAddACT;
            btnRemove.Text = Res.MainResCT.MB_btnRemove;
            btnDefault.Text = Res.MainResCT.MB_btnDefault;
            lstActive = lstACT;
        }

        private void InitializeComponent()
        {
            this.tpgACT = new Resco.Controls.CommonControls.TabPage();
            this.lblACT = new Label();
            this.lblAVT = new Label();
            this.lstACT = new ListBox();
            this.lstAVT = new ListBox();
            this.btnAdd = new Button();
            this.btnRemove = new Button();
            this.btnDefault = new Button();
            this.tpgACT.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblACT, lstACT
            // 
            this.lblACT.Location = new Point(5, 2);
            this.lblACT.Size = new Size(100, 18);
            this.lblACT.Text = "ACT";
            this.lstACT.Location = new Point(5, 20);
            this.lstACT.Name = "lstACT";
            this.lstACT.Size = new Size(100, 140);
            this.lstACT.GotFocus += new EventHandler(this.lst_GotFocus);
            // 
            // lblAVT, lstAVT
            // 
            this.lblAVT.Location = new Point(110, 2);
            this.lblAVT.Size = new Size(100, 18);
            this.lblAVT.Text = "AVT";
            this.lstAVT.Location = new Point(110, 20);
            this.lstAVT.Name = "lstAVT";
            this.lstAVT.Size = new Size(100, 140);
            this.lstAVT.GotFocus += new EventHandler(this.lst_GotFocus);
            // 
            // buttons
            // 
            this.btnAdd.Location = new Point(220, 20);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new Size(94, 25);
            this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
            this.btnRemove.Location = new Point(220, 55);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new Size(94, 25);
            this.btnRemove.Click += new EventHandler(this.btnRemove_Click);
            this.btnDefault.Location = new Point(220, 90);
            this.btnDefault.Name = "btnDefault";
            this.btnDefault.Size = new Size(94, 25);
            this.btnDefault.Click += new EventHandler(this.btnDefault_Click);
            // 
            // tpgACT
            // 
            this.tpgACT.BackColor = Color.FromArgb(255, 226, 255);
            this.tpgACT.Controls.Add(this.lblACT);
            this.tpgACT.Controls.Add(this.lstACT);
            this.tpgACT.Controls.Add(this.lblAVT);
            this.tpgACT.Controls.Add(this.lstAVT);
            this.tpgACT.Controls.Add(this.btnAdd);
            this.tpgACT.Controls.Add(this.btnRemove);
            this.tpgACT.Controls.Add(this.btnDefault);
            this.tpgACT.Location = new Point(0, 0);
            this.tpgACT.Name = "tpgACT";
            this.tpgACT.Size = new Size(320, 164);
            this.Controls.Add(this.tpgACT);
            this.Name = "uctlSetupACT";
            this.Size = new Size(320, 164);
            this.tpgACT.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private void lst_GotFocus(object sender, EventArgs e)
        {
            // Only lstACT and lstAVT subscribe to this handler, so the cast always succeeds.
            lstActive = (ListBox)sender;
        }

        /// <summary>
        /// Werte der Liste: sortiert, ohne doppelte und ohne nicht positive Werte (wie Config.OnLoad).
        /// </summary>
        private static float[] Values(ListBox lst)
        {
            // Cast<float> relies on Fill having added every item as a float. Distinct keeps the
            // first occurrences in sequence order, so the sorted order survives: items 2, 0, 1, 2
            // become 2, 1, 2, then 1, 2, 2, then 1, 2.
            return lst.Items.Cast<float>().Where(v => v > 0).OrderBy(v => v).Distinct().ToArray();
        }

        private static void Fill(ListBox lst, IEnumerable<float> values)
        {
            // Clearing first makes Fill replace the content rather than append to it.
            lst.Items.Clear();
            foreach (float v in values.Where(v => v > 0).OrderBy(v => v).Distinct())
                lst.Items.Add(v);
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            // The prompt title names the list that will receive the value.
            string s = SIP.InputNumeric(lstActive == lstACT ? "ACT" : "AVT", "");
            float v;
            // The invariant culture makes "1.5" read as 1.5 on any device language. Unparsable
            // input, zero or a negative value is dropped without a message.
            if (float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out v) && v > 0)
            {
                // The list is rebuilt rather than appended to. Adding 1.5 to 1, 2 gives 1, 1.5, 2,
                // and adding 2 leaves 1, 2 unchanged.
                Fill(lstActive, Values(lstActive).Concat(new float[] { v }));
            }
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            // With nothing selected, SelectedIndex is -1 and nothing happens. Removing an item
            // keeps the rest sorted, so no refill is needed.
            if (lstActive.SelectedIndex >= 0)
                lstActive.Items.RemoveAt(lstActive.SelectedIndex);
        }

        private void btnDefault_Click(object sender, EventArgs e)
        {
            // The defaults only replace the box contents. They reach Config only through a later
            // UpdateConfig.
            Fill(lstACT, Config.ACTDefaultValues);
            Fill(lstAVT, Config.AVTDefaultValues);
        }

        #region IuctlSetupPage Members

        public void ReloadValues()
        {
            // Any unsaved edits in the boxes are discarded here.
            Fill(lstACT, cfg.ACTValues.Value);
            Fill(lstAVT, cfg.AVTValues.Value);
        }

        public void RefreshPanelColors()
        {
            tpgACT.BackColor = cfg.ColorBackground.Value;
        }

        /// <summary>
        /// Nur geänderte Listen werden geschrieben: jede Zuweisung löst OnChange aus, und der
        /// Host-Treiber schaltet dann zwischen ACT- und AVT-Parametern um.
        /// </summary>
        public void UpdateConfig()
        {
            float[] act = Values(lstACT);
            float[] avt = Values(lstAVT);
            // SequenceEqual compares element by element in order. A box holding 1, 2 against a
            // stored 1, 2 skips the write, while 1, 2, 3 replaces the stored array.
            if (!act.SequenceEqual(cfg.ACTValues.Value))
                cfg.ACTValues.Value = act;
            if (!avt.SequenceEqual(cfg.AVTValues.Value))
                cfg.AVTValues.Value = avt;
        }

        #endregion
    }
}
