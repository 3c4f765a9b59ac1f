/*
 * Dialog for the four terminal names of each winding, built in code with one row of text boxes per
 * winding. The constructor fills the boxes from Config.WRMuxLabels. ShowDialogAndSave writes the
 * boxes back and saves only when the dialog closes with OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Peldetix.DataAdapter;
using Peldetix.Library.CE.Forms;

namespace Peldetix.Firmware.WR50.Measurement
{
    /// <summary>
    /// Klemmennamen der Wicklungen (Config.WRMuxLabels1..3, je Klemme 0..3, z.B. H0..H3): eine
    /// Zeile je Wicklung des Transformators; OK speichert sie in der Konfiguration.
    /// </summary>
    public class SetWRMuxLabels2 : ExtendedForm
    {
        private readonly int _Windings;
        private TextBox[,] txtLabel;
        private Button btnOk;
        private Button btnCancel;

        public SetWRMuxLabels2(int Windings)
        {
            // The winding count is clamped to 1..3; for example, 0 gives one row and 5 gives
            // three. This also keeps the index into WRMuxLabels within three entries.
            _Windings = Math.Max(1, Math.Min(3, Windings));
            txtLabel = new TextBox[_Windings, 4];
            this.SuspendLayout();
            Config cfg = Config.GetInstance;
            for (int w = 0; w < _Windings; w++)
            {
                Label l = new Label();
                l.Location = new Point(4, 20 + w * 40);
                l.Size = new Size(40, 20);
                l.Text = "WS" + (w + 1);
                Controls.Add(l);
                for (int t = 0; t < 4; t++)
                {
                    TextBox tb = new TextBox();
                    // Rows are 40 pixels apart and the four boxes in a row are 66 pixels apart.
                    tb.Location = new Point(48 + t * 66, 18 + w * 40);
                    tb.Size = new Size(60, 22);
                    tb.Text = cfg.WRMuxLabels[w].Value[t];
                    txtLabel[w, t] = tb;
                    Controls.Add(tb);
                }
            }
            this.btnOk = new Button();
            this.btnCancel = new Button();
            this.btnOk.Location = new Point(124, 200);
            this.btnOk.Size = new Size(90, 28);
            this.btnOk.Text = "OK";
            // The DialogResult on each button closes the modal dialog with that result, without a
            // click handler.
            this.btnOk.DialogResult = DialogResult.OK;
            this.btnCancel.Location = new Point(220, 200);
            this.btnCancel.Size = new Size(90, 28);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.DialogResult = DialogResult.Cancel;
            Controls.Add(btnOk);
            Controls.Add(btnCancel);
            this.ClientSize = new Size(320, 240);
            this.FullScreen = true;
            this.Name = "SetWRMuxLabels2";
            this.Text = "Terminals";
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Zeigt die Eingabe; mit OK werden die Klemmennamen gespeichert. Rückgabe: Ergebnis des
        /// Dialogs.
        /// </summary>
        public DialogResult ShowDialogAndSave(Transformer Trafo)
        {
            DialogResult r = ShowDialog();
            // Cancel or any other close returns before anything in Config changes.
            if (r != DialogResult.OK) return r;
            Config cfg = Config.GetInstance;
            for (int w = 0; w < _Windings; w++)
            {
                // A new array is assigned per winding. Entries are trimmed, so blank input is
                // stored as an empty string.
                string[] labels = new string[4];
                for (int t = 0; t < 4; t++)
                    labels[t] = txtLabel[w, t].Text.Trim();
                cfg.WRMuxLabels[w].Value = labels;
            }
            // One save after all rows have been written.
            cfg.Save();
            return r;
        }
    }
}
