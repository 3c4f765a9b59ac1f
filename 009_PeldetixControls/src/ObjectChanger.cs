/*
 * A VistaButton that shows one entry of a caller-supplied ICaption array and lets the user pick
 * another from a PopupChanger dialog on click. SetValues stores the array and the starting entry.
 * Every assignment to ActualValue reformats the button text through FormatMask and raises
 * ValueChanged.
 */
using Peldetix.Library.CE.Settings;
using Peldetix.Library.CE.Misc;
using System;
using System.Windows.Forms;

namespace Peldetix.Controls {
    public partial class ObjectChanger : VistaButton {
        public delegate void ChangeDelegate(ICaption o, bool ValueChanged);

        private ICaption _actualValue = null;

        public ObjectChanger() {
            this.InitializeComponent();
            this.ForeColorDisabled = Config._config.VistaButtonForeColorDisabled.Value;
            this.Click += new EventHandler(this.Changer_Click);
            this.ActualValue = null;
        }

        public ICaption[] Values { get; private set; }

        /// <summary>
        /// Compares references, not contents, and returns -1 when o is absent; Values must already
        /// be set through SetValues.
        /// </summary>
        public int FindIndex(ICaption o) {
            for (int i = 0; i < Values.Length; i++) {
                if (Values[i] == o) return i;
            }
            return -1;
        }

        public virtual string FormatMask { get { return "{0}"; } }

        public ICaption ActualValue {
            get { return _actualValue; }
            set {
                // With the default mask "{0}", a null value formats to an empty string, so the
                // constructor's null leaves the button blank.
                this.TextDefault = string.Format(FormatMask, value);
                // ValueChanged fires even when the same object is assigned again, with vc false in
                // that case.
                bool vc = !Object.ReferenceEquals(_actualValue, value);
                _actualValue = value;
                this.OnChange(value, vc);
            }
        }

        public void SetValues(ICaption[] Values, ICaption StandardValue) {
            this.Values = Values;
            this.ActualValue = StandardValue;
        }

        public virtual void Changer_Click(object sender, EventArgs e) {
            if (Values == null) {
                return;
            }

            PopupChanger p = new PopupChanger(this.Values, FindIndex(this.ActualValue));
            p.ShowDialog();
            // Any result other than Cancel commits the index the popup reports.
            if (p.DialogResult != System.Windows.Forms.DialogResult.Cancel) {
                ActualValue = Values[p.CurrentObjectIndex];
            }
        }

        public event ChangeDelegate ValueChanged;

        protected void OnChange(ICaption o, bool newValue) {
            if (this.ValueChanged != null) {
                this.ValueChanged(o, newValue);
            }
        }
    }
}
