/*
 * Button-like selector for the test frequency. Clicking opens a cached FreqChangerForm that lists
 * the values set by SetValues plus two suppression frequencies, preset to the current value in Hz.
 * Any result other than Cancel that yields a CapoFrequency becomes the new value. Sweep
 * frequencies are drawn light blue and others light gray.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using Peldetix.Library.CE.Forms;
using Peldetix.Library.CE.Controls;
using Peldetix.Library.CE.Misc;
using Peldetix.Library.CTD.Devices;
using Peldetix.Controls;

namespace Peldetix.Firmware.Capo.Measurement
{
    public class FreqChanger:ObjectChanger
    {
        public FreqChanger() 
            : base()
        {
        }
        /// <summary>
        /// Typed view over the base value; the getter throws if the base holds a non-null value of
        /// another type.
        /// </summary>
        public new CapoFrequency ActualValue 
        {
            get { return ((CapoFrequency)base.ActualValue); }
            set { base.ActualValue = value; }
        }
        public void SetValues(CapoFrequency[] Frequencies, ICaption DefaultValue)
        {
            base.SetValues(Frequencies, DefaultValue);
            if (frmFreqChanger != null)
            {
                frmFreqChanger.Dispose();
                frmFreqChanger = null;
            }
            UpdateColor();
        }
        public bool SuppFreqEnabled
        {
            get;
            set;
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // FreqChanger
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Name = "FreqChanger";
            this.Size = new System.Drawing.Size(65, 25);
            this.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();

        }
        FreqChangerForm frmFreqChanger;
        CapoFrequency[] freqSuppression;

        VistaButton.GradientColor2 normal = new VistaButton.GradientColor2(Color.LightGray, Color.LightGray);
        VistaButton.GradientColor2 sweep = new VistaButton.GradientColor2(Color.LightBlue, Color.LightBlue);

        public override void Changer_Click(object sender, EventArgs e)
        {
            // Without values set there is nothing to choose from, so the click is ignored.
            if (Values == null) return;

            if (freqSuppression == null)
            {
                // Built once on the first click and handed to the dialog as its suppression
                // frequencies.
                freqSuppression = new CapoFrequency[] { Capo25.Freq_50Hzpm6p, Capo25.Freq_60Hzpm5p };
            }
            // The dialog is built with the value list known at that time; a later SetValues
            // call discards it so it is rebuilt with the new list.
            if (frmFreqChanger == null)
            {
                frmFreqChanger = new FreqChangerForm(Values, freqSuppression);
                frmFreqChanger.Text = "Select Test Frequency";
                frmFreqChanger.CenterForm();
                frmFreqChanger.BackColor = Color.LightGray;
            }
            frmFreqChanger.ActualFrequency = this.ActualValue.As_Hz();
            // Copied on every click, so a change to SuppFreqEnabled takes effect the next time the
            // dialog opens.
            frmFreqChanger.SuppFreqEnabled = SuppFreqEnabled;
            frmFreqChanger.ShowDialog();

            if (frmFreqChanger.DialogResult != System.Windows.Forms.DialogResult.Cancel)
            {
                ICaption newValue = frmFreqChanger.SelectedItem;
                if (newValue is CapoFrequency)
                {
                    this.ActualValue = (CapoFrequency)newValue;
                }
             }
            UpdateColor();
        }
        private void UpdateColor()
        {
            // Runs after every click and every SetValues call, and expects a non-null ActualValue.
            if (ActualValue.isSweep)
            {
                this.gcInactive = sweep;
            }
            else
            {
                this.gcInactive = normal;
            }
            // Assigning Selected to itself runs its setter again with the current state before the
            // refresh.
            this.Selected = this.Selected;
            this.Refresh();
        }
    }

}
