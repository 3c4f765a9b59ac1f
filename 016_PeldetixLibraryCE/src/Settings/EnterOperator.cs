/*
 * Builds a fixed-size dialog in code, placing controls from top to bottom with a running y offset.
 * It shows an optional hint label, a drop-down list of operators that the caller fills through the
 * public cbxOperators, an OK button and an optional Cancel button. Both buttons set DialogResult,
 * so a modal ShowDialog closes with OK or Cancel. SelectedOperator then returns the chosen entry
 * as text.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Peldetix.Library.CE.Forms;

namespace Peldetix.Library.CE.Settings
{
    /// <summary>
    /// Wahl des Bedieners (beim Einschalten): eine Liste der Bediener (cbxOperators, vom Aufrufer
    /// gefüllt), OK und, wenn ein Text dafür kommt, Abbrechen.
    /// </summary>
    public class EnterOperator : ExtendedForm
    {
        public ComboBox cbxOperators;
        private Label lblInfo;
        private Button btnOK;
        private Button btnCancel;

        /// <param name="title">Titel des Fensters</param>
        /// <param name="okText">Text des OK-Knopfes</param>
        /// <param name="cancelText">Text des Abbrechen-Knopfes; leer = kein Abbrechen</param>
        /// <param name="infoText">Hinweis über der Liste; leer = kein Hinweis</param>
        public EnterOperator(string title, string okText, string cancelText, string infoText)
        {
            // Layout is suspended while the controls are added and resumed with false, so no
            // layout pass runs for each Add.
            SuspendLayout();
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;

            // Running vertical position. With a hint, the list sits at 32 and the buttons at 68,
            // giving a client height of 106. Without a hint, the list is at 8, the buttons at 44
            // and the height is 82.
            int y = 8;
            lblInfo = new Label();
            lblInfo.Text = infoText ?? string.Empty;
            lblInfo.Location = new Point(8, y);
            lblInfo.Size = new Size(224, 20);
            lblInfo.Visible = !string.IsNullOrEmpty(infoText);
            Controls.Add(lblInfo);
            if (lblInfo.Visible)
                y += 24;

            cbxOperators = new ComboBox();
            // DropDownList accepts only entries from the list; the user cannot type a name.
            cbxOperators.DropDownStyle = ComboBoxStyle.DropDownList;
            cbxOperators.Location = new Point(8, y);
            cbxOperators.Size = new Size(224, 24);
            cbxOperators.Name = "cbxOperators";
            Controls.Add(cbxOperators);
            y += 36;

            btnOK = new Button();
            // A null or empty okText falls back to the library's resource text.
            btnOK.Text = string.IsNullOrEmpty(okText) ? Res.LibCERes.MB_btnOK : okText;
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Size = new Size(100, 30);
            Controls.Add(btnOK);
            AcceptButton = btnOK;

            btnCancel = new Button();
            btnCancel.Text = cancelText ?? string.Empty;
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Size = new Size(100, 30);
            btnCancel.Visible = !string.IsNullOrEmpty(cancelText);
            Controls.Add(btnCancel);
            // Escape maps to Cancel only when that button is shown. When OK stands alone it is
            // centred: (240 - 100) / 2 = 70. Two buttons at 8 and 132 leave an 8-pixel margin on
            // each side.
            if (btnCancel.Visible)
            {
                CancelButton = btnCancel;
                btnOK.Location = new Point(8, y);
                btnCancel.Location = new Point(132, y);
            }
            else
            {
                btnOK.Location = new Point(70, y);
            }
            ClientSize = new Size(240, y + 38);
            ResumeLayout(false);
        }

        /// <summary>
        /// Der gewählte Bediener als Text ("" ohne Wahl).
        /// </summary>
        public string SelectedOperator
        {
            // Returns whatever ToString gives for the selected item, so the list may hold strings
            // or rows.
            get { return cbxOperators.SelectedItem != null ? cbxOperators.SelectedItem.ToString() : string.Empty; }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Preselects the first entry so that SelectedOperator is not empty when the caller
            // filled the list but set no selection.
            if (cbxOperators.SelectedIndex < 0 && cbxOperators.Items.Count > 0)
                cbxOperators.SelectedIndex = 0;
        }
    }
}
