/*
 * Shows the ten winding pairs X12 to X45 as a grid of checkable Tapconfig taps, with header taps
 * for rows and columns and buttons that toggle all taps or only the adjacent ones. Each click goes
 * through tc_Click, which toggles a group of taps, rebuilds the shared WindingSelection from the
 * checked taps, writes the ten checked flags to the config, saves it, and raises ActionChanged. A
 * tap's name, for example tcX34, is parsed by Tapconfig2Winding into the winding it stands for.
 * SetWindingData only recolours taps to mark which windings have data and leaves the selection
 * unchanged.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Peldetix.Library.CE;
using Peldetix.Library.CT1;
using Peldetix.Controls.CT1;
using MeasurementWinding = Peldetix.Library.CT1.MeasurementWinding;

namespace Peldetix.Firmware.CT1
{
    public partial class uctrTapconfig : UserControl
    {
        #region static

        private static Config _config = Config.GetInstance;

        /// <summary>
        /// These colours are static, so the BackColor setter changes the void colour for every
        /// instance of this control.
        /// </summary>
        private static Color _colorDataVoid = Color.Yellow;
        private static Color _colorDataAvailable = Color.Blue;
        #endregion


        #region Member Variable

        private MeasurementWinding.WindingSelection _ws;


        /// <summary>
        /// The order of TapsAll fixes the index of each pair in the persisted bool array, so
        /// reordering it changes the meaning of saved settings.
        /// </summary>
        private Tapconfig[] TapsAll;
        private Tapconfig[] TapsAdj;
        private Tapconfig[] TapsNadj;
        private Tapconfig[] TapsHigh;
        private Tapconfig[] TapsLow;
        /// <summary>
        /// Column groups hold the pairs whose first digit matches the header; row groups (TapsLX*)
        /// hold the pairs whose second digit matches.
        /// </summary>
        private Tapconfig[] TapsHX1;
        private Tapconfig[] TapsHX2;
        private Tapconfig[] TapsHX3;
        private Tapconfig[] TapsHX4;
        private Tapconfig[] TapsLX2;
        private Tapconfig[] TapsLX3;
        private Tapconfig[] TapsLX4;
        private Tapconfig[] TapsLX5;
#endregion

        #region Events
        public event EventHandler ActionChanged;
        public event EventHandler ActionClr;
        #endregion

        #region Method
        public override Color BackColor
        {
            get { return base.BackColor; }
            set
            {
                this.pnlTapconfig.BackColor = value;
                _colorDataVoid = value;
                base.BackColor = value;
            }
        }
        /// <summary>
        /// The getter returns the control's own _ws object, rebuilt from the current checks.
        /// </summary>
        public MeasurementWinding.WindingSelection Windings
        {
            get
            {
                return GetWindingSelection();
            }
            set
            {
                // The setter clears every tap, then drains the given selection through Remove, so
                // the caller's object is left empty; windings with no matching tap are ignored.
                foreach (Tapconfig tc in this.TapsAll)
                {
                    tc.Checked = false;
                }

                MeasurementWinding.Winding w;
                while (value.Count() > 0)
                {
                    w = value.Remove();

                    foreach (Tapconfig tc in this.TapsAll)
                    {
                        if (Tapconfig2Winding(tc) == w)
                        {
                            tc.Checked = true;
                        }
                    }
                }

                // Raised without a null check, so a handler must already be attached when this
                // setter or a click runs.
                this.ActionChanged(null, null);
            }
        }



        public uctrTapconfig()
        {
            InitializeComponent();

            /* Name and Tag. */
            tcHX1.Text = "X1";
            // tc_Click dispatches header clicks on Text together with the High or Low tag, so each
            // header needs both.
            tcHX2.Text = tcLX2.Text = "X2";
            tcHX3.Text = tcLX3.Text = "X3";
            tcHX4.Text = tcLX4.Text = "X4";
            tcLX5.Text = "X5";

            /* Group settings */
            TapsHigh = new Tapconfig[] { tcHX1, tcHX2, tcHX3, tcHX4 };
            TapsLow = new Tapconfig[] { tcLX2, tcLX3, tcLX4, tcLX5 };

            /* Tag and Name */
            TapsHX1 = new Tapconfig[] { tcX12, tcX13, tcX14, tcX15 };
            TapsHX2 = new Tapconfig[] { tcX23, tcX24, tcX25 };
            TapsHX3 = new Tapconfig[] { tcX34, tcX35 };
            TapsHX4 = new Tapconfig[] { tcX45 };
            TapsLX2 = new Tapconfig[] { tcX12 };
            TapsLX3 = new Tapconfig[] { tcX13, tcX23 };
            TapsLX4 = new Tapconfig[] { tcX14, tcX24, tcX34 };
            TapsLX5 = new Tapconfig[] { tcX15, tcX25, tcX35, tcX45 };

            /* tag and setting */
            TapsAll = new Tapconfig[] { tcX12, tcX13, tcX14, tcX15, tcX23, tcX24, tcX25, tcX34, tcX35, tcX45 };
            // Adjacent pairs differ by one (X12, X23, X34, X45); every other pair goes in
            // TapsNadj.
            TapsAdj = new Tapconfig[] { tcX12, tcX23, tcX34, tcX45 };
            TapsNadj = new Tapconfig[] { tcX13, tcX14, tcX15, tcX24, tcX25, tcX35 };

            foreach (Tapconfig tc in TapsAll)
            {
                tc.Enabled = true;
            }

            foreach (Tapconfig tc in Tapconfig.AllTaps)
            {
                tc.Click += new EventHandler(tc_Click);
            }

            /* Adjacenet */
            this.pbAll.Click += new System.EventHandler(this.tc_Click);
            this.pbAdj.Click += new System.EventHandler(this.tc_Click);

            // This default applies only if the saved array is shorter than ten entries; otherwise
            // the config overwrites it two lines below.
            tcX12.Checked = true;

            /* Clear all [x] */
            this.tcClr.Text = "[x]";
            this.tcClr.Button.ForeColor = Color.Red;
            this.tcClr.Click += new System.EventHandler((Object s, EventArgs e) => {
                if (this.ActionClr != null)
                {
                    this.ActionClr(this, e);
                }
            });

            // _ws must exist before SelectedWindingsRefresh, which clears and refills it.
            _ws = new MeasurementWinding.WindingSelection();

            this.BoolArrayOfSelectedWindings = _config.SelectedWindings.Value;
            SelectedWindingsRefresh();
        }

        #region Windings
        public MeasurementWinding.WindingSelection GetWindingSelection()
        {
            SelectedWindingsRefresh();
            return _ws;
        }

        /// <summary>
        /// Resets every pair to the void colour, then sets ColorMark on taps whose winding is in
        /// the set; the argument is drained and checked state is left unchanged.
        /// </summary>
        public void SetWindingData(MeasurementWinding.WindingSelection windings)
        {
            /* Clear all existing data. */
            foreach (Tapconfig tc in this.TapsAll)
            {
                tc.BackColor = _colorDataVoid;
                tc.ColorMark = _colorDataVoid;
            }

            MeasurementWinding.Winding w;
            while (windings.Count() > 0)
            {
                w = windings.Remove();

                foreach (Tapconfig tc in this.TapsAll)
                {
                    if (Tapconfig2Winding(tc) == w)
                    {
                        tc.ColorMark = _colorDataAvailable;
                    }
                }
            }
        }
        #endregion
        #region Event handler

        /// <summary>
        /// Header clicks toggle their group, pbAll toggles all ten pairs, and pbAdj works as
        /// described below; any other sender changes no group here, but the selection is still
        /// rebuilt, saved and announced.
        /// </summary>
        private void tc_Click(Object sender, EventArgs e)
        {

            Tapconfig tc = sender as Tapconfig;
            Resco.Controls.OutlookControls.ImageButton pb = sender as Resco.Controls.OutlookControls.ImageButton;

            if (pb != null)
            {
                /* All Tapconfig */
                if (pb.Name == "pbAll")
                {
                    this.chkTaps(TapsAll);
                }
                else if (pb.Name == "pbAdj")
                {
                    // If any non-adjacent pair had to be cleared, the adjacent set is forced on.
                    // Otherwise it is toggled. For example, with X12 and X13 checked, X13 is
                    // cleared and X12, X23, X34 and X45 are checked. With only the four adjacent
                    // pairs checked, all four are cleared.
                    if (this.chkTaps(TapsNadj, false))
                    {
                        this.chkTaps(TapsAdj, true);
                    }
                    else
                    {
                        this.chkTaps(TapsAdj);
                    }
                }
            }
            else if (tc != null && tc.Tag != null)
            {

                // X2, X3 and X4 exist as both row and column headers, so the tag picks the group;
                // X1 exists only as a column header and X5 only as a row header.
                bool b = tc.Tag.ToString() == "High";

                if (tc.Text == "X1")
                {
                    this.chkTaps(TapsHX1);
                }
                else if (tc.Text == "X2")
                {
                    if (b)
                    {
                        this.chkTaps(TapsHX2);
                    }
                    else
                    {
                        this.chkTaps(TapsLX2);
                    }
                }
                else if (tc.Text == "X3")
                {
                    if (b)
                    {
                        this.chkTaps(TapsHX3);
                    }
                    else
                    {
                        this.chkTaps(TapsLX3);
                    }
                }
                else if (tc.Text == "X4")
                {
                    if (b)
                    {
                        this.chkTaps(TapsHX4);
                    }
                    else
                    {
                        this.chkTaps(TapsLX4);
                    }
                }
                else if (tc.Text == "X5")
                {
                    this.chkTaps(TapsLX5);
                }
            }

            this.SelectedWindingsRefresh();

            // The stored array lists the ten flags in TapsAll order and is saved on every click.
            _config.SelectedWindings.Value = BoolArrayOfSelectedWindings;
            _config.Save();
            this.ActionChanged(null, null);
        }
       
        #endregion

        #region Assistant
        /// <summary>
        /// Sets every enabled tap to bChecked and returns true if at least one of them changed;
        /// disabled taps are skipped.
        /// </summary>
        private bool chkTaps(Tapconfig[] tcTaps, bool bChecked)
        {
            bool bNeedReset = false;
            foreach (Tapconfig tc in tcTaps)
            {
                if (tc.Enabled)
                {
                    if (tc.Checked != bChecked)
                    {
                        bNeedReset = true;
                    }
                    tc.Checked = bChecked;
                }
            }
            return bNeedReset;
        }

        /// <summary>
        /// Works as a group toggle. If every enabled tap is checked, all of them are cleared;
        /// otherwise all are checked. An empty group counts as all checked, so nothing happens.
        /// </summary>
        private void chkTaps(Tapconfig[] tcTaps)
        {
            bool bAllChecked = true;
            foreach (Tapconfig tc in tcTaps)
            {
                if (tc.Enabled && !tc.Checked)
                {
                    bAllChecked = false;
                }
            }

            foreach (Tapconfig tc in tcTaps)
            {
                if (tc.Enabled)
                {
                    tc.Checked = !bAllChecked;
                }
            }
        }

        private void SelectedWindingsRefresh()
        {
            _ws.Clear();
            foreach (Tapconfig tc in TapsAll)
            {
                if (tc.Checked)
                {
                    _ws.Add(Tapconfig2Winding(tc));
                }
            }
        }

        private MeasurementWinding.Winding Tapconfig2Winding(Tapconfig tc)
        {
            char tag = 'X';
            char[] ch = { tag };

            // Splitting on 'X' relies on the name holding exactly one X followed by two digits.
            // For example, "tcX34" gives "34", so val is 34, low is 3 and high is 4.
            string[] name = tc.Name.Split(ch);

            UInt16 val = Convert.ToUInt16(name[1]);

            UInt16 low = Convert.ToUInt16(val / 10);
            UInt16 high = Convert.ToUInt16(val % 10);

            MeasurementWinding.Winding w = new MeasurementWinding.Winding(tag, low, high);
            return w;
        }

        /// <summary>
        /// Index j follows TapsAll order, so item[0] is X12 and item[9] is X45.
        /// </summary>
        private bool[] BoolArrayOfSelectedWindings
        {
            get
            {
                bool[] item = new bool[10];

                int j = 0;
                foreach (Tapconfig tc in TapsAll)
                {
                    item[j] = tc.Checked;
                    j++;
                }
                return item;
            }
            set
            {
                // Arrays shorter than ten entries are ignored and leave the current checks in
                // place; only the first ten entries of a longer array are used.
                if (value.Length < 10)
                {
                    return;
                }

                int i = 0;
                foreach (Tapconfig tc in TapsAll)
                {
                    tc.Checked = value[i];
                    i++;
                }
            }
        }
        #endregion
        #endregion

    }
}
