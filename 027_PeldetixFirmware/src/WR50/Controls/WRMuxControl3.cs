/*
 * Draws a matrix of radio buttons from a command matrix, with row and column header labels, black
 * grid lines and up to three auxiliary buttons in a right-hand column, and reports each choice
 * through OnNewSettings as a name and command string. DrawControl must run first: its first call
 * builds the buttons and attaches the handlers, and later calls only relabel. A grid cell yields
 * an "R" command whose four characters mark its row with '1' and its column with '0', while an
 * auxiliary button sends its own stored command. ActRadioButton_1 and ActRadioButton_2 hold the
 * newest and the previous choice; ticking Extra lets a second cell in the same row or column join
 * the first, and FindActiveButton replays a stored command back into that state.
 */
using System.Windows.Forms;

namespace Peldetix.Firmware.WR50.Controls
{
    using System;
    using System.Drawing;
    using System.Text;

    public partial class WRMuxControl3 : UserControl, IWRMuxControl
    {
        /// <summary>
        /// Pixel layout: grid lines start from X0/Y0, cells are dX by dY apart, and X2/Y2 anchor
        /// the right-hand column that PositionRechts steps down.
        /// </summary>
        private const int X00 = 0, Y00 = 0;
        private const int X0 = 23, Y0 = 23 /* Pos.Node 1U/H1 */;
        private const int X1 = 34, Y1 = 23 /* Pos.Node 1N/H0 */;
        private const int X2 = 210, Y2 = 23 /* X0 für 1U-ja/Nein Button */;
        private const int dX = 32, dY = 32;    // Delta-Matrix-Größe


        /// <summary>
        /// Raised with Reference cast to int (0 when Reference is not an int), the GetRadioBez name
        /// and the command string.
        /// </summary>
        public event dlgNewSettings OnNewSettings;
        public event EventHandler OnSetLabelPressed;

        public object Reference { get; set; }

        public Label lblBez
        {
            get { return _lblBez; }
            set { _lblBez = value; }
        }

        public Label lblRelCd
        {
            get { return _lblRelCd; }
            set { _lblRelCd = value; }
        }

        /// <summary>
        /// Newest selected button; ActRadioButton_2 is the one chosen before it while two cells
        /// form a pair, otherwise null.
        /// </summary>
        public RadioButtonExt2 ActRadioButton_1;
        public RadioButtonExt2 ActRadioButton_2;
        /// <summary>
        /// Four-entry label sets; SetLabels reads indices 0 to 3 of whichever array it is given.
        /// </summary>
        public static string[] LblAnsiPrim = { "H1", "H2", "H3", "H0" };
        public static string[] LblAnsiSec = { "X1", "X2", "X3", "X0" };
        public static string[] LblIECPrim = { "1U", "1V", "1W", "1N" };
        public static string[] LblIECSec = { "2U", "2V", "2W", "2N" };
        /// <summary>
        /// Shaped like the matrix DrawControl takes; DrawControls creates no button for an empty
        /// cell, so this shape leaves the diagonal without buttons.
        /// </summary>
        public static string[,] RelaisCmdTemp = new string[,]{
            { "" ,"x","x","x"},
            { "x","","x","x"},
            { "x","x","","x"},
            { "x","x","x",""}};


        private string[,] RelaisCmd;

        /// <summary>
        /// Indexed [row, column] like the command matrix; cells with an empty command stay null.
        /// </summary>
        private RadioButtonExt2[,] AllRadioButton;
        /// <summary>
        /// Set after the first DrawControl so lines, buttons and handlers are created only once.
        /// </summary>
        private bool Initalised;
        private EventHandler EvtHdl;
        private EventHandler EvtHdlClick;
        /// <summary>
        /// Cleared whenever Extra is unticked, which radBtn_CheckedChanged does after every
        /// selection, so each pair needs a fresh tick.
        /// </summary>
        private bool Multiselect;
        /// <summary>
        /// SkipNextCheckChanged silences one OnNewSettings during a multi-cell restore;
        /// SkipNextClick makes r_Click ignore the Click that follows an already handled
        /// CheckedChanged; Restoring lets the pairing branch run while Extra is disabled.
        /// </summary>
        private bool SkipNextCheckChanged;
        private bool SkipNextClick;
        private bool Restoring;
        /// <summary>
        /// Shared by every label and button here and disposed in Dispose after the base control.
        /// </summary>
        private Font StdFontLbl = new Font("Tahoma", 13, FontStyle.Regular);
        private Font StdFontCtr = new Font("Tahoma", 13, FontStyle.Regular);
        /// <summary>
        /// LabelPos are row headers down the left, LabelNeg column headers across the top; both
        /// carry the same four texts.
        /// </summary>
        private Label[] LabelPos = { new Label(), new Label(), new Label(), new Label() };
        private Label[] LabelNeg = { new Label(), new Label(), new Label(), new Label() };


        public WRMuxControl3()
        {
            InitializeComponent();
            // Stored once so the same delegate instances are attached to every button.
            EvtHdl = new EventHandler(radBtn_CheckedChanged);
            EvtHdlClick = new EventHandler(r_Click);
            // PositionRechts(3) is (210, 147), the slot DrawControl also gives lblRelCd.
            btnSetLabel.Location = PositionRechts(3);
            SetButtons(false, false);
        }
        public void SetButtons(bool Test, bool SetLabelButton)

        {
            btnSetLabel.Visible = SetLabelButton;
            lblRelCd.Visible = Test;
        }

        /// <summary>
        /// Slot n is at y = 23 + 28 + 32n, so slot 0 at (210, 51) lines up with the first grid row
        /// and slot 3 sits at (210, 147).
        /// </summary>
        private Point PositionRechts(int n)
        {
            return new Point(X2, Y2 + 28 + n * dY);
        }

        /// <summary>
        /// ArrCmds is only read on the first call; later calls change just the header texts, so a
        /// different matrix passed later is not drawn. lblText needs at least four entries.
        /// </summary>
        public void DrawControl(string[,] ArrCmds, string[] lblText)
        {
            if (!Initalised)
            {
                lblPos.Text = "+";
                lblPos.Location = new Point(X00, Y00 + 98);
                lblMin.Text = "-";
                lblMin.Location = new Point(X00 + 116, Y00 + 0);
                DrawLines(X0, Y0 + 23, 0, dY, 5 * dX + 2, 1, 5);
                DrawLines(X0 + dX + 2, Y0, dX, 0, 1, Y0 + 4 * dY, 5);

                rBtAuxA.Name = "A,0";
                rBtAuxA.Text = "AuxA";
                rBtAuxA.CheckedChanged += EvtHdl;
                rBtAuxA.Click += EvtHdlClick;
                rBtAuxA.Location = PositionRechts(0);
                rBtAuxA.Font = StdFontCtr;
                // X = -1 marks an auxiliary button for radBtn_CheckedChanged, r_Click and the
                // Extra filter.
                rBtAuxA.X = -1; rBtAuxA.Y = 10;

                rBtAuxB.Name = "A,1";
                rBtAuxB.Text = "AuxB";
                rBtAuxB.CheckedChanged += EvtHdl;
                rBtAuxB.Click += EvtHdlClick;
                rBtAuxB.Location = PositionRechts(1);
                rBtAuxB.Font = StdFontCtr;
                rBtAuxB.X = -1; rBtAuxB.Y = 11;

                rBtAuxC.Name = "A,2";
                rBtAuxC.Text = "AuxC";
                rBtAuxC.CheckedChanged += EvtHdl;
                rBtAuxC.Click += EvtHdlClick;
                rBtAuxC.Location = PositionRechts(2);
                rBtAuxC.Font = StdFontCtr;
                rBtAuxC.X = -1; rBtAuxC.Y = 12;

                lblBez.Text = "Bez";
                lblBez.Font = StdFontLbl;
                lblBez.Location = new Point(X2, Y2);

                lblRelCd.Text = "Cd";
                lblRelCd.Font = StdFontLbl;

                lblRelCd.Location = PositionRechts(3);

                // Position der RadioButtons mit Cmd-Strings einstellen
                DrawControls(X0 + dX + 12, Y0 + 28, dY, dX, ArrCmds);
                // Grid buttons were placed at (67 + 32 per column, 51 + 32 per row), inside the
                // lines drawn above.
                RelaisCmd = ArrCmds;

                cbExpert.Location = new Point(X2, Y00 + 4);
                cbExpert.Text = "Extra";
                cbExpert.Checked = false;


            }

            // Runs on every call: LabelNeg land at x = 58 + 32i, y = 23 and LabelPos at x = 23, y
            // = 54 + 32i, each 30 by 20 and centred on its cell.
            SetLabels(lblText);
            DrawLabels(X0 + dX + 3, Y0, dX, 0, LabelNeg);
            DrawLabels(X0, Y0 + 23 + 8, 0, dY, LabelPos);
            Initalised = true;
        }

        /// <summary>
        /// A null or empty text hides that button; its command goes into Bef, which is sent
        /// unchanged on selection and matched by FindActiveButton.
        /// </summary>
        public void DrawAuxRadioButton(string ButA, string ButB, string ButC,
                                       string _CmdButA, string _CmdButB, string _CmdButC)
        {
            rBtAuxA.Text = ButA;
            rBtAuxA.Visible = !string.IsNullOrEmpty(ButA);
            rBtAuxA.Bef = _CmdButA;

            rBtAuxB.Text = ButB;
            rBtAuxB.Visible = !string.IsNullOrEmpty(ButB);
            rBtAuxB.Bef = _CmdButB;

            rBtAuxC.Text = ButC;
            rBtAuxC.Visible = !string.IsNullOrEmpty(ButC);
            rBtAuxC.Bef = _CmdButC;

        }

        /// <summary>
        /// Unchecking raises CheckedChanged, but the handler ignores buttons that end unchecked, so
        /// no OnNewSettings follows.
        /// </summary>
        public void DeaktivateAll()
        {
            if (ActRadioButton_1 != null) ActRadioButton_1.Checked = false;
            if (ActRadioButton_2 != null) ActRadioButton_2.Checked = false;
            ActRadioButton_2 = null;
            ActRadioButton_1 = null;
        }

        /// <summary>
        /// Adds N black panels of LenX by LenY, each shifted by (dX, dY) from the last; these
        /// parameters hide the class constants of the same name.
        /// </summary>
        private void DrawLines(int X, int Y, int dX, int dY, int LenX, int LenY, int N)
        {
            Size p = new Size(LenX, LenY);
            for (int i = 0; i < N; i++)
            {
                Panel panel1 = new Panel();
                panel1.BackColor = Color.Black;
                int x = X + dX * i;
                int y = Y + dY * i;
                panel1.Location = new Point(x, y);
                panel1.Name = "Line_" + x.ToString() + "_" + y.ToString();
                panel1.Size = p;
                this.Controls.Add(panel1);
            }
        }


        public void SetLabels(string[] Lbl)
        {
            for (int i = 0; i < 4; i++)
            {
                LabelPos[i].Text = LabelNeg[i].Text = Lbl[i];
            }
        }

        /// <summary>
        /// DrawLabels sets StdFontLbl on every DrawControl call, so a font set here lasts only
        /// until the next one.
        /// </summary>
        public void SetLabels(Font fnt)
        {
            for (int i = 0; i < 4; i++)
            {
                LabelPos[i].Font = LabelNeg[i].Font = fnt;
            }
        }

        /// <summary>
        /// Size comes from the class dX/dY (30 by 20), not from _dX/_dY, one of which is zero.
        /// </summary>
        private void DrawLabels(int X0, int Y0, int _dX, int _dY, Label[] lbls)
        {
            Size LabelSize = new Size(dX - 2, dY - 12);
            for (int i = 0; i < 4; i++)
            {
                Label lbl = lbls[i];
                int x = X0 + _dX * i;
                int y = Y0 + _dY * i;
                lbl.Location = new Point(x, y);
                lbl.Name = "LBL_" + x.ToString() + "_" + y.ToString();
                lbl.Size = LabelSize;
                lbl.Font = StdFontLbl;
                lbl.TextAlign = ContentAlignment.TopCenter;
                this.Controls.Add(lbl);

            }
        }

        /// <summary>
        /// Called with dX and dY in swapped order, harmless while both are 32; buttons are 21
        /// pixels square at (X0 + 32 per column, Y0 + 32 per row), named "W,column,row", whose
        /// leading 'W' GetRadioBez uses to tell them from the "A,n" auxiliary buttons.
        /// </summary>
        private void DrawControls(int X0, int Y0, int dX, int dY, string[,] ArrCmd)
        {
            Size radiosize = new Size(dX - 11, dY - 11);
            AllRadioButton = new RadioButtonExt2[ArrCmd.GetLength(0), ArrCmd.GetLength(1)];
            for (int i = 0; i < ArrCmd.GetLength(0); i++)
                for (int j = 0; j < ArrCmd.GetLength(1); j++)
                {
                    if (!string.IsNullOrEmpty(ArrCmd[i, j]))
                    {
                        RadioButtonExt2 radiobtn = new RadioButtonExt2();
                        radiobtn.Location = new Point(X0 + dX * j, Y0 + dY * i);
                        radiobtn.Size = radiosize;
                        radiobtn.Name = string.Format("W,{0},{1}", j, i);
                        radiobtn.CheckedChanged += EvtHdl;
                        radiobtn.Click += EvtHdlClick;
                        radiobtn.Font = StdFontCtr;
                        radiobtn.SetStr(ArrCmd[i, j], "", radiobtn.Name, j, i);
                        AllRadioButton[i, j] = radiobtn;
                        this.Controls.Add(radiobtn);
                    }
                }




        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
        }

        /// <summary>
        /// Acts only on a button becoming checked. An auxiliary button replaces any selection and
        /// sends its Bef; a grid cell either replaces the selection or, with Multiselect on and
        /// Extra enabled or a restore running, pairs with the previous cell, which moves to
        /// ActRadioButton_2.
        /// </summary>
        private void radBtn_CheckedChanged(object sender, EventArgs e)
        {
            RadioButtonExt2 radioButtonExt2 = sender as RadioButtonExt2;
            if (radioButtonExt2 != null && radioButtonExt2.Checked)
            {
                string RadioBezCmd;
                if (radioButtonExt2.X < 0)
                {
                    RadioBezCmd = radioButtonExt2.Bef;
                    if (ActRadioButton_2 != null) ActRadioButton_2.Checked = false;
                    if (ActRadioButton_1 != null) ActRadioButton_1.Checked = false;
                    ActRadioButton_2 = ActRadioButton_1 = null;
                    ActRadioButton_1 = radioButtonExt2;
                }
                else
                {
                    if (ActRadioButton_2 != null && radioButtonExt2 != ActRadioButton_2)
                        ActRadioButton_2.Checked = false;
                    // A previous cell in a different row and different column cannot pair, so it
                    // is dropped and the new cell starts alone.
                    if (Multiselect && (cbExpert.Enabled || Restoring))
                    {
                        if (ActRadioButton_1 != null)
                            if (ActRadioButton_1.X != radioButtonExt2.X && ActRadioButton_1.Y != radioButtonExt2.Y)
                            {
                                ActRadioButton_1.Checked = false;
                                ActRadioButton_1 = null;
                            }
                    }
                    else
                    {
                        if (ActRadioButton_1 != null && radioButtonExt2 != ActRadioButton_1)
                            ActRadioButton_1.Checked = false;
                        ActRadioButton_1 = null;
                        Multiselect = false;
                    }

                    ActRadioButton_2 = ActRadioButton_1;
                    ActRadioButton_1 = radioButtonExt2;
                    // Row index Y gets '1' and column index X gets '0', a column write winning
                    // where they coincide. Example: row 0, column 2 alone gives "R1-0-"; pairing
                    // row 0, column 3 gives "R1-00".
                    char[] c1 = { '-', '-', '-', '-' };
                    c1[ActRadioButton_1.Y] = '1';           // Zeile
                    c1[ActRadioButton_1.X] = '0';           // Spalte
                    if (ActRadioButton_2 != null)
                    {
                        c1[ActRadioButton_2.Y] = '1';
                        c1[ActRadioButton_2.X] = '0';
                    }

                    RadioBezCmd = "R" + new string(c1);
                }

                string NewBez = GetRadioBez();
                // Unticking runs cbExpert_CheckStateChanged, which clears Multiselect and
                // re-enables every button.
                cbExpert.Checked = false;
                // During a restore the first cell is only recorded; the event follows once the
                // second cell completes the pair.
                if (SkipNextCheckChanged)
                {
                    SkipNextCheckChanged = false;
                    return;
                }

                // The Click of this same press arrives next in r_Click and must not count as a
                // click on an already selected cell.
                SkipNextClick = true;

                if (OnNewSettings != null) OnNewSettings(Reference is int ? (int)Reference : 0, NewBez, RadioBezCmd, string.Empty);
            }
        }

        private void r_Click(object sender, EventArgs e)
        {
            // Extra is enabled only while exactly one grid cell is selected; disabling it also
            // ends a pending multiselect.
            cbExpert.Enabled = (ActRadioButton_1 == null) != (ActRadioButton_2 == null)
                               && ActRadioButton_1 != null && ActRadioButton_1.X != -1;
            Multiselect &= cbExpert.Enabled;
            if (SkipNextClick)
            {
                SkipNextClick = false;
                return;
            }

            RadioButtonExt2 RadioBtn = sender as RadioButtonExt2;
            if (RadioBtn == null || !RadioBtn.Checked) return;
            // Clicking one cell of a pair re-runs selection on the other in single mode, which
            // unchecks the clicked cell, leaves the other alone and raises OnNewSettings for it.
            if (ActRadioButton_1 == null || ActRadioButton_2 == null) return;

            if (RadioBtn == ActRadioButton_1)
            {
                Multiselect = false;
                radBtn_CheckedChanged(ActRadioButton_2, null);
            }
            if (RadioBtn == ActRadioButton_2)
            {
                Multiselect = false;
                radBtn_CheckedChanged(ActRadioButton_1, null);
            }
        }

        /// <summary>
        /// Needs ActRadioButton_1 set. For a grid cell the name is row labels, a dash, then column
        /// labels, each sorted with a repeated index dropped; both halves read LabelPos, which
        /// holds the same texts as LabelNeg. Example with 1U,1V,1W,1N and cells (row 0, column 2)
        /// and (row 0, column 3): rows collapse to "1U", columns give "1W1N", result "1U-1W1N".
        /// </summary>
        public string GetRadioBez()
        {
            if (ActRadioButton_1.Name[0] == 'W')
            {
                StringBuilder NewSize = new StringBuilder();
                int c1 = ActRadioButton_1.Y;
                int c2 = ActRadioButton_2 != null ? ActRadioButton_2.Y : -1;
                if (c1 == c2) c2 = -1;
                // The swap moves a missing -1 to the front, where the range check skips it.
                if (c1 > c2) { int n = c1; c1 = c2; c2 = n; }
                if (c1 >= 0 && c1 <= 3) NewSize.Append(LabelPos[c1].Text);
                if (c2 >= 0 && c2 <= 3) NewSize.Append(LabelPos[c2].Text);
                NewSize.Append("-");

                int d1 = ActRadioButton_1.X;
                int d2 = ActRadioButton_2 != null ? ActRadioButton_2.X : -1;
                if (d1 == d2) d2 = -1;

                if (d1 > d2) { int n = d1; d1 = d2; d2 = n; }

                if (d1 >= 0 && d1 <= 3) NewSize.Append(LabelPos[d1].Text);
                if (d2 >= 0 && d2 <= 3) NewSize.Append(LabelPos[d2].Text);
                return NewSize.ToString();
            }

            // Auxiliary buttons are named by their own text.
            return ActRadioButton_1.Text;
        }

        
        /// <summary>
        /// First checks any radio button whose Bef equals s; otherwise an "R" command is split into
        /// row digits p1 and column digits p2 and each row-column cell is checked. Example "R1-00":
        /// rows "0", columns "23", so [0,2] is checked silently, then [0,3] pairs with it and
        /// raises OnNewSettings with "R1-00".
        /// </summary>
        public void FindActiveButton(string s)
        {
            if (string.IsNullOrEmpty(s)) return;
            foreach (System.Windows.Forms.Control ctrl in this.Controls)
            {
                RadioButtonExt2 RadioBtn = ctrl as RadioButtonExt2;
                if (RadioBtn != null) if (RadioBtn.Bef == s)
                    {
                        RadioBtn.Checked = true;
                        return;
                    }
            }

            if (s.StartsWith("R"))
            {
                StringBuilder p1 = new StringBuilder();
                StringBuilder p2 = new StringBuilder();
                for (int n = 0; n <= 3; n++)
                {

                    if (s[n + 1] == '1') p1.Append(n.ToString());
                    if (s[n + 1] == '0') p2.Append(n.ToString());
                }
                try
                {
                    bool IsMultiselect = p2.Length > 1 || p1.Length > 1;
                    SkipNextCheckChanged = IsMultiselect;
                    Restoring = IsMultiselect;
                    for (int i = 0; i < p1.ToString().Length; i++)
                    {
                        char _x1 = p1.ToString()[i];
                        for (int j = 0; j < p2.ToString().Length; j++)
                        {
                            char _x2 = p2.ToString()[j];
                            {
                                // Set again before each check because each handled check unticks
                                // Extra, which can clear Multiselect.
                                Multiselect = IsMultiselect;
                                // Masking a digit character with 0x0F gives its value, '0'..'3'
                                // becoming 0..3; an exception ends the restore in the empty catch,
                                // and finally still clears Restoring.
                                AllRadioButton[(_x1 & 0x0F), (_x2 & 0x0F)].Checked = true;
                            }
                        }
                    }
                    Multiselect = false;
                    SkipNextCheckChanged = false;
                }
                catch
                {
                }
                finally
                {
                    Restoring = false;
                }
            }
        }

        private void bntSetLabel_Click(object sender, EventArgs e)
        {
            if (OnSetLabelPressed != null) OnSetLabelPressed(this, e);
        }

        /// <summary>
        /// While ticked, only buttons sharing the current cell's row or column stay enabled, so the
        /// second cell must pair with it; auxiliary buttons, X of -1 and Y of 10 to 12, match no
        /// cell of a four-row grid and are disabled. Unticked, all buttons are enabled.
        /// </summary>
        private void cbExpert_CheckStateChanged(object sender, EventArgs e)
        {
            if (cbExpert.Checked)
            {
                Multiselect = true;
                foreach (System.Windows.Forms.Control ctrl in this.Controls)
                {
                    RadioButtonExt2 RadioBtn = ctrl as RadioButtonExt2;
                    if (RadioBtn != null) if (ActRadioButton_1 != null)
                    {
                        RadioBtn.Enabled = RadioBtn.X == ActRadioButton_1.X || RadioBtn.Y == ActRadioButton_1.Y;
                    }
                }
            }
            else
            {
                Multiselect = false;
                foreach (System.Windows.Forms.Control ctrl in this.Controls)
                {
                    RadioButtonExt2 RadioBtn = ctrl as RadioButtonExt2;
                    if (RadioBtn != null) RadioBtn.Enabled = true;
                }
            }
        }




    }
}
