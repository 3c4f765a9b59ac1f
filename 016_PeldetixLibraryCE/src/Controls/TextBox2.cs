/*
 * A custom-drawn field that the user never types into directly: a click opens a modal input chosen
 * by Validation, and the result goes to Text and, when bound, back into one DataRow column. The
 * DataSource and DataColumn setters each call SetDataSourceText, so text only appears once both
 * are set. Binding also subscribes to the row's table, so later row changes re-read the cell.
 * Faktor scales values for NumericNom and NumericLimits. For NumericNom and NumericNomVolt, a "0"
 * is shown as "-" and written back as "0".
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Peldetix.Library.CE.Controls.SIPTR;
using System.Data;

namespace Peldetix.Library.CE.Controls
{
    public partial class TextBox2 : Control
    {
        /// <summary>
        /// Applied only when it is not 1.0 and Validation is NumericNom or NumericLimits: the cell
        /// value is divided by it for display and the entered value is multiplied by it on
        /// write-back. Example: cell 2500 with Faktor 1000 shows "2.5"; entering 3 stores 3000.
        /// </summary>
        public float Faktor = 1.0f;
        /// <summary>
        /// LowerLimit and UpperLimit are passed to the input only for NumericLimits and
        /// NumericLimitsOrEmpty; both stay 0 until SetLimits or a direct assignment sets them.
        /// </summary>
        public float LowerLimit;
        public float UpperLimit;

        private string _Title;
        private DataRow _DataSource;

        private string _DataColumn = String.Empty;
        private SipEnums.eValidation _Validation;
        private SipEnums.eNegPos _PosNeg;

        /// <summary>
        /// Defaults: numeric input with both signs allowed.
        /// </summary>
        public TextBox2()
        {
            this._PosNeg = SipEnums.eNegPos.PosNeg;
            this._Validation = SipEnums.eValidation.Numeric;
        }

        public void SetLimits(float lower, float upper)
        {
            LowerLimit = lower;
            UpperLimit = upper;
        }

        protected override void Dispose(bool disposing)
        {
            // Assigning null unsubscribes Table_RowChanged from the old row's table, so the table
            // no longer reaches this control through that handler. It also leaves the displayed
            // text unchanged.
            this.DataSource = null;

            base.Dispose(disposing);
        }

        public SipEnums.eValidation Validation
        {
            get { return _Validation; }
            set { _Validation = value; }
        }

        public string Title
        {
            get { return _Title; }
            set { _Title = value; }
        }

        public SipEnums.eNegPos PosNeg
        {
            get { return _PosNeg; }
            set { _PosNeg = value; }
        }

        /// <summary>
        /// Hides Control.Text with new, so the "0" to "-" mapping only applies when the setter is
        /// called through a TextBox2 reference; a plain Control reference writes base.Text
        /// unchanged.
        /// </summary>
        public new string Text
        {
            get
            {
                return base.Text;
            }

            set
            {
                switch (Validation)
                {
                    case SipEnums.eValidation.NumericNom:
                    case SipEnums.eValidation.NumericNomVolt:
                        // Only the exact string "0" is mapped; "0.0" or "00" are shown as given.
                        if (value == "0")
                        {
                            base.Text = "-";
                            break;
                        }

                        base.Text = value;
                        break;

                    case SipEnums.eValidation.Numeric:
                    case SipEnums.eValidation.NumericInt:
                    case SipEnums.eValidation.NumericLimits:
                    case SipEnums.eValidation.NumericLimitsOrEmpty:
                        base.Text = value;
                        break;

                    default:
                        base.Text = value;
                        break;
                }
            }
        }

        /// <summary>
        /// Does nothing unless both a row and a column are set, so it is safe to call from either
        /// setter in any order.
        /// </summary>
        private void SetDataSourceText()
        {
            if (_DataSource != null)
            {
                if (!String.IsNullOrEmpty(_DataColumn))
                {
                    if (((Validation == SipEnums.eValidation.NumericNom) || (Validation == SipEnums.eValidation.NumericLimits)) && (Faktor != 1.0f))
                    {
                        // Example: a cell of 1500 with Faktor 1000 gives 1.5 and Text "1.5"; the
                        // string format follows the current culture.
                        this.Text = (Convert.ToSingle(_DataSource[this._DataColumn]) / Faktor).ToString();
                    }
                    else
                    {
                        this.Text = (_DataSource[this._DataColumn]).ToString();
                    }
                }
            }
        }

        public DataRow DataSource
        {
            get { return _DataSource; }
            set
            {
                // The handler is detached from the old table first, so switching rows never leaves
                // two tables calling Table_RowChanged.
                if (_DataSource != null)
                {
                    _DataSource.Table.RowChanged -= Table_RowChanged;
                }

                _DataSource = value;
                // Text is filled before subscribing; assigning null skips both the text update and
                // the subscription.
                this.SetDataSourceText();

                if (value != null)
                {
                    value.Table.RowChanged += Table_RowChanged;
                }
            }
        }

        public string DataColumn
        {
            get { return _DataColumn; }
            set
            {
                _DataColumn = value;
                this.SetDataSourceText();
            }
        }

        /// <summary>
        /// Declared on this class in addition to Control.TextChanged; OnTextChanged raises this one
        /// first and then lets the base raise its own.
        /// </summary>
        public event EventHandler TextChanged;

        protected override void OnTextChanged(EventArgs e)
        {
            // Refresh repaints synchronously, so the new text is visible before any handler runs.
            this.Refresh();

            if (TextChanged != null)
            {
                TextChanged(this, e);
            }

            base.OnTextChanged(e);
        }

        /// <summary>
        /// Raised only at the end of EnterValue, after the row has been written, with null
        /// EventArgs, even if the value did not change.
        /// </summary>
        public event EventHandler TextChangedSIP;

        protected override void OnPaint(PaintEventArgs e)
        {
            // A disabled field takes its parent's background and gets no border.
            e.Graphics.Clear(this.Enabled ? Color.White : this.Parent.BackColor);

            Rectangle rBorder = new Rectangle(0, 0, this.Width - 1, this.Height - 1);
            // The text area is inset 2 px left and 1 px top inside the border.
            RectangleF rText = (RectangleF)new Rectangle(2, 1, this.Width - 4, this.Height - 2);

            if (this.Enabled)
            {
                e.Graphics.DrawRectangle(new Pen(Color.Black, 1), rBorder);
            }

            StringFormat strFormat = new StringFormat();

            // Values not listed here, such as NumericUnit and TextNumeric, keep the default Near
            // alignment.
            switch (this.Validation)
            {
                case SipEnums.eValidation.None:
                    strFormat.Alignment = StringAlignment.Near;
                    break;

                case SipEnums.eValidation.Numeric:
                    strFormat.Alignment = StringAlignment.Far;
                    break;

                case SipEnums.eValidation.NumericInt:
                    strFormat.Alignment = StringAlignment.Center;
                    break;

                case SipEnums.eValidation.NumericNom:
                case SipEnums.eValidation.NumericNomVolt:
                case SipEnums.eValidation.NumericLimits:
                case SipEnums.eValidation.NumericLimitsOrEmpty:
                    strFormat.Alignment = StringAlignment.Far;
                    break;

                case SipEnums.eValidation.Text:
                    strFormat.Alignment = StringAlignment.Near;
                    break;
            }

            strFormat.LineAlignment = StringAlignment.Center;

            e.Graphics.DrawString(this.Text, this.Font, new SolidBrush(this.ForeColor), rText, strFormat);

            strFormat.Dispose();

            base.OnPaint(e);
        }

        /// <summary>
        /// Clicks on a disabled field are ignored entirely, including the base Click event.
        /// </summary>
        protected override void OnClick(EventArgs e)
        {
            if (!this.Enabled)
            {
                return;
            }

            // DisableControl (z. B. die Befehlsleiste) ist gesperrt, solange die Eingabe offen ist.
            Control disable = DisableControl;
            // DisableControl is re-enabled only if it was enabled before, and the finally block
            // restores it even when the input throws.
            bool wasEnabled = disable != null && disable.Enabled;
            if (wasEnabled)
                disable.Enabled = false;
            try
            {
                EnterValue();
            }
            finally
            {
                if (wasEnabled)
                    disable.Enabled = true;
            }

            // base.OnClick runs after the dialog, so Click handlers already see the new value.
            base.OnClick(e);
        }

        /// <summary>
        /// Control, das gesperrt wird, solange die Eingabe (Tastatur) offen ist; null = keines.
        /// </summary>
        public Control DisableControl { get; set; }

        /// <summary>
        /// Das Feld kennt keine Teilauswahl (die Eingabe ersetzt immer den ganzen Text);
        /// SelectAll setzt den Fokus auf das Feld.
        /// </summary>
        public void SelectAll()
        {
            // There is no selection to extend, so this only focuses the field and schedules a
            // repaint.
            Focus();
            Invalidate();
        }

        /// <summary>
        /// Opens the input dialog that matches Validation, stores the result in Text, then writes
        /// it back to the bound cell and raises TextChangedSIP. With None or any value without a
        /// case, no dialog opens, but the write-back and the event still happen.
        /// </summary>
        private void EnterValue()
        {

            // Title kann noch von außen gesetzt werden
            String sTitle = Title;
            if (String.IsNullOrEmpty(sTitle))
            {
                // Every "txt" in Name is removed, e.g. "txtVoltage" gives the title "Voltage".
                sTitle = this.Name.Replace("txt", String.Empty);
            }

            switch (Validation)
            {
                case SipEnums.eValidation.NumericNom:
                case SipEnums.eValidation.NumericNomVolt:

                    // NumericNom and NumericNomVolt force positive-only input regardless of
                    // PosNeg.
                    String sInput = NumericInput.Input(sTitle, this.Text, false, SipEnums.eNegPos.Pos);

                    Text = sInput;
                    break;
                case SipEnums.eValidation.Numeric:
                    Text = NumericInput.Input(sTitle, Text, false, PosNeg);
                    break;
                case SipEnums.eValidation.NumericInt:
                    // The true argument selects integer input; the Numeric case above passes
                    // false.
                    Text = NumericInput.Input(sTitle, Text, true, PosNeg);
                    break;
                case SipEnums.eValidation.NumericUnit:
                    // Zahl mit Einheit (z. B. "12.5 m") auf der Tastatur mit den Einheiten-Tasten.
                    using (Peldetix.Library.CE.SIP.WR.SIPNumericUnits sip = new Peldetix.Library.CE.SIP.WR.SIPNumericUnits())
                    {
                        sip.Title = sTitle;
                        sip.Text = Text;
                        // Text changes only when the dialog returns OK.
                        if (sip.ShowDialog() == DialogResult.OK)
                            Text = sip.Text;
                    }
                    break;
                case SipEnums.eValidation.Text:
                    Text = TextInput.Input(sTitle, Text);
                    break;

                case SipEnums.eValidation.TextNumeric:
                    Text = TextInput.Input(sTitle, Text, SipEnums.eLayout.CharsSpecial);
                    break;

                case SipEnums.eValidation.NumericLimits:
                    Text = NumericInput.Input(sTitle, Text, LowerLimit, UpperLimit);
                    break;

                case SipEnums.eValidation.NumericLimitsOrEmpty:
                    Text = NumericInput.Input(sTitle, Text, false, SipEnums.eNegPos.PosNeg, LowerLimit, UpperLimit, true);
                    break;
            }

            // Writing the cell can make the table raise RowChanged, which re-reads the cell
            // through Table_RowChanged; the displayed text then becomes the stored value, e.g.
            // "2.50" stored as 2500 with Faktor 1000 comes back as "2.5".
            if ((DataSource != null) && (!String.IsNullOrEmpty(DataColumn)))
            {
                if (((Validation == SipEnums.eValidation.NumericNom) || (Validation == SipEnums.eValidation.NumericLimits)) && (Faktor != 1.0f))
                {
                    try
                    {
                        // Parsed with the current culture; an empty or non-numeric text such as
                        // "-" lands in the catch block and stores 0.
                        Single sTmp = Convert.ToSingle(Text);
                        DataSource[DataColumn] = sTmp * Faktor;
                    }
                    catch
                    {
                        DataSource[DataColumn] = 0;
                    }
                }
                else
                {
                    // For NumericNom and NumericNomVolt the display placeholder "-" is stored as
                    // "0". Every other case stores the raw string and leaves the conversion to the
                    // column type.
                    DataSource[DataColumn] = (((Validation == SipEnums.eValidation.NumericNom) || (Validation == SipEnums.eValidation.NumericNomVolt)) && (Text == "-")) ? "0" : Text;
                }
            }

            if (TextChangedSIP != null)
            {
                TextChangedSIP(this, null);
            }
        }

        public void Activate()
        {
            // Runs the same path as a user click, including the DisableControl lock and the Click
            // handlers.
            OnClick(EventArgs.Empty);
        }

        /// <summary>
        /// Fires for every row of the table, so it filters to the bound row.
        /// </summary>
        void Table_RowChanged(object sender, DataRowChangeEventArgs e)
        {
            try
            {
                if ((e.Action == DataRowAction.Change) || (e.Action == DataRowAction.Add) || (e.Action == DataRowAction.Commit))
                {

                    // Rows still in the Added state are skipped. After AcceptChanges the Commit
                    // action arrives with the row no longer Added, and the text is refreshed then.
                    if ((e.Row == DataSource) && (DataSource.RowState != DataRowState.Added))
                    {
                        SetDataSourceText();
                    }
                }
            }
            catch { }
        }
    }
}
