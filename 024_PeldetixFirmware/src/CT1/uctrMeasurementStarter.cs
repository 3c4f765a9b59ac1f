/*
 * Provides a hold-to-start button and a measure-mode picker. Pressing Go first checks the device
 * state and shows a warning if any check fails. Otherwise a 50 ms timer draws a growing progress
 * bar, and ActionGo is raised only if the button is still held after 750 ms. Releasing early calls
 * Deactivate, which stops the timer and hides the bar and countdown labels. The combo box holds
 * ItemMode entries, Imp is offered only while Manual is checked, and selection changes are
 * reported through MeasureModeChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Resources;

using Peldetix.Library.CT1;
using Peldetix.Library.CE;
using Peldetix.Library.CE.Forms;
using Peldetix.Firmware.CT1.Res;
using Peldetix.Controls;


namespace Peldetix.Firmware.CT1
{
    public partial class uctrMeasurementStarter : UserControl
    {
        public event EventHandler<uctrMeasurementStarter.EventArgsMeasureMode> MeasureModeChanged;

        /// <summary>
        /// Pairs a caption with a measure mode. ToString returns the caption, which is what the
        /// combo box displays for the entry.
        /// </summary>
        public class ItemMode
        {
            public string Cap;
            public Config.eMeasureMode Mode;
            public ItemMode(string cap, Config.eMeasureMode mode)
            {
                this.Cap = cap;
                this.Mode = mode;
            }
            public override string ToString()
            {
                return this.Cap;
            }
        }

        public class EventArgsMeasureMode : EventArgs
        {
            public Config.eMeasureMode Mode;
            public EventArgsMeasureMode(Config.eMeasureMode mode)
            {
                this.Mode = mode;
            }
        }
        /// <summary>
        /// Imp is in the list only while Manual is checked. The other three entries are always
        /// present.
        /// </summary>
        ItemMode mdExciTr = new ItemMode("Exci & TR", Config.eMeasureMode.ExciTR);
        ItemMode mdExci__ = new ItemMode("Exci", Config.eMeasureMode.Exci);
        ItemMode md____Tr = new ItemMode("TR", Config.eMeasureMode.TR);
        ItemMode mdZx____ = new ItemMode("Imp", Config.eMeasureMode.Imp);

        public Config.eMeasureMode MeasureMode
        {
            // Requires a selected item. With no selection, the cast yields null and reading Mode
            // throws.
            get { return ((uctrMeasurementStarter.ItemMode)cbxExTr.SelectedItem).Mode; }
            set 
            {
                // Each mode appears once, so at most one entry matches. If none matches, such as
                // Imp while Manual is unchecked, the selection stays as it was. The explicit
                // handler call then reports the current mode even if nothing changed. When the
                // selection did change, the combo box's own event reports it as well, so
                // subscribers can be notified twice.
                foreach (ItemMode item in cbxExTr.Items)
                    if (item.Mode == value)
                    {
                        cbxExTr.SelectedItem = item;
                    
                    }
                cbxExTr_SelectedIndexChanged(null, null);
            
            }
        }

        public CheckBox MeasureManual
        { get { return this.chkManual; } }

        /// <summary>
        /// Enables or disables only the Go button. This hides the inherited Enabled, so through a
        /// Control reference the base property is used instead.
        /// </summary>
        public bool Enabled
        { get { return this.btnGo.Enabled; } set { this.btnGo.Enabled = value; } }

        public override string Text
        { get { return this.btnGo.TextDefault; } set { this.btnGo.TextDefault = value; } }


        public uctrMeasurementStarter()
        {
            InitializeComponent();

            this.lbl3.Visible = false;
            this.lbl2.Visible = false;
            this.lbl1.Visible = false;
            this.lblGo.Visible = false;
            this.tmrGo.Interval = 50;
            // The bar is drawn into this bitmap, sized once to the picture box, and the bitmap is
            // then assigned to the box.
            this.BarGo = new Bitmap(pbBarGo.Width, pbBarGo.Height);

            cbxExTr.Items.Clear();
            cbxExTr.Items.Add(mdExciTr);
            cbxExTr.Items.Add(mdExci__);
            cbxExTr.Items.Add(md____Tr);
            cbxExTr.Items.Add(mdZx____);
            // The index is set before the handler is attached below, so no MeasureModeChanged is
            // raised for the initial selection.
            cbxExTr.SelectedIndex = 0;
            cbxExTr.Visible = true;

            this.cbxExTr.SelectedIndexChanged += new System.EventHandler(this.cbxExTr_SelectedIndexChanged);
            this.chkManual.CheckStateChanged += new System.EventHandler(this.chkManual_CheckStateChanged);
            // Brings the list in line with the Manual box's starting state. The box starts
            // unchecked, so this removes Imp.
            this.chkManual_CheckStateChanged(null, null);
        }


        void chkManual_CheckStateChanged(object sender, EventArgs e)
        {
            if (chkManual.Checked)
            {
                if (!cbxExTr.Items.Contains(mdZx____))
                    cbxExTr.Items.Add(mdZx____);
            }
            else
            {
                if (cbxExTr.Items.Contains(mdZx____))
                    cbxExTr.Items.Remove(mdZx____);

                // Removing Imp while it is selected leaves no selection. Index 0 then falls back
                // to Exci & TR.
                if (cbxExTr.SelectedIndex == -1)
                    cbxExTr.SelectedIndex = 0;
            }
        }


        void cbxExTr_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Fires only while a subscriber is attached and an item is selected; the event carries
            // the mode of the current selection.
            if (MeasureModeChanged != null && this.cbxExTr.SelectedItem != null)
                this.MeasureModeChanged(this, new EventArgsMeasureMode(((ItemMode)this.cbxExTr.SelectedItem).Mode));
        }


//--------------------
// Go
//--------------------

        ItemMode[] ItemsAuto = new ItemMode[] {};

        int GoWaitCounter = 0;
        int GoWaitMilliseconds = 750;
        Image BarGo;
        Pen BrushBorder = new Pen(Color.Black);
        SolidBrush BrushFill = new SolidBrush(Color.Blue);
        SolidBrush BrushClear = new SolidBrush(Color.Yellow);
        public event EventHandler ActionGo;


        private void btnGo_MouseDown(object s, MouseEventArgs e)
        {
            string err = "";

            // The first failing check decides the message shown. The temperature test is strict,
            // so exactly 70.0 passes.
            if ( DeviceControlDev.GetInstance().Device.FWMain.Vers < new Version(3, 2) )
                err = "Please upgrade Firmware";
            else if (DeviceControlDev.CTT1_Flags.Emer.Value)
                err = MainResCT.ErrorEmer;
            else if (DeviceControlDev.GetInstance().LastResults.TempTrafo > 70.0)
                err = MainResCT.ErrorTemp;
            else if (DeviceControlDev.GetInstance().ActState.isError())
                err = MainResCT.ErrorGeneric;
            else if (DeviceControlDev.CTT1_Flags.LvrStatOverTemp.Value)
                err = MainResCT.ErrorTemp;

            // On failure the button is released before the warning, so it does not stay pressed
            // behind the message box.
            if (String.IsNullOrEmpty(err))
                this.tmrGo.Enabled = true;
            else
            { this.btnGo.OnMouseUp(); MessageBox1.Show(err, "Warning"); }
        }

        private void btnGo_MouseUp(object s, MouseEventArgs e)
        {
            // Releasing before the countdown ends cancels it, because Deactivate stops the timer
            // and resets the counter. After a completed countdown this call has nothing left to
            // undo.
            this.Deactivate();
        }

        private void tmrGo_Tick(object sender, EventArgs e)
        {
            this.GoWaitCounter++;

            // Integer division rounds down. With a 79-pixel bar, tick 1 gives 79*2*50/750 = 10
            // pixels and tick 14 gives 79*15*50/750 = 79, the full width.
            int Herz = BarGo.Width * (GoWaitCounter + 1) * tmrGo.Interval / GoWaitMilliseconds;
            int Gut = BarGo.Width;
            RefreshBar(Herz, Gut);

            // Equality is tested, so GoWaitMilliseconds must be a whole multiple of the interval.
            // With 750 and 50 this fires on tick 15.
            if ((GoWaitCounter * tmrGo.Interval) == GoWaitMilliseconds)
            {
                tmrGo.Enabled = false;
                btnGo.OnMouseUp();
                this.Deactivate();
                // Raised with a null sender and null arguments, so handlers cannot rely on either.
                if (ActionGo != null) ActionGo(null, null);
            }


        }

        private void Deactivate()
        {
            this.tmrGo.Enabled = false;
            GoWaitCounter = 0;
            this.pbBarGo.Visible = false;

            this.lbl3.Visible = false;
            this.lbl2.Visible = false;
            this.lbl1.Visible = false;
            this.lblGo.Visible = false;

        }

        private void RefreshBar(int length, int max)
        {
            Graphics mygraph = Graphics.FromImage(BarGo);
            // Clears the full width in yellow, the control's background, so a longer bar left from
            // an earlier run is erased.
            mygraph.FillRectangle(BrushClear, new Rectangle(0, 0, max, this.pbBarGo.Height));
            // The fill starts one pixel in, so the border drawn next stays visible around it.
            mygraph.FillRectangle(BrushFill, new Rectangle(1, 1, length, this.pbBarGo.Height - 2));
            mygraph.DrawRectangle(BrushBorder, new Rectangle(0, 0, max - 1, this.pbBarGo.Height - 1));
            pbBarGo.Image = BarGo;

            this.pbBarGo.Visible = true;
            this.lbl3.Visible = true;
            this.lbl2.Visible = true;
            this.lbl1.Visible = true;
            this.lblGo.Visible = true;
        }
    }
}
