/*
 * Shows a transformer's checks as a vertical stack of row controls, newest first, and tracks which
 * row is active. SetTrafoChecks rebuilds the rows from the given Transformer, stacking them by
 * height and resizing this control to fit. Clicks and double clicks on a row are passed on through
 * OnBtnClick and OnBtnShowClick. ChangeTrafoCheck and the row click handler both go through
 * SetMeasurementActive, which marks only the row at the active index. SetTrafoChecks must run
 * before ChangeTrafoCheck, because Results is null until then.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using Peldetix.DataAdapter;
using System.Linq;
using static Peldetix.DataAdapter.TrafoProfilStructure;
using Peldetix.Firmware.Capo.DataAdapters;

namespace Peldetix.Firmware.TR.MeasurementData
{
    public class TransformerViewResults : UserControl
    {
        Transformer Transformer;

        /// <summary>
        /// When true, SetTrafoChecks keeps only the check with the highest TrafoCheckId, so it must
        /// be set before that call to have any effect.
        /// </summary>
        public bool ShowNewestTrafoCheck = false;

        /// <summary>
        /// Index into Results of the highlighted row; both getters below read Results at this
        /// index.
        /// </summary>
        public int _ActiveMeasurement = 0;
        
        int TransformerCheckCount = 0;

        TransformerViewResultOne[] Results;

        private System.ComponentModel.IContainer components = null;

        public TrafoCheckRow GetActualTrafoCheck
        {
            get
            {
                // Results is null before the first SetTrafoChecks and empty when the transformer
                // has no checks.
                if (Results == null || Results.Length == 0)
                {
                    return (null);
                }
                return (Results[_ActiveMeasurement].TrafoCheck);
            }
        }

        public TransformerViewResultOne GetActualResultOne
        {
            get
            {
                if (Results == null || Results.Length == 0)
                {
                    return (null);
                }

                return (Results[_ActiveMeasurement]);
            }
        }

        public TransformerViewResults()
        {
            InitializeComponent();
        }

        public void ChangeTrafoCheck(int i)
        {
            // Clamps the step to the valid range. For example, with 3 checks, active 2 and i = +1,
            // Min(2, 3) gives 2, so the selection stays on the last row. With zero checks the
            // result is 0.
            this.SetMeasurementActive(Math.Max(0, Math.Min(TransformerCheckCount - 1, _ActiveMeasurement + i)));
        }

        public void SetTrafoChecks(Transformer Transformer)
        {
            Config Config = Config.GetInstance;

            this.Transformer = Transformer;
            List<TrafoCheckRow> TrafoCheckList = new List<TrafoCheckRow>();
            // Removes the old rows before new ones are added, and disposes them.
            this.Controls.Clear();
            if (Results != null)
            {
                foreach (TransformerViewResultOne Old in Results)
                {
                    Old.Dispose();
                }
            }
            this.BackColor = Config.ColorBackground.Value;
            // Sorting by descending id puts the highest id at index 0, which is made active at the
            // end of this method.
            TrafoCheckList = Transformer.TrafoChecks.OrderByDescending(r => r.TrafoCheckId).ToList();

            int Top = 0;

            if (ShowNewestTrafoCheck)
            {
                if (TrafoCheckList.Count > 0)
                {
                    // Keeps only the first entry; the Count guard avoids calling RemoveRange(1,
                    // -1) on an empty list.
                    TrafoCheckList.RemoveRange(1, TrafoCheckList.Count - 1);
                }
            }

            TransformerCheckCount = TrafoCheckList.Count;
            Results = new TransformerViewResultOne[TransformerCheckCount];
            for (int i = 0; i < TransformerCheckCount; i++)
            {
                TrafoCheckRow TrafoCheck = TrafoCheckList[i];

                TransformerViewResultOne t1 = new TransformerViewResultOne();
                t1.SetCheck(TrafoCheck, Transformer);
                t1.Location = new Point(0, Top);
                t1.BackColor = Config.ColorBackground.Value;
                t1.Click += new EventHandler(t1_Click);
                t1.DoubleClick += new EventHandler(t1_DoubleClick);
                this.Controls.Add(t1);
                // Each row starts where the previous one ended, so Top ends up as the total height
                // of all rows.
                Top += t1.Height;
                Results[i] = t1;
                // t1_Click uses this index to map a clicked row back to its slot in Results.
                t1.Index = i;
            }

            // Leaves a 5-pixel margin below the last row.
            this.Height = Top + 5;
            SetMeasurementActive(0);
        }

        void t1_DoubleClick(object sender, EventArgs e)
        {
            TransformerViewResultOne t1 = sender as TransformerViewResultOne;
            // Forwards the event only when the sender is a row and a handler is attached.
            if (t1 != null && OnBtnShowClick != null)
            {
                OnBtnShowClick(sender, e);
            }
        }

        private void SetMeasurementActive(int a)
        {
            _ActiveMeasurement = a;
            for (int i = 0; i < Results.Length;i++ )
            {
                Results[i].Active = (i == _ActiveMeasurement); 
            }
            // With a single check on the instance returned by DataAdapterMeasurement.GetInstance,
            // that row's rbActive is hidden.
            if (TransformerCheckCount == 1 && this.Transformer == DataAdapterMeasurement.GetInstance)
            {
                Results[0].rbActive.Visible = false;
            }
        }

        public event EventHandler OnBtnShowClick;
        public event EventHandler OnBtnClick;
        void t1_Click(object sender, EventArgs e)
        {
            TransformerViewResultOne t1 = sender as TransformerViewResultOne;
            if (t1 != null)
            {
                // The row is selected before OnBtnClick is raised, so handlers reading
                // GetActualTrafoCheck see the clicked row.
                SetMeasurementActive(t1.Index);
            }
            if (OnBtnClick != null)
            {
                OnBtnClick(sender, e);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if(disposing)
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets DPI scaling and a default size; SetTrafoChecks later replaces the height with the
        /// stacked height of the rows.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = Color.Transparent;
            this.Name = "TransformerViewSetup2";
            this.Size = new Size(238, 142);
            this.ResumeLayout(false);
        }
    }
}
