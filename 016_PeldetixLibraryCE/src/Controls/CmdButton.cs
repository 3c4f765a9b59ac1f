/*
 * Lays out command buttons in a bottom bar and sets their enabled state, and defines CmdButton, a
 * Button that only adds settable properties. SetCmdButtons styles the host panel, then places each
 * button in a fixed slot using the shared size, position and font fields further down. SetButton
 * applies a font, size and location, treating null, Size.Empty and Point.Empty as "leave
 * unchanged". The two SetButtonsEnable overloads set Enabled either from a bit mask or from
 * nullable flags.
 */
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System;

namespace Peldetix.Library.CE.Controls
{
    public class CmdButton : Button , ISupportInitialize 
    {
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Set buttons of customized size and positions.
        /// * 4 buttons Size = 74x25 : Positions = 3:4, 83:4, 163:4, 243:4
        /// * 5 buttons Size = 58x25 : Positions = 3:4, 67:4, 131:4, 195:4, 259:4
        /// Default button font = Tahoma, 8.0f, Regular
        /// </summary>
        /// <param name="pnl">Panel for adding the buttons</param>
        /// <param name="btns">Array of buttons</param>
        /// <summary>
        /// Fünf Knöpfe an ihren Plätzen (null lässt einen Platz frei).
        /// </summary>
        public static void SetCmdButtons(Control pnl, Button b1, Button b2, Button b3, Button b4, Button b5)
        {
            SetCmdButtons(pnl, new Button[] { b1, b2, b3, b4, b5 });
        }

        public static void SetCmdButtons(Control pnl, Button[] btns)
        {
            SetCmdButtons(pnl, btns, (string[])null);
        }

        public static void SetCmdButtons(Control pnl, Button[] btns, string[] txt)
        {
            // When a panel is given it turns gray and gets a new 320x2 light gray strip at its
            // top; calling this twice on one panel adds a second strip.
            if (pnl != null)
            {
                pnl.BackColor = Color.Gray;
                Panel Pline = new Panel();
                Pline.BackColor = Color.LightGray;
                Pline.Location = new Point(0, 0);
                Pline.Name = "GraueLinie";
                Pline.Size = new Size(320, 2);
                pnl.Controls.Add(Pline);
            }
            if (btns == null)
                return;
            int nBtns = btns.Length;

            // Exactly four buttons select the 74-pixel slots, and any other count uses the
            // 58-pixel five-slot layout. Callers must therefore pass at most five entries, and
            // txt, when given, must be at least as long as btns.
            Size Siz = nBtns == 4 ? Siz4 : Siz5;
            Point[] Loc = nBtns == 4 ? Loc4x : Loc5x;

            // Null entries leave their slot empty while later buttons keep their own positions;
            // for example, {a, null, c} puts c at 131:4.
            for (int i = 0; i < nBtns; i++)
            {
                if (btns[i] != null)
                {
                    SetButton(btns[i], Fnt5, Siz, Loc[i]);
                    if (txt != null)
                    {
                        if (txt[i] != null)
                            btns[i].Text = txt[i];
                    }
                }
            }
        }
        public static void SetFont5(Control cb)
        {
            SetButton(cb, Fnt5, Size.Empty, Point.Empty);
        }
        public static void SetFont5(Button[] btns)
        {
            SetButton(btns, Fnt5, Size.Empty, Point.Empty);
        }

        public static void SetDefault5(Button[] btns)
        {
            SetButton(btns, Fnt5, Siz5, Point.Empty);
        }
        public static void SetDefault4(Button[] btns)
        {
            SetButton(btns, Fnt4, Siz4, Point.Empty);
        }
        public static void SetButton(Button[] btnCBs, Font font, Size size, Point loc)
        {
            foreach (Button btn in btnCBs)
                SetButton(btn, font, size, loc);
        }
        public static void SetButton(Control cb, Font font, Size size, Point loc)
        {
            if (font != null) cb.Font = font;
            // Empty values mean "keep current", so this helper cannot move a control to 0,0 or
            // give it a zero size.
            if (size != Size.Empty) cb.Size = size;
            if (loc != Point.Empty) cb.Location = loc;
        }
        /// <summary>
        /// Bit i of mask enables button i and a clear bit disables it. Mask 5 (binary 101) enables
        /// buttons 0 and 2 and disables button 1 and any others.
        /// </summary>
        public static void SetButtonsEnable(Button[] btns, int mask)
        {
            if (btns == null)
                return;
            for (int i = 0; i < btns.Length; i++)
            {
                if (btns[i] != null)
                {
                    btns[i].Enabled = (mask & (1 << i)) != 0;
                }
            }
        }
        /// <summary>
        /// A null flag leaves that button unchanged. Only the first min(btns, flags) entries are
        /// processed, and a button must be non-null wherever its flag is set.
        /// </summary>
        public static void SetButtonsEnable(Button[] btns, params bool?[] Bxx)
        {
            if (btns == null)
                return;
            int mx = Math.Min(btns.Length, Bxx.Length);
            for (int ii = 0; ii < mx; ii++)
            {
                if (Bxx[ii] != null)
                    btns[ii].Enabled = Bxx[ii].Value;
            }
        }
        public readonly static Point Loc14 = new Point(3, 4);
        public readonly static Point Loc24 = new Point(83, 4);
        public readonly static Point Loc34 = new Point(163, 4);
        public readonly static Point Loc44 = new Point(243, 4);
        /// <summary>
        /// Slots are 80 pixels apart: 74 wide plus a 6-pixel gap.
        /// </summary>
        private readonly static Point[] Loc4x = { Loc14, Loc24, Loc34, Loc44 };
        public readonly static Size Siz4 = new Size(74, 25);

        public readonly static Point Loc15 = new Point(3, 4);
        public readonly static Point Loc25 = new Point(67, 4);
        public readonly static Point Loc35 = new Point(131, 4);
        public readonly static Point Loc45 = new Point(195, 4);
        public readonly static Point Loc55 = new Point(259, 4);
        /// <summary>
        /// Slots are 64 pixels apart: 58 wide plus a 6-pixel gap, with the last one ending at 317
        /// within a 320-pixel bar.
        /// </summary>
        private readonly static Point[] Loc5x = { Loc15, Loc25, Loc35, Loc45, Loc55 };
        public readonly static Size Siz5 = new Size(58, 25);

        /// <summary>
        /// The fonts are public static and writable, so replacing one changes every later
        /// SetCmdButtons, SetFont5 or SetDefault call. Fnt5 and Fnt4 currently describe the same
        /// font.
        /// </summary>
        public static Font Fnt5 = new Font("Tahoma", 8.0f, FontStyle.Regular);
        public static Font Fnt4 = new Font("Tahoma", 8.0f, FontStyle.Regular);
        public static Font Fnt5Bold = new Font("Tahoma", 8.0f, FontStyle.Bold);

        public CmdButton()
        {
            InitializeComponent();
            UseDefaultFont = true;
        }

        public Color BorderColor { get; set; }
        public bool UseDefaultFont { get; set; }
        public bool AutoTransparent { get; set; }
        /// <summary>
        /// TextDefault is a second name for the button's Text.
        /// </summary>
        public string TextDefault
        {
            get { return base.Text; }
            set { base.Text = value; }
        }
        public Size VistaButtonInflate { get; set; }
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managing resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ((ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // CmdButton
            // 
            this.Name = "CmdButton";
            this.Size = new System.Drawing.Size(97, 31);
            this.Text = "button1";
            ((ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// BeginInit and EndInit do nothing; they let the ISupportInitialize calls in
        /// InitializeComponent run against this class.
        /// </summary>
        public void EndInit()
        {
        }

        public void BeginInit()
        {
        }
    }


}
