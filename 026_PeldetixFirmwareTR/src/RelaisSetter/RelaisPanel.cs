/*
 * Edits the relay setting of one winding side and reports it as a code string. On the H side four
 * buttons each cycle through "1", "0" and "-", and their texts joined give the four-character
 * code. On the X side two combo boxes give the terminal index for input and return, and three
 * checkboxes add a bit mask, giving a three-digit code. Every change runs CheckError, which
 * recomputes Error and raises ErrorChanged. Switching WindingSystem swaps which set of controls is
 * visible.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Peldetix.DataAdapter;

namespace Peldetix.Firmware.TR.RelaisSetter
{
    /// <summary>
    /// Relaiseinstellung einer Wicklungsseite für den Relais-Setzer (cRelaisSetter).
    /// H-Seite: je Klemme H1, H2, H3, H0 ein Knopf, der zwischen "1" (an Prüfspannung), "0" (an
    /// Rückleiter) und "-" (offen) wechselt; ergibt den 4-stelligen Code von RelaisCodeH.
    /// X-Seite: Klemme an Messeingang und an Rückleiter (0..3) und die mit X0 verbundenen
    /// Klemmen (Bitmaske X1=1, X2=2, X3=4); ergibt den 3-stelligen Code von RelaisCodeX
    /// ("000" = aus).
    /// </summary>
    public class RelaisPanel : UserControl
    {
        /// <summary>
        /// Cycle order for the H buttons; a click moves to the next entry and wraps from "-" back
        /// to "1".
        /// </summary>
        private static readonly char[] HStates = new char[] { '1', '0', '-' };

        private DataAdapter.DataAdapter.WS _WindingSystem = DataAdapter.DataAdapter.WS.Primary;
        private bool _Error;
        private bool _NoTest;

        private Label lblTitle;
        private Button[] btnH = new Button[4];
        private Label[] lblH = new Label[4];
        private ComboBox cbXHigh;
        private ComboBox cbXLow;
        private CheckBox[] chkX0 = new CheckBox[3];

        /// <summary>
        /// Meldet, dass Error sich geändert haben kann.
        /// </summary>
        public event EventHandler ErrorChanged;

        public RelaisPanel()
        {
            InitializeComponent();
            UpdateLayoutWS();
        }

        /// <summary>
        /// Seite: WS.Primary (Oberspannung, 4 Klemmen) oder WS.Secondary (Unterspannung).
        /// </summary>
        public DataAdapter.DataAdapter.WS WindingSystem
        {
            get { return _WindingSystem; }
            set
            {
                _WindingSystem = value;
                UpdateLayoutWS();
                CheckError();
            }
        }

        private bool IsH
        {
            // Any value but WS.Secondary counts as the H side, Tertiary included.
            get { return _WindingSystem != DataAdapter.DataAdapter.WS.Secondary; }
        }

        /// <summary>
        /// Im Testbetrieb (Prüfplatz) wird jede Einstellung angenommen.
        /// </summary>
        public bool NoTest
        {
            get { return _NoTest; }
            // Re-runs the check so Error and ErrorChanged follow the new mode at once.
            set { _NoTest = value; CheckError(); }
        }

        /// <summary>
        /// Die Einstellung ergibt keine Messung (H: kein Anschluss an "1" oder "0"; X: Eingang und
        /// Rückleiter auf derselben Klemme).
        /// </summary>
        public bool Error
        {
            get { return _Error; }
        }

        /// <summary>
        /// Relaiscode (H: 4 Zeichen, X: 3 Zeichen) für RelaisCodeH/RelaisCodeX.
        /// </summary>
        public string Configuration
        {
            get
            {
                if (IsH)
                {
                    string s = string.Empty;
                    foreach (Button b in btnH)
                        s += b.Text;
                    return s;
                }
                // Bit i is set for chkX0[i], so X1 and X3 tied to X0 give 1|4 = 5; with input X1
                // and return X0 the code becomes "105".
                int mask = 0;
                for (int i = 0; i < chkX0.Length; i++)
                    if (chkX0[i].Checked) mask |= 1 << i;
                return string.Format("{0}{1}{2}", cbXHigh.SelectedIndex, cbXLow.SelectedIndex, mask);
            }
        }

        /// <summary>
        /// Lesbare Form, z.B. "12-0" (H) oder "1-2" (X).
        /// </summary>
        public string Configuration2
        {
            get
            {
                if (IsH)
                    return new RelaisCodeH(Configuration).Value;
                return new RelaisCodeX(Configuration).Value;
            }
        }

        private void CheckError()
        {
            bool err;
            if (_NoTest)
                err = false;
            else if (IsH)
            {
                string c = Configuration;
                // H is an error unless at least one button shows "1" and one shows "0"; "1-0-"
                // passes, "1---" fails.
                err = c.IndexOf('1') < 0 || c.IndexOf('0') < 0;
            }
            else
            {
                string c = Configuration;
                // X is an error when input and return share a terminal, except for the off code;
                // "110" fails, "000" passes.
                err = c != "000" && cbXHigh.SelectedIndex == cbXLow.SelectedIndex;
            }
            _Error = err;
            // Raised on every check, even when Error keeps its value.
            if (ErrorChanged != null)
                ErrorChanged(this, EventArgs.Empty);
        }

        private void btnH_Click(object sender, EventArgs e)
        {
            Button b = (Button)sender;
            // An unexpected button text gives index -1, so the next state becomes "1".
            int i = Array.IndexOf(HStates, b.Text[0]);
            b.Text = HStates[(i + 1) % HStates.Length].ToString();
            CheckError();
        }

        private void X_Changed(object sender, EventArgs e)
        {
            CheckError();
        }

        private void UpdateLayoutWS()
        {
            bool h = IsH;
            lblTitle.Text = h ? "H" : "X";
            for (int i = 0; i < 4; i++)
            {
                btnH[i].Visible = lblH[i].Visible = h;
                // Labels read H1, H2, H3, H0 from top to bottom.
                lblH[i].Text = "H" + "1230"[i];
            }
            cbXHigh.Visible = cbXLow.Visible = !h;
            foreach (CheckBox c in chkX0)
                c.Visible = !h;
        }

        /// <summary>
        /// The buttons are created before the combo boxes because setting SelectedIndex below
        /// already fires X_Changed, and CheckError on the default H side reads the buttons.
        /// Defaults are "1--0" on H and input X1, return X0, nothing tied to X0 on X.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            lblTitle = new Label();
            lblTitle.Location = new Point(2, 2);
            lblTitle.Size = new Size(120, 18);
            lblTitle.Font = new Font("Tahoma", 10F, FontStyle.Bold);
            Controls.Add(lblTitle);
            for (int i = 0; i < 4; i++)
            {
                lblH[i] = new Label();
                lblH[i].Location = new Point(4, 28 + i * 30);
                lblH[i].Size = new Size(30, 20);
                Controls.Add(lblH[i]);
                btnH[i] = new Button();
                btnH[i].Location = new Point(40, 24 + i * 30);
                btnH[i].Size = new Size(40, 26);
                btnH[i].Text = i == 0 ? "1" : (i == 3 ? "0" : "-");
                btnH[i].Click += new EventHandler(btnH_Click);
                Controls.Add(btnH[i]);
            }
            cbXHigh = new ComboBox();
            cbXLow = new ComboBox();
            foreach (ComboBox cb in new ComboBox[] { cbXHigh, cbXLow })
            {
                cb.DropDownStyle = ComboBoxStyle.DropDownList;
                cb.Items.AddRange(new object[] { "X0", "X1", "X2", "X3" });
                cb.Size = new Size(60, 22);
                cb.SelectedIndexChanged += new EventHandler(X_Changed);
                Controls.Add(cb);
            }
            cbXHigh.Location = new Point(4, 26);
            cbXLow.Location = new Point(68, 26);
            cbXHigh.SelectedIndex = 1;
            cbXLow.SelectedIndex = 0;
            for (int i = 0; i < chkX0.Length; i++)
            {
                chkX0[i] = new CheckBox();
                chkX0[i].Text = string.Format("X{0}-X0", i + 1);
                chkX0[i].Location = new Point(4, 56 + i * 26);
                chkX0[i].Size = new Size(120, 22);
                chkX0[i].CheckedChanged += new EventHandler(X_Changed);
                Controls.Add(chkX0[i]);
            }
            Name = "RelaisPanel";
            Size = new Size(131, 150);
            ResumeLayout(false);
        }
    }
}
