/*
 * Shows a single shared on-screen-keyboard text entry dialog and returns the edited string. Input
 * creates the shared form on first use, loads the title, text and keyboard layout into it, runs it
 * modally and returns the new text only when the dialog ends with OK. Enter from the hardware
 * keyboard or the on-screen keyboard closes it with OK. The keyboard handler edits the text box
 * for Backspace, and switches layouts through the toUpper flag, which both Shift and "abc" read.
 */
using System;
using System.Windows.Forms;
using System.Globalization;

using Peldetix.Library.CE.Forms;

using Resco.Controls.Keyboard;

namespace Peldetix.Library.CE.Controls.SIPTR
{
    public partial class TextInput : PopUpForm
    {
        #region constructor & destructor

        private TextInput()
        {
            this.InitializeComponent();

            // Handle the char entered in KeyPreview mode
            this.KeyPress += Event_KeyPress;

            // Handle the char entered in non-KeyPreview mode
            textBox1.KeyPress += Event_KeyPress;

        }

        /// <summary>
        /// Setting DialogResult on a form shown with ShowDialog ends its modal loop, so Enter
        /// closes the dialog with OK.
        /// </summary>
        void Event_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)Keys.Enter)
            {
                this.DialogResult = DialogResult.OK;
            }

        }

        /// <summary>
        /// Returns the one shared form, creating it on the first call; later calls and Input reuse
        /// the same instance.
        /// </summary>
        public static TextInput CreateInstance()
        {
            if (_this == null)
            {
                _this = new TextInput();
            }
            return _this;
        }
        #endregion

        #region public methods
        public static string Input(string title, string text)
        {
            return Input(title, text, SipEnums.eLayout.CharsLower);
        }

        /// <summary>
        /// If construction fails, _this stays null and the next line throws; the outer catch shows
        /// the message and the caller gets its original text back.
        /// </summary>
        public static string Input(string title, string text, SipEnums.eLayout LayoutIndex)
        {
            try
            {
                // Show the form
                if (_this == null)
                {
                    StatusForm sf = new StatusForm();
                    sf.Show("Loading...", "", false);
                    try
                    {
                        _this = new TextInput();
                    }
                    catch (Exception err)
                    {
                        MessageBox2.Show(err.Message);
                    }
                    sf.Close();
                    sf.Dispose();
                }
                _this.textBox1.Text = text;
                _this.textBox1.SelectAll();
                _this.Text = title;
                // The enum value is used directly as the keyboard's layout index.
                _this.customKeyboard1.ActiveLayoutIndex = (int)LayoutIndex;

                // Always default to lower case
                _this.toUpper = false;
                // The keyboard is redrawn before ShowDialog starts the modal loop. (The device also
                // showed the form first; desktop frameworks refuse ShowDialog on a visible form.)
                _this.customKeyboard1.Refresh();
                _this.ShowDialog();

                // Any result other than OK leaves text as passed in, so a cancelled dialog returns
                // the original string.
                if (_this.DialogResult == DialogResult.OK)
                {
                    text = _this.textBox1.Text;
                }
                LastDialogResult = _this.DialogResult;
                // The form is hidden rather than disposed so the next call can reuse it.
                _this.Hide();
            }
            catch (Exception err)
            {
                MessageBox2.Show(err.Message);
            }
            return text;
        }
        #endregion

        #region private methods
        //this method handle all special keys on keyboard
        private void customKeyboard1_KeyboardKeyUp(object sender, Resco.Controls.Keyboard.KeyPressedEventArgs e)
        {

            // Enter is marked handled so the keyboard does not pass it on, then closes the dialog
            // with OK.
            if (e.Key.KeyText.Equals("Enter"))
            {
                //this will handle enter key
                e.Handled = true;
                this.DialogResult = DialogResult.OK;
                this.Close();
                return;
            }

            if (e.Key.KeyText.Equals("Backspace"))
            {
                try
                {
                    // Preserve the text selection
                    int selectStart = this.textBox1.SelectionStart;
                    // With no selection one character before the caret is removed: for "abcd" with
                    // the caret at 3, index 2 goes, giving "abd" with the caret at 2; at position
                    // 0 nothing changes.
                    if (string.IsNullOrEmpty(this.textBox1.SelectedText))
                    {
                        if (selectStart > 0)
                        {
                            int replDelta = Math.Max(0, this.textBox1.SelectionStart - 1);
                            this.textBox1.Text = this.textBox1.Text.Remove(replDelta, 1);
                            this.textBox1.SelectionStart = replDelta;
                        }
                    }
                    else
                    {
                        // Assigning Text moves the caret, so the saved selection start is restored
                        // after removing the selected range.
                        this.textBox1.Text = this.textBox1.Text.Remove(this.textBox1.SelectionStart, this.textBox1.SelectionLength);
                        this.textBox1.SelectionStart = selectStart;
                    }
                }
                catch { };
                e.Handled = true;
                return;
            }

            if (e.Key.KeyText.Equals("Shift"))
            {
                this.toUpper = !this.toUpper;
                e.Handled = true;
                // Layout 1 holds upper case letters and layout 0 lower case, chosen from the flag
                // just toggled.
                this.customKeyboard1.ActiveLayoutIndex = this.toUpper ? 1 : 0;
                return;
            }

            if (e.Key.KeyText.Equals("abc"))
            {
                e.Handled = true;
                // Returns from another layout to the letter layout that matches the current case.
                this.customKeyboard1.ActiveLayoutIndex = this.toUpper ? 1 : 0;
                return;
            }

            if (e.Key.KeyText.Equals("SChar"))
            {
                e.Handled = true;
                this.customKeyboard1.ActiveLayoutIndex = 2;
                return;
            }

            // Always revert to lower case
            try
            {
                // Other keys are lowered first and raised again only when toUpper is set, so "A"
                // becomes "a" unless Shift is active.
                e.Key.KeyText = e.Key.KeyText.ToLower(CultureInfo.InvariantCulture);
                if (this.toUpper)
                {
                    e.Key.KeyText = e.Key.KeyText.ToUpper(CultureInfo.InvariantCulture);
                }
            }
            catch { };
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
    }
}
