/*
 * Builds a modal choice dialog in code: a title label, one full-width button per item stacked
 * downward, and a final cancel button, after which the client area is sized to the stack. Each
 * item button carries its index in Tag. Button_Click copies that index to SelectedIndex and sets
 * DialogResult, which ends ShowDialog. ShowForm creates, shows and disposes the dialog, and it
 * reads SelectedIndex before disposal, so callers get the chosen index or -1.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Peldetix.Library.CE.Settings;

namespace Peldetix.Library.CE.Forms
{
    /// <summary>
    /// Auswahl-Fenster: ein Titel und untereinander ein Knopf je Eintrag. ShowForm liefert den
    /// Index des gedrückten Knopfes oder -1, wenn das Fenster ohne Wahl geschlossen wurde.
    /// </summary>
    public class PopUpButtons : PopUpForm
    {
        private const int ButtonHeight = 36;
        private const int Gap = 6;
        private readonly Label _lblTitle = new Label();
        private readonly Button[] _buttons;
        private readonly Button _btnCancel = new Button();

        /// <summary>
        /// Index des gewählten Eintrags, -1 ohne Wahl.
        /// </summary>
        public int SelectedIndex { get; private set; }

        public PopUpButtons(Config cfg, string title, string[] items)
        {
            SelectedIndex = -1;
            // A null list gives a dialog with only the title and the cancel button, which returns
            // -1.
            items = items ?? new string[0];
            FormBorderStyle = FormBorderStyle.None;
            ControlBox = false;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            KeyPreview = true;
            Text = title;
            // Width is the screen width minus a 40-pixel margin, clamped to 200..300 pixels: a
            // 240-wide screen gives 200, and a 480-wide screen gives 300.
            int width = Math.Min(300, Math.Max(200, FullScreenSize.Width - 40));

            if (cfg != null && cfg.ColorBackground != null)
                BackColor = cfg.ColorBackground.Value;
            _lblTitle.Text = title;
            _lblTitle.TextAlign = ContentAlignment.MiddleCenter;
            _lblTitle.Location = new Point(0, 0);
            _lblTitle.Size = new Size(width, 28);
            _lblTitle.Font = new Font(Font, FontStyle.Bold);
            if (cfg != null && cfg.ColorHeader != null)
            {
                _lblTitle.BackColor = cfg.ColorHeader.Value;
                _lblTitle.ForeColor = cfg.ColorHeaderText.Value;
            }
            Controls.Add(_lblTitle);

            // Layout runs top to bottom in y. The title height of 28 plus Gap 6 puts the first
            // button at 34, and each button adds 42, so three items place cancel at 160 and the
            // client height ends at 202.
            int y = _lblTitle.Bottom + Gap;
            _buttons = new Button[items.Length];
            for (int i = 0; i < items.Length; i++)
            {
                Button b = new Button();
                b.Text = items[i];
                // Button_Click unboxes this stored index into SelectedIndex.
                b.Tag = i;
                b.Location = new Point(Gap, y);
                b.Size = new Size(width - 2 * Gap, ButtonHeight);
                b.Click += Button_Click;
                if (cfg != null && cfg.ColorPanel != null)
                    b.BackColor = cfg.ColorPanel.Value;
                Controls.Add(b);
                _buttons[i] = b;
                y += ButtonHeight + Gap;
            }
            _btnCancel.Text = Res.LibCERes.MB_btnCancel;
            _btnCancel.Location = new Point(Gap, y);
            _btnCancel.Size = new Size(width - 2 * Gap, ButtonHeight);
            _btnCancel.Click += delegate { SelectedIndex = -1; DialogResult = DialogResult.Cancel; };
            Controls.Add(_btnCancel);
            // As CancelButton it also handles the form's cancel key, and SelectedIndex stays at
            // -1.
            CancelButton = _btnCancel;
            y += ButtonHeight + Gap;

            ClientSize = new Size(width, y);
            StartPosition = eStartPosition.CenterScreen;
        }

        /// <summary>
        /// Die Knöpfe der Einträge (für Tests und Fernbedienung).
        /// </summary>
        public Button[] Buttons
        {
            get { return _buttons; }
        }

        private void Button_Click(object sender, EventArgs e)
        {
            // Setting DialogResult closes the modal dialog, so ShowDialog returns right after
            // this.
            SelectedIndex = (int)((Button)sender).Tag;
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Zeigt die Auswahl modal und liefert den Index des gewählten Eintrags, -1 ohne Wahl.
        /// </summary>
        public static int ShowForm(Config cfg, string title, string[] items)
        {
            using (PopUpButtons f = new PopUpButtons(cfg, title, items))
            {
                f.ShowDialog();
                return f.SelectedIndex;
            }
        }
    }
}
