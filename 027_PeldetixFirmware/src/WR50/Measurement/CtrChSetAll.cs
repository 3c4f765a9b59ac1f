/*
 * Edits the channel setup for up to three channels and writes each change straight into the shared
 * Config singleton. RefreshControls loads all fields from Config while the _Refreshing guard is
 * set, so that filling the controls in code does not loop back through Channel_Changed or
 * Caption_Changed. User edits then update WRMeasConfig1, WRMeasConfig2 and ChCaption and raise
 * WSChanged and CaptionChanged for the owner. SetTrafo fills the winding lists from a transformer.
 * The static members read Config to set controls on the main window.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Peldetix.DataAdapter;
using Peldetix.Library.CE.Settings;
using Peldetix.Library.CE.SerialPort.WR;

namespace Peldetix.Firmware.WR50.Measurement
{
    /// <summary>
    /// Kanalbelegung (Seite "Config" der Einstellungen): je Messkanal R1..R3 an/aus, Wicklung
    /// (WRMeasConfig1: 0 = aus, 1..3 = Wicklung), Phase mit Klemmen (WRMeasConfig2, z.B.
    /// "a:H1-H2") und Bezeichnung (ChCaption). Die statischen Methoden übertragen die Belegung
    /// auf das Hauptfenster.
    /// </summary>
    public class CtrChSetAll : UserControl
    {
        /// <summary>Phasen der Messung und ihre Klemmen (WRMuxCmdStrings)</summary>
        private static readonly string[] Phases = { "a:1-2", "b:2-3", "c:3-1", "d:1-0", "e:2-0", "f:3-0" };

        /// <summary>
        /// Ch is the 0-based row index. The second argument is the first character of the selected
        /// phase text and the third is the whole text; both are empty when no phase is selected.
        /// </summary>
        public delegate void delCaptionChanged(int Ch, string Phase, string ProfilString);

        /// <summary>
        /// Raised only when a user edit changes the channel's WRMeasConfig1 value (on/off or
        /// winding), not when only the phase changes.
        /// </summary>
        public event EventHandler WSChanged;
        public event delCaptionChanged CaptionChanged;

        /// <summary>
        /// Parallel arrays with one entry per row 0..2. Each control's Tag holds that index, so the
        /// shared handlers know which row fired.
        /// </summary>
        private CheckBox[] chkCh = new CheckBox[3];
        private ComboBox[] cbxWS = new ComboBox[3];
        private ComboBox[] cbxPhase = new ComboBox[3];
        private TextBox[] txtCaption = new TextBox[3];
        private Label[] lblMux = new Label[3];
        /// <summary>
        /// Disabled while a caption text box has focus and enabled again when it loses focus. While
        /// null, focus changes have no effect.
        /// </summary>
        private System.Windows.Forms.Control _ParentControl;
        /// <summary>
        /// Set while fields are filled from Config, so the change handlers return at once and
        /// neither write back nor save.
        /// </summary>
        private bool _Refreshing;
        /// <summary>
        /// Read only by RefreshMuxString, which appends an "(int.)" marker to the mux labels when
        /// it is true.
        /// </summary>
        private bool _WRMuxPreset;
        private Transformer _Trafo;

        public CtrChSetAll()
        {
            this.SuspendLayout();
            for (int i = 0; i < 3; i++)
            {
                // Each row is 44 pixels high: row 0 is at y=4, row 1 at 48 and row 2 at 92. The
                // mux label sits 23 pixels below the combo boxes.
                int y = 4 + i * 44;
                chkCh[i] = new CheckBox();
                chkCh[i].Location = new Point(2, y);
                chkCh[i].Size = new Size(44, 20);
                chkCh[i].Text = "R" + (i + 1);
                chkCh[i].Tag = i;
                // Checkbox, winding and phase changes all go through Channel_Changed, which
                // rewrites both config arrays for the row.
                chkCh[i].CheckStateChanged += new EventHandler(Channel_Changed);
                cbxWS[i] = new ComboBox();
                cbxWS[i].Location = new Point(48, y);
                cbxWS[i].Size = new Size(70, 22);
                cbxWS[i].DropDownStyle = ComboBoxStyle.DropDownList;
                cbxWS[i].Tag = i;
                cbxWS[i].SelectedIndexChanged += new EventHandler(Channel_Changed);
                cbxPhase[i] = new ComboBox();
                cbxPhase[i].Location = new Point(122, y);
                cbxPhase[i].Size = new Size(90, 22);
                cbxPhase[i].DropDownStyle = ComboBoxStyle.DropDownList;
                cbxPhase[i].Tag = i;
                cbxPhase[i].SelectedIndexChanged += new EventHandler(Channel_Changed);
                txtCaption[i] = new TextBox();
                txtCaption[i].Location = new Point(216, y);
                txtCaption[i].Size = new Size(86, 22);
                txtCaption[i].Tag = i;
                txtCaption[i].TextChanged += new EventHandler(Caption_Changed);
                // GotFocus and LostFocus toggle the registered parent control, so it is disabled
                // exactly while a caption is being edited.
                txtCaption[i].GotFocus += delegate { if (_ParentControl != null) _ParentControl.Enabled = false; };
                txtCaption[i].LostFocus += delegate { if (_ParentControl != null) _ParentControl.Enabled = true; };
                lblMux[i] = new Label();
                lblMux[i].Location = new Point(48, y + 23);
                lblMux[i].Size = new Size(254, 18);
                Controls.Add(chkCh[i]);
                Controls.Add(cbxWS[i]);
                Controls.Add(cbxPhase[i]);
                Controls.Add(txtCaption[i]);
                Controls.Add(lblMux[i]);
            }
            this.Size = new Size(305, 177);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Every read and write in this class goes through the Config singleton, so changes are
        /// shared with all other users of Config.
        /// </summary>
        private static Config Cfg
        {
            get { return Config.GetInstance; }
        }

        #region Hauptfenster
        /// <summary>
        /// Häkchen des Kanals im Hauptfenster nach der Belegung.
        /// </summary>
        public static void SetChannelEnable(int i, CheckBox ckb)
        {
            // A null checkbox or an index outside 0..2 is ignored. The box is ticked for any
            // non-zero winding number.
            if (ckb == null || i < 0 || i > 2) return;
            ckb.Checked = Cfg.WRMeasConfig1.Value[i] != 0;
        }

        /// <summary>
        /// Bezeichnung des Kanals im Hauptfenster.
        /// </summary>
        public static void SetChannelCaption(int Ch, Label lbl)
        {
            if (lbl == null || Ch < 0 || Ch > 2) return;
            lbl.Text = Cfg.ChCaption[Ch].Value;
        }

        /// <summary>
        /// Der Host schaltet eine Mux-Einheit: true, wenn sie einem Messkanal zugeordnet ist (die
        /// Anzeige der Kanäle ist dann neu aufzubauen).
        /// </summary>
        public static bool SetConfigFromHost(WRMUX Mux, string Cmd)
        {
            // Cmd is only checked for being non-empty. The result depends only on whether Mux.cAdr
            // occurs in MuxConfigString; for example "AB " with address B gives true.
            if (Mux == null || string.IsNullOrEmpty(Cmd)) return false;
            return Cfg.MuxConfigString.Value.IndexOf(Mux.cAdr) >= 0;
        }
        #endregion

        public void DisableParentControl(System.Windows.Forms.Control c)
        {
            _ParentControl = c;
        }

        /// <summary>
        /// Setting this does not refresh the labels by itself; call RefreshMuxString afterwards.
        /// </summary>
        public bool WRMuxPreset
        {
            get { return _WRMuxPreset; }
            set { _WRMuxPreset = value; }
        }

        /// <summary>
        /// Wicklungen des Transformators zur Auswahl; danach die Belegung aus der Konfiguration.
        /// </summary>
        public void SetTrafo(Transformer Trafo)
        {
            // The transformer decides how many WS entries RefreshControls offers. With null, three
            // are offered.
            _Trafo = Trafo;
            RefreshControls();
        }

        /// <summary>
        /// Klemmennamen einer Mux-Bezeichnung haben sich geändert.
        /// </summary>
        public void UpdateLabels(Cfg cfg)
        {
            UpdateMuxLabels();
        }

        /// <summary>
        /// Phasentexte mit den Klemmennamen der gewählten Wicklung.
        /// </summary>
        public void UpdateMuxLabels()
        {
            // The guard is needed because clearing and refilling the items fires
            // SelectedIndexChanged, which would otherwise write a half-built selection into
            // Config.
            _Refreshing = true;
            for (int i = 0; i < 3; i++)
            {
                int sel = cbxPhase[i].SelectedIndex;
                // The winding is 1-based. An unselected winding box (index -1) maps to 1 through
                // Math.Max, so the terminal names always come from an existing winding.
                DataAdapter.DataAdapter.WS ws = (DataAdapter.DataAdapter.WS)Math.Max(1, cbxWS[i].SelectedIndex + 1);
                cbxPhase[i].Items.Clear();
                foreach (string p in Phases)
                    cbxPhase[i].Items.Add(Cfg.TerminalName(ws, p));
                // Restores the previous phase by position. With no earlier selection (-1), the
                // first phase is chosen.
                cbxPhase[i].SelectedIndex = Math.Max(0, sel);
            }
            _Refreshing = false;
        }

        /// <summary>
        /// Zuordnung der Mux-Einheiten je Kanal anzeigen (MuxConfigString).
        /// </summary>
        public void RefreshMuxString()
        {
            // Three spaces are appended so that s[0..2] exists even for a short or empty string. A
            // space, x or X means no mux; for example "A x" gives "Mux A" and two empty labels.
            string s = Cfg.MuxConfigString.Value + "   ";
            for (int i = 0; i < 3; i++)
            {
                char c = s[i];
                lblMux[i].Text = (c == ' ' || c == 'x' || c == 'X') ? string.Empty : "Mux " + c + (_WRMuxPreset ? " (int.)" : string.Empty);
            }
        }

        /// <summary>
        /// Bezeichnungen setzen (z.B. ohne Profil wieder "R1".."R3").
        /// </summary>
        public void UpdateCaptionTxbWithConfig(string[] Captions)
        {
            // Stops at the shorter of three and the array length. Setting the text box also fires
            // Caption_Changed (unless refreshing), which writes the same caption again and raises
            // CaptionChanged.
            for (int i = 0; i < 3 && i < Captions.Length; i++)
            {
                Cfg.ChCaption[i].Value = Captions[i];
                txtCaption[i].Text = Captions[i];
            }
        }

        /// <summary>
        /// Alle Felder aus der Konfiguration.
        /// </summary>
        public void RefreshControls()
        {
            _Refreshing = true;
            // Rows at or above UChannels.Num are hidden but are still filled from Config.
            int channels = Cfg.UChannels.Num;
            for (int i = 0; i < 3; i++)
            {
                cbxWS[i].Items.Clear();
                // The count is the number of winding systems, at least one when that array is
                // empty, or three when there is no transformer.
                int n = (_Trafo != null && _Trafo.WindingSystems != null) ? Math.Max(1, _Trafo.WindingSystems.Length) : 3;
                for (int w = 1; w <= n; w++)
                    cbxWS[i].Items.Add("WS" + w);
                int ws = Cfg.WRMeasConfig1.Value[i];
                chkCh[i].Checked = ws != 0;
                // A stored 0 (off) or an out-of-range winding is clamped into the list. For
                // example, ws=0 selects WS1, and ws=5 with two windings selects WS2.
                cbxWS[i].SelectedIndex = Math.Max(0, Math.Min(n - 1, ws - 1));
                txtCaption[i].Text = Cfg.ChCaption[i].Value;
                bool visible = i < channels;
                chkCh[i].Visible = cbxWS[i].Visible = cbxPhase[i].Visible = txtCaption[i].Visible = lblMux[i].Visible = visible;
            }
            _Refreshing = false;
            UpdateMuxLabels();
            // UpdateMuxLabels clears the guard on return, so it is set again before the phase
            // selections are applied.
            _Refreshing = true;
            for (int i = 0; i < 3; i++)
            {
                string conf = Cfg.WRMeasConfig2.Value[i];
                // Only the first character of the stored text counts: 'a'..'f' select positions
                // 0..5, and anything else or an empty text selects the first phase. For example,
                // "c:H3-H1" gives 2.
                int p = (string.IsNullOrEmpty(conf)) ? 0 : Math.Max(0, "abcdef".IndexOf(conf[0]));
                cbxPhase[i].SelectedIndex = p;
            }
            _Refreshing = false;
            RefreshMuxString();
        }

        private void Channel_Changed(object sender, EventArgs e)
        {
            if (_Refreshing) return;
            // The Tag holds the row index assigned in the constructor.
            int i = (int)((System.Windows.Forms.Control)sender).Tag;
            // The array is cloned, changed and assigned back as a whole, so the setting's Value
            // setter receives a new array.
            int[] conf = (int[])Cfg.WRMeasConfig1.Value.Clone();
            int old = conf[i];
            // An unticked channel stores 0. A ticked one stores the 1-based winding; for example,
            // WS2 selected gives 2.
            conf[i] = chkCh[i].Checked ? cbxWS[i].SelectedIndex + 1 : 0;
            Cfg.WRMeasConfig1.Value = conf;
            // Only a winding change needs the phase texts rebuilt, because the terminal names
            // depend on the winding.
            if (sender == cbxWS[i]) UpdateMuxLabels();

            string[] conf2 = (string[])Cfg.WRMeasConfig2.Value.Clone();
            // The stored phase is the displayed text with its terminal names. RefreshControls
            // later reads only its first letter.
            string phase = (string)cbxPhase[i].SelectedItem ?? string.Empty;
            conf2[i] = phase;
            Cfg.WRMeasConfig2.Value = conf2;
            // Each checkbox, winding or phase edit is saved immediately.
            Cfg.Save();

            // old holds the value before the edit, so WSChanged fires only on a real change.
            // CaptionChanged is raised on every edit here.
            if (old != conf[i] && WSChanged != null) WSChanged(this, EventArgs.Empty);
            if (CaptionChanged != null) CaptionChanged(i, phase.Length > 0 ? phase.Substring(0, 1) : string.Empty, phase);
        }

        private void Caption_Changed(object sender, EventArgs e)
        {
            if (_Refreshing) return;
            int i = (int)((System.Windows.Forms.Control)sender).Tag;
            // The caption goes into Config, but no Save call is made in this handler.
            Cfg.ChCaption[i].Value = txtCaption[i].Text;
            string phase = (string)cbxPhase[i].SelectedItem ?? string.Empty;
            if (CaptionChanged != null) CaptionChanged(i, phase.Length > 0 ? phase.Substring(0, 1) : string.Empty, phase);
        }
    }
}
