/*
 * Shows a labelled value with a unit, using a caption label, a disabled text box and a unit label.
 * SetValue turns a number or other object into display text. It tries FormaterDbl for float and
 * double, then Formater, then ToString. It records the number in fValue, which is NaN when the
 * input was not formatted as a number.
 */
using System;
using System.Windows.Forms;

namespace Peldetix.Controls.Controls.Gen
{
    public partial class ucDspValue : UserControl
    {
        #region Constructors
        public ucDspValue()
        {
            InitializeComponent();
        }

        public ucDspValue(string name, string unit)
            : this()
        {
            Label = name;
            Unit = unit;
            Value = "";
        }
        #endregion Constructors

        #region Calculation/Logic
        private string DefaultFormater(object val)
        {
            return val.ToString();
        }
        #endregion Calculation/Logic


        #region Getters and Setters

        public string Label
        {
            get { return lbl.Text; }
            set { this.lbl.Text = value; }
        }

        public string Unit
        {
            set { this.lblUnit.Text = value; }
            get { return this.lblUnit.Text; }
        }

        public string Value
        {
            get { return txbValue.Text; }
            set { txbValue.Text = value; }
        }

        // To keep the actual Value
        public double fValue
        {
            get;
            set;
        }

        public void SetValue(object val)
        {
            // The type must match exactly, so a boxed int skips FormaterDbl and falls through to
            // Formater or ToString.
            if (FormaterDbl != null && val.GetType() == typeof(float))
            {
                fValue = (float)val;
                Value = FormaterDbl((float)val);
                return;
            }

            if (FormaterDbl != null && val.GetType() == typeof(double))
            {
                fValue = (double)val;
                Value = FormaterDbl((double)val);
                return;
            }

            if (Formater != null)
            {
                // For example, SetValue(2.5) with only Formater set stores NaN in fValue, not 2.5.
                fValue = double.NaN;
                Value = Formater(val);
                return;
            }

            fValue = double.NaN;
            Value = val.ToString();
        }

        public Func<object, string> Formater;
        public Func<double, string> FormaterDbl;      // alternatively
        #endregion Getters and Setters

        public override string ToString()
        {
            // With Label "Grösse", Value "12" and Unit "ppm", this gives "Grösse: 12 ppm".
            return string.Format("{0}: {1} {2}", Label, Value, Unit);
        }

    } // class ucDspValue
} // namespace
