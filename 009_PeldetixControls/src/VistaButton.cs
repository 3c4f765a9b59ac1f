/*
 * Draws a complete flat button on a plain UserControl. Resco-style property names such as
 * GradientColors, GradientColorsPressed, BorderColor and TextDefault are kept as plain stored
 * values. OnPaint fills the background and draws an optional border. DrawButton then paints a
 * solid face, a gray inner frame and the text, and a black shadow follows on the bottom-right, or
 * the top-left while pressed. Selected swaps color sets and sets a one-pixel inset read by every
 * geometry helper; mouse down and up set a flag and repaint.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Resco.Controls.OutlookControls;
using Peldetix.Library.CE.Settings;
using Peldetix.Library.CE.BaseBoards;

namespace Peldetix.Controls {
    public partial class VistaButton : UserControl, System.ComponentModel.ISupportInitialize {
        /*********************************************************************************************************/
        public static Color colBorder = Color.FromArgb(211, 105, 211);

        /*********************************************************************************************************/
        public class GradientColor2 {
            public GradientColor GC;
            public Color BorderColor;

            public GradientColor2(Color colBorder, Color colButton) {
                BorderColor = colBorder;
                // SetNewColor here returns its argument unchanged, so both gradient ends are
                // exactly colButton.
                GC = new GradientColor(VistaButton.SetNewColor(colButton), VistaButton.SetNewColor(colButton), FillDirection.BackDiagonal);
            }
        }
        /*********************************************************************************************************/
        public static GradientColor2 gcDefDisabled = new GradientColor2(Color.LightGray, Color.LightGray);
        /// <summary>
        /// colBorder must stay above these static initializers, which run in text order; below
        /// them, they would read Color.Empty. Each default is one instance shared by every button,
        /// so replacing a field inside it, such as GC, changes all buttons still pointing at it.
        /// </summary>
        public static GradientColor2 gcDefInactive = new GradientColor2(colBorder, Color.LightGray);
        public static GradientColor2 gcDefSelected = new GradientColor2(colBorder, Color.LightGreen);
        public static GradientColor2 gcDefPressed = new GradientColor2(colBorder, Color.LightGreen);
        public Color ForeColorEnabled = Color.Black;
        public Color ForeColorDisabled = System.Drawing.SystemColors.Control;
        /// <summary>
        /// Reassign these per button to give one instance its own colors; the constructor, Selected
        /// and Enabled read them.
        /// </summary>
        public GradientColor2 gcInactive = gcDefInactive;
        public GradientColor2 gcPressed = gcDefPressed;
        public GradientColor2 gcSelected = gcDefSelected;
        public GradientColor2 gcDisabled = gcDefDisabled;

        /*********************************************************************************************************/
        private string _TextDefault = null;
        private int OfsX;
        private int OfsY;
        public object Item;
        public int Value;
        private bool _Selected = false;
        private bool _mouseDown = false;
        private bool _stretchImage = false;
        private bool _autoTrasnparent = false;
        private bool _checked = false;
        private static Font _Font = new Font("Tahoma", 8f, FontStyle.Bold);

        private object _imgDefault = null;
        private SolidBrush BorderLine = new SolidBrush(Color.Gray);
        private Pen BorderPen = new Pen(Color.Gray);
        private Pen BlackLine = new Pen(Color.Black, 1);
        private SolidBrush BlackBrush = new SolidBrush(Color.Black);
        private SolidBrush GrayBrush = new SolidBrush(Color.Gray);

        private bool _borderEnabled = false;

        public VistaButton() {
            InitializeComponent();
            TextDefault = "VistaButton";
            GradientColors = gcInactive.GC;
            BorderColor = gcInactive.BorderColor;
            GradientColorsPressed = gcPressed.GC;
            this.ButtonStyle = Resco.Controls.OutlookControls.ImageButton.ButtonType.CenterStretch;
            //TextAlignment
            _textAlignment = new StringFormat();
            // Text starts centered both ways; only the TextAlignment setter changes this format.
            _textAlignment.Alignment = StringAlignment.Center;
            _textAlignment.LineAlignment = StringAlignment.Center;
        }



        public bool StretchImage {
            get { return _stretchImage; }
            set { _stretchImage = value; }
        }

        public bool AutoTransparent {
            get { return _autoTrasnparent; }
            set { _autoTrasnparent = value; }
        }

        public bool Checked {
            get { return _checked; }
            set { _checked = value; }
        }

        public object ImageDefault {
            get {
                return _imgDefault;
            }
            set {
                _imgDefault = value;
            }
        }

        public bool BorderEnabled {
            get { return _borderEnabled; }
            set { _borderEnabled = value; }
        }

        public bool Selected {
            get { return _Selected; }
            set { 
                _Selected = value;
                if (value == true) {
                    // OfsX and OfsY are only set here, together and to the same value, so while
                    // selected every helper shrinks the drawing by one pixel per side.
                    OfsX = 1;
                    OfsY = 1;
                    BorderColor = gcSelected.BorderColor;
                    this.BackColor = Color.White;
                    GradientColors = gcSelected.GC;
                    GradientColorsPressed = gcPressed.GC;
                    BorderStyle = System.Windows.Forms.BorderStyle.None;
                } else {
                    OfsX = 0;
                    OfsY = 0;
                    BorderColor = gcInactive.BorderColor;
                    this.BackColor = Color.Yellow;
                    GradientColors = gcInactive.GC;
                    GradientColorsPressed = gcPressed.GC;
                    BorderStyle = System.Windows.Forms.BorderStyle.None;
                }
                // EnabledChanged handlers receive null EventArgs from this call; Refresh repaints
                // synchronously.
                this.OnEnabledChanged(null);
                Refresh();
            }
        }

        public override Color BackColor {
            get {
                return base.BackColor;
            }
            set {
                base.BackColor = value;
            }
        }

        public void BeginInit() {
        }

        public void EndInit() {
        }

        public string TextDefault {
            get { return _TextDefault; }
            set {
                _TextDefault = value;
                this.Refresh();
            }
        }

        public Size VistaButtonInflate {
            get { return new Size(OfsX, OfsY); }
            set { }
        }
        public static Color SetNewColor(Color valColor) {
            return valColor;
        }

        public void SetStyle(GradientColor2 normal, GradientColor2 pressed) {
            if (normal != null) { GradientColors = normal.GC; }
            if (pressed != null) { GradientColorsPressed = pressed.GC; }
        }

        public void SetStyle(GradientColor2 normal, GradientColor2 pressed, BorderStyle borderStyle) {
            BorderStyle = borderStyle;
            SetStyle(normal, pressed);
        }

        public GradientColor GradientColorsPressed { get; set; }

        public Color BorderColor { get; set; }

        public bool UseDefaultFont { get; set; }

        public ImageButton.ButtonType ButtonStyle { get; set; }

        public GradientColor GradientColors { get; set;}

        public new bool Enabled {
            get {
                return base.Enabled;
            }
            set {
                base.Enabled = value;
                // Enabling restores the inactive gradient even while Selected is true.
                if(Enabled == true) {
                    this.GradientColors = gcInactive.GC;
                    base.ForeColor = ForeColorEnabled;
                } else {
                    this.GradientColors = gcDisabled.GC;
                    base.ForeColor = ForeColorDisabled;
                }
            }
        }

        public void OnMouseUp() {
            // The null MouseEventArgs is passed on to the base call, so MouseUp handlers receive
            // null.
            this.OnMouseUp(null);
        }

        public void OnMouseDown() {
            this.OnMouseDown(null);
        }

        protected override void OnMouseDown(MouseEventArgs e) {
            _mouseDown = true;
            // Refresh paints before the base raises MouseDown, so the pressed look is on screen
            // before handlers run.
            this.Refresh();
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e) {
            _mouseDown = false;
            this.Refresh();
            base.OnMouseUp(e);
        }

        StringFormat _textAlignment;

        public Alignment TextAlignment {
            get {
                return Alignment.MiddleCenter;
            }
            set {
                // Only BottomCenter is accepted, putting the text at the bottom; any other value,
                // MiddleCenter included, throws, and the getter reports MiddleCenter regardless.
                if(value == Alignment.BottomCenter) {
                    _textAlignment.Alignment = StringAlignment.Center;
                    _textAlignment.LineAlignment = StringAlignment.Far;

                } else throw new NotImplementedException("Not implemented");
            }
        }

        /*************************************/

        private int l(int ofs) { return OfsX + ofs; }
        /// <summary>
        /// l and o add the inset to an offset, r and u subtract both from Width or Height, and w
        /// and h shrink the size by twice their sum: for Width 97 unselected, r(3)=94 and w(2)=93;
        /// selected, 93 and 91.
        /// </summary>
        private int o(int ofs) { return OfsY + ofs; }
        private int r(int ofs) { return this.Width - OfsX - ofs; }
        private int u(int ofs) { return this.Height - OfsY - ofs; }
        private int w(int ofs) { return this.Width - (OfsX + ofs) * 2; }
        private int h(int ofs) { return this.Height - (OfsY + ofs) * 2;}

        private void DrawButton(Graphics g, bool Pressed) {
            int iPressed = Pressed ? 1 : 0;
            // Only StartColor is used, so the face is a solid fill; _mouseDown picks the pressed
            // gradient.
            SolidBrush br = new SolidBrush((this._mouseDown == true ? this.GradientColorsPressed.StartColor : this.GradientColors.StartColor));
            // For a 97 by 31 unselected button: l(2)=2, o(2)=2, w(2)=93, h(2)=27, giving a 92 by
            // 26 face at (2,2), or at (3,3) while pressed.
            g.FillRectangle(br, new Rectangle(iPressed + l(2), iPressed + o(2), w(2) - 1, h(2) - 1));
            // The four gray lines frame the face one pixel outside it, leaving the corners open:
            // top at y 1 and right at x 94 in the example above.
            g.DrawLine(BorderPen, iPressed + l(2), iPressed + o(1), iPressed + r(4), iPressed + o(1));
            g.DrawLine(BorderPen, iPressed + r(3), iPressed + o(2), iPressed + r(3), iPressed + u(4));
            g.DrawLine(BorderPen, iPressed + l(2), iPressed + u(3), iPressed + r(4), iPressed + u(3));
            g.DrawLine(BorderPen, iPressed + l(1), iPressed + o(2), iPressed + l(1), iPressed + u(4));
            RectangleF rcf;
            // While pressed the text moves one more pixel right and down, on top of the iPressed
            // shift.
            if(_mouseDown) rcf = new RectangleF(iPressed + l(3), iPressed + o(3), w(2), h(3));
            else rcf = new RectangleF(iPressed + l(2), iPressed + o(2), w(2), h(3));                
            // Text is black when enabled and gray when disabled, whatever ForeColor holds.
            g.DrawString(this.TextDefault, UseDefaultFont ? _Font : this.Font,
                this.Enabled ? BlackBrush : GrayBrush, rcf,
                this._textAlignment);
        }

        protected override void OnPaint(PaintEventArgs e) {
            // o(0) and l(0) are equal because both insets are set together, so swapping them here
            // does not change the rectangle.
            e.Graphics.FillRectangle(new SolidBrush(this.BackColor), new Rectangle(o(0), l(0), w(0), h(0)));
            switch(BorderStyle) {
                case System.Windows.Forms.BorderStyle.FixedSingle:
                    e.Graphics.DrawRectangle(new Pen(this.BorderColor), o(0), l(0), w(0), h(0));
                    // FixedSingle draws its rectangle, then continues with the None case; any
                    // other BorderStyle paints only the background.
                    goto case System.Windows.Forms.BorderStyle.None;

                case System.Windows.Forms.BorderStyle.None:
                    if(_Selected == true) {
                        // A selected button gets a frame in BorderColor on the control's edge,
                        // outside the one-pixel inset.
                        e.Graphics.DrawRectangle(new Pen(this.BorderColor), 0, 0, this.Width - 1, this.Height - 1);
                    }

                    DrawButton(e.Graphics, _mouseDown);
                    // Released, for 97 by 31 unselected: a line at y 29 from x 3 to 94 and one at
                    // x 95 from y 3 to 28; pressed moves the shadow to the top and left.
                    if(_mouseDown == true) {
                        e.Graphics.DrawLine(BlackLine, 2 + l(0), 1 + o(0), r(4), o(0) + 1);
                        e.Graphics.DrawLine(BlackLine, l(0) + 1, 2 + o(0), l(0) + 1, u(4));
                        e.Graphics.DrawLine(BlackLine, l(0) + 1, 2 + o(0), l(0) + 2, o(0) + 2);
                    } else {
                        e.Graphics.DrawLine(BlackLine, l(3), u(2), r(3), u(2));
                        e.Graphics.DrawLine(BlackLine, r(2), o(3), r(2), u(3));
                        e.Graphics.DrawLine(BlackLine, r(3), u(3), r(2), u(3));
                    }
                    break;
            }
        }

        /// <summary>
        /// Without the base call the GotFocus event is not raised.
        /// </summary>
        protected override void OnGotFocus(EventArgs e) {
        }
    }
}
