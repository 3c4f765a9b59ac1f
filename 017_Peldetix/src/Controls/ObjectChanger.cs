using System;
using System.ComponentModel;
using System.Windows.Forms;
using Peldetix.Library.CE.Forms;
using Peldetix.Library.CE.Misc;
using Peldetix.Library.CE.Settings;

namespace Peldetix.Controls
{
    /// <summary>
    /// Button that lets the user pick one value out of a list via a popup
    /// </summary>
    public class ObjectChanger : VistaButton
    {
        /// <summary>
        /// Signature of the value changed event
        /// </summary>
        /// <param name="o">The new value</param>
        /// <param name="ValueChanged">True, if the value differs from the previous one</param>
        public delegate void ChangeDelegate(ICaption o, bool ValueChanged);

        /// <summary>
        /// Raised whenever a value is set
        /// </summary>
        public event ChangeDelegate ValueChanged;

        private IContainer components = null;
        private ICaption _actualValue;

        /// <summary>
        /// Create a new instance
        /// </summary>
        public ObjectChanger()
        {
            InitializeComponent();
            ForeColorDisabled = Config._config.VistaButtonForeColorDisabled.Value;
            Click += new EventHandler(Changer_Click);
            // Runs the setter once, so the text shows the mask formatted with null, which is empty
            // for "{0}".
            ActualValue = null;
        }

        /// <summary>
        /// All selectable values
        /// </summary>
        public ICaption[] Values
        {
            get;
            private set;
        }

        /// <summary>
        /// Format of the displayed text
        /// </summary>
        public virtual string FormatMask
        {
            // Derived classes may override this; a mask of "[{0}]" shows a caption X as [X].
            get
            {
                return "{0}";
            }
        }

        /// <summary>
        /// The currently selected value
        /// </summary>
        public ICaption ActualValue
        {
            get
            {
                return _actualValue;
            }
            set
            {
                // The text is updated before the event, so handlers already see the new caption.
                TextDefault = string.Format(FormatMask, value);
                // Reference comparison. The event still fires when the same value is set again,
                // with changed false.
                bool changed = _actualValue != value;
                _actualValue = value;
                OnChange(value, changed);
            }
        }

        /// <summary>
        /// Index of the given value in the list, -1 if not found
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        public int FindIndex(ICaption o)
        {
            // Values must be set first; a null list throws here.
            for (int i = 0; i < Values.Length; i++)
            {
                // Matches by reference, so an equal but distinct object gives -1.
                if (Values[i] == o)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Sets the selectable values and the value selected at start
        /// </summary>
        /// <param name="Values"></param>
        /// <param name="StandardValue"></param>
        public void SetValues(ICaption[] Values, ICaption StandardValue)
        {
            this.Values = Values;
            // Always raises ValueChanged, even when StandardValue is the current value.
            ActualValue = StandardValue;
        }

        /// <summary>
        /// Opens the popup to choose a value
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public virtual void Changer_Click(object sender, EventArgs e)
        {
            if (Values == null)
            {
                return;
            }
            // -1 is passed when the current value is not in the list.
            PopupChanger popup = new PopupChanger(Values, FindIndex(ActualValue));
            popup.ShowDialog();
            // Any result other than Cancel takes the index chosen in the popup.
            if (popup.DialogResult != DialogResult.Cancel)
            {
                ActualValue = Values[popup.CurrentObjectIndex];
            }
        }

        protected void OnChange(ICaption o, bool newValue)
        {
            if (ValueChanged != null)
            {
                ValueChanged(o, newValue);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ((ISupportInitialize)this).BeginInit();
            this.SuspendLayout();
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.Name = "ObjectChanger";
            this.Size = new System.Drawing.Size(65, 25);
            this.StretchImage = true;
            this.TextDefault = "VButton";
            ((ISupportInitialize)this).EndInit();
            this.ResumeLayout(false);
        }
    }
}
