/*
 * Two button controls that let the user pick a value from a modal dialog. VoltageChanger shows the
 * current test voltage and opens a selection dialog built from its Values list. It colors its
 * inactive state by comparing the chosen voltage, or the last step of a sweep, with the UlimitCapo
 * limit. CaptionChanger opens a text dialog, keeps the entered text as its ActualValue, and raises
 * ValueChanged when the dialog is not cancelled. Each control creates its dialog on first use and
 * reuses it on later clicks.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Peldetix.Controls;
using Peldetix.Library.CE.Forms;
using Peldetix.Library.CE.Misc;
using Peldetix.Library.CTD.Devices;
using static Peldetix.Library.CTD.Devices.Capo25;
using Devices = Peldetix.Library.CTD.Devices;

namespace Peldetix.Firmware.Capo.Measurement
{
    internal class VoltageChanger : ObjectChanger
    {
        /// <summary>
        /// Upper voltage limit checked by UpdateColor. It stays 0 until set, so before then any
        /// positive voltage is shown in the warning color.
        /// </summary>
        private int _UlimitCapo;
        private VoltageChangerForm frmVoltageChanger = null;

        Controls.VistaButton.GradientColor2 normal = new Controls.VistaButton.GradientColor2(Color.LightGray, Color.LightGray);
        Controls.VistaButton.GradientColor2 warn = new Controls.VistaButton.GradientColor2(Color.Orange, Color.Orange);
        Controls.VistaButton.GradientColor2 sweep = new Controls.VistaButton.GradientColor2(Color.LightBlue, Color.LightBlue);

        /// <summary>
        /// Hides the base property to give it a typed form. The getter casts, so a base value of
        /// another type throws InvalidCastException.
        /// </summary>
        public new CapoTestVoltageBase ActualValue
        {
            get { return (CapoTestVoltageBase)base.ActualValue; }
            set { base.ActualValue = value; }
        }

        public void SetValues(CapoTestVoltageBase[] Voltages, CapoTestVoltageBase Default)
        {
            base.SetValues(Voltages, Default);
            // The cached dialog was built from the previous list, so it is disposed here and
            // rebuilt on the next click.
            if (frmVoltageChanger != null)
            {
                frmVoltageChanger.Dispose();
                frmVoltageChanger = null;
            }
            UpdateColor();
        }

        public int UlimitCapo
        {
            get { return _UlimitCapo; }
            set
            {
                // The button is recolored only when the limit actually changes.
                bool upd = (_UlimitCapo != value); _UlimitCapo = value;
                if (upd) UpdateColor();
            }
        }

        private void UpdateColor()
        {
            // A sweep compares its last value with the limit and uses light blue when within it; a
            // single voltage uses gray. A value equal to the limit counts as within. Example: with
            // limit 5000, a sweep ending at 6000 turns orange, and a fixed 4000 stays gray.
            if (ActualValue.isSweep)
                gcInactive = System.Linq.Enumerable.Last(ActualValue.SweepValues) <= _UlimitCapo ? sweep : warn;
            else
                gcInactive = ActualValue.Utest_V <= _UlimitCapo ? normal : warn;

            base.Selected = base.Selected;
            this.Refresh();
        }



        /// <summary>
        /// Compares each entry's Utest_V with U using exact float equality, and returns the first
        /// matching position or -1.
        /// </summary>
        public int FindIndex(float U)
        {
            for (int i = 0; i < this.Values.Length; i++)
                if (((CapoTestVoltageBase)Values[i]).Utest_V == U) return i;
            return -1;
        }



        /// <summary>
        /// Replaces the current value with a new fixed voltage and recolors for the new value.
        /// </summary>
        public void SetVoltage(int Voltage)
        {
            ActualValue = new CapoTestVoltage(Voltage);
            UpdateColor();
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // VoltageChanger
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "VoltageChanger";
            this.Size = new System.Drawing.Size(141, 120);
            this.ResumeLayout(false);

        }
        #endregion

       

        public override void Changer_Click(object sender, EventArgs e)
        {
            if (this.Values == null) return;
            if (frmVoltageChanger == null)
            {
                // Built once from the current Values, 10 and CAPO_UMAX, then reused until
                // SetValues clears it.
                frmVoltageChanger = new VoltageChangerForm(Values, 10, Devices.Capo25.CAPO_UMAX);
                frmVoltageChanger.Text = "Select Test Voltage";
                frmVoltageChanger.CenterForm();
                frmVoltageChanger.BackColor = Color.LightGray;
            }

            // The dialog opens with the current voltage preset. A pick is applied only when the
            // dialog is not cancelled and the selected item is a CapoTestVoltage; other caption
            // types are ignored.
            frmVoltageChanger.ActualVoltage = this.ActualValue.Utest_V;
            frmVoltageChanger.ShowDialog();
            if (frmVoltageChanger.DialogResult != DialogResult.Cancel)
            {
                Peldetix.Library.CE.Misc.ICaption item = frmVoltageChanger.SelectedItem;
                if (item is CapoTestVoltage)
                {

                    base.ActualValue = item;
                    UpdateColor();
                }
            }
        }
    }
    public class CaptionChanger : Controls.VistaButton
    {
        public class ValueChangedArgs : EventArgs
        {
            public string value;
            public ValueChangedArgs(string value)
                : base()
            {
                this.value = value;
            }
        }

        private class CapoCaption : Peldetix.Library.CE.Misc.ICaption
        {
            public object tag { get; set; }
            public string Caption { get; set; }
            public CapoCaption(string s)
                : base()
            {
                Caption = s;
            }
        }

        CapoCaption cc = new CapoCaption("");
        private string _ActualValue;

        public string ActualValue
        {
            get { return _ActualValue; }
            // Setting the value also writes TextDefault on the base button.
            set { _ActualValue = value; base.TextDefault = value; }
        }
        CaptionChangerForm _frmCaptionForm;

        public CaptionChanger()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // CaptionChanger
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "CaptionChanger";
            this.Size = new System.Drawing.Size(65, 25);
            this.ResumeLayout(false);

        }

        private CaptionChangerForm frmCaptionForm
        {
            // The dialog is created and styled on first access, then reused.
            get
            {
                if (_frmCaptionForm == null)
                {
                    _frmCaptionForm = new CaptionChangerForm();
                    _frmCaptionForm.Text = "Select Caption";
                    _frmCaptionForm.CenterForm();
                    _frmCaptionForm.BackColor = Color.LightGray;
                }
                return _frmCaptionForm;
            }
            set
            {
                _frmCaptionForm = value;
            }
        }


        public event System.EventHandler<ValueChangedArgs> ValueChanged;

        protected override void OnClick(EventArgs e)
        {
            frmCaptionForm.ActualValue = ActualValue;
            frmCaptionForm.ShowDialog();
            // ValueChanged fires on every confirmed dialog, even when the text has not changed.
            if (frmCaptionForm.DialogResult != DialogResult.Cancel)
            {
                ActualValue = frmCaptionForm.ActualValue;
                if(this.ValueChanged!=null)
                    this.ValueChanged(this, new ValueChangedArgs(frmCaptionForm.ActualValue));
            }
        }
    }
}
