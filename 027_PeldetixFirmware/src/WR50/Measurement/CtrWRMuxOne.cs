/*
 * One row of the mux assignment: a label R1..R3, a drop-down for no unit or units A to D, and a
 * state label whose colour shows the connection. MxChar converts between the drop-down position
 * and the address character through MuxChars. Every selection change is passed on as Changed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Peldetix.Firmware.WR50.Measurement
{
    /// <summary>
    /// Zuordnung eines Messkanals zu einer WR-Mux-Einheit (Seite "Setup" der Mux-Einstellung):
    /// Kanal N, gewählte Einheit (' ' = keine, 'A'..'D') und ihr Verbindungszustand.
    /// </summary>
    public class CtrWRMuxOne : UserControl
    {
        /// <summary>
        /// The index in this array equals the drop-down position. The blank entry is shown as "-".
        /// </summary>
        private static readonly char[] MuxChars = { ' ', 'A', 'B', 'C', 'D' };

        private Label lblCh;
        private ComboBox cbxMux;
        private Label lblState;
        private int _N;
        private bool _Connected;

        public event EventHandler Changed;

        public CtrWRMuxOne()
        {
            this.lblCh = new Label();
            this.cbxMux = new ComboBox();
            this.lblState = new Label();
            this.SuspendLayout();
            this.lblCh.Location = new Point(0, 4);
            this.lblCh.Size = new Size(40, 20);
            this.cbxMux.Location = new Point(44, 2);
            this.cbxMux.Size = new Size(60, 22);
            this.cbxMux.DropDownStyle = ComboBoxStyle.DropDownList;
            foreach (char c in MuxChars)
                this.cbxMux.Items.Add(c == ' ' ? "-" : c.ToString());
            this.cbxMux.SelectedIndex = 0;
            // Fires on every index change, including one caused by setting MxChar.
            this.cbxMux.SelectedIndexChanged += delegate { if (Changed != null) Changed(this, EventArgs.Empty); };
            this.lblState.Location = new Point(110, 4);
            this.lblState.Size = new Size(190, 20);
            this.Controls.Add(this.lblCh);
            this.Controls.Add(this.cbxMux);
            this.Controls.Add(this.lblState);
            this.Size = new Size(301, 31);
            this.ResumeLayout(false);
        }

        /// <summary>Kanalnummer 1..3</summary>
        public int N
        {
            get { return _N; }
            set
            {
                _N = value;
                lblCh.Text = "R" + value;
            }
        }

        /// <summary>Adresse der Mux-Einheit, ' ' ohne Mux</summary>
        public char MxChar
        {
            // No selection (-1) reads as the first entry, meaning no mux.
            get { return MuxChars[Math.Max(0, cbxMux.SelectedIndex)]; }
            set
            {
                // Lower case is accepted. An unknown character, for example 'E', selects no mux.
                int i = Array.IndexOf(MuxChars, char.ToUpper(value));
                cbxMux.SelectedIndex = i < 0 ? 0 : i;
            }
        }

        public bool isMux
        {
            get { return MxChar != ' '; }
        }

        public bool isConnected
        {
            get { return _Connected; }
            set
            {
                _Connected = value;
                // Only the colour changes here. The state text is set separately through Text.
                lblState.ForeColor = value ? Color.Green : Color.Red;
            }
        }

        /// <summary>Zustandstext neben der Auswahl</summary>
        public override string Text
        {
            get { return lblState.Text; }
            set { lblState.Text = value; }
        }
    }
}
