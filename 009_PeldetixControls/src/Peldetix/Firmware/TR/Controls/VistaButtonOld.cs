/*
 * Skins a Resco ImageButton as a flat colored button with a one-pixel black shadow, on the
 * bottom-right when released and the top-left while the mouse is down. Colors come in
 * GradientColor2 pairs of a border color and a gradient whose two ends match. This class's setters
 * for GradientColors, GradientColorsPressed, BorderColor and ButtonStyle do nothing. Colors
 * therefore change only through the constructor, Selected, Enabled and SetStyle, which write the
 * base properties directly.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Resco.Controls.OutlookControls;
using Peldetix.Library.CE.Sensors;
using Peldetix.Library.CE.Libraries;
using Peldetix.Library.CE.Forms;
using Peldetix.Library.CE.Settings;
using Peldetix.Library.CE.BaseBoards;

namespace Peldetix.Firmware.TR.Controls { 
    public class VistaButtonOld : ImageButton , System.ComponentModel.ISupportInitialize {
        /*********************************************************************************************************/
        internal class GradientColor2 {
            internal GradientColor GC;
            internal Color BorderColor;

            internal GradientColor2(Color colBorder, Color colButton) {
                this.BorderColor = colBorder;
                // Both ends get the same adjusted color, so the gradient renders as one flat
                // color.
                GC = new GradientColor(VistaButtonOld.SetNewColor(colButton), VistaButtonOld.SetNewColor(colButton), FillDirection.BackDiagonal);
            }
        }
        /*********************************************************************************************************/
        internal static Color colBorder = Color.FromArgb(211, 105, 211);
        /// <summary>
        /// Static initializers run in text order, so colBorder must stay above these defaults or
        /// they would read Color.Empty. Each default is one shared instance, and every button's gc
        /// fields start out pointing at them.
        /// </summary>
        internal static GradientColor2 gcDefDisabled = new GradientColor2(Color.LightGray, Color.LightGray);
        internal static GradientColor2 gcDefInactive = new GradientColor2(colBorder, Color.LightGray);
        internal static GradientColor2 gcDefSelected = new GradientColor2(colBorder, Color.LightGreen);
        internal static GradientColor2 gcDefPressed = new GradientColor2(colBorder, Color.LightGreen);
        internal Color ForeColorEnabled = Color.Black;
        internal Color ForeColorDisabled = System.Drawing.SystemColors.Control;
        internal GradientColor2 gcInactive = gcDefInactive;
        internal GradientColor2 gcPressed = gcDefPressed;
        internal GradientColor2 gcSelected = gcDefSelected;
        internal GradientColor2 gcDisabled = gcDefDisabled;

        /*********************************************************************************************************/
        private System.ComponentModel.IContainer components = null;
        public int Value;
        private bool _Selected = false;
        private bool _mouseDown = false;
        private bool _UseDefaultFont = true;
        private Pen BlackLine = new Pen(Color.Black, 1);
        private static Font _Font = new Font("Tahoma", 8f, FontStyle.Bold);


        public VistaButtonOld(){
            InitializeComponent();
            // Goes through base because this class's own setters for these properties discard
            // their value.
            base.GradientColors = gcInactive.GC;
            base.BorderColor = gcInactive.BorderColor;
            base.GradientColorsPressed = gcPressed.GC;
            base.ButtonStyle = ButtonType.CenterStretch;
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // VistaButtonOld
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.Name = "VistaButtonOld";
            this.Size = new System.Drawing.Size(97, 31);
            base.TextDefault = "VistaButton";
            this.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
        }

        public void BeginInit() {
        }

        public void EndInit() {
        }

        public static Color SetNewColor(Color valColor) {
            try {
                // Any exception from the base board lookup falls back to the color passed in, so
                // building the static defaults does not fail here.
                return ActualBaseBoard.ActBaseBoard.SetNewColor(valColor);
            } catch {
                return valColor;
            }
        }

        public new ButtonType ButtonStyle {
            get { return base.ButtonStyle; }
            // Assignments through a VistaButtonOld reference are dropped; a reference typed as
            // ImageButton still reaches the base property, since new hides rather than overrides.
            set { 
            }
        }

        public new GradientColor GradientColors {
            get { return base.GradientColors; }
            set { 
            }
        } 

        public bool Selected {
            get { return _Selected; }
            set { 
                _Selected = value;
                // Selected uses the selected border and gradient on white with a single border;
                // clearing it returns to the inactive colors on yellow with no border.
                if (value == true) {
                    base.BorderColor = gcSelected.BorderColor;
                    this.BackColor = Color.White;
                    base.GradientColors = gcSelected.GC;
                    base.GradientColorsPressed = gcPressed.GC;
                    this.BorderStyle = BorderStyle.FixedSingle;
                } else {
                    base.BorderColor = gcInactive.BorderColor;
                    this.BackColor = Color.Yellow;
                    base.GradientColors = gcInactive.GC;
                    base.GradientColorsPressed = gcPressed.GC;
                    this.BorderStyle = BorderStyle.None;
                }
                // EnabledChanged handlers receive null EventArgs from this call; Refresh then
                // repaints at once.
                this.OnEnabledChanged(null);
                Refresh();
            }
        }

        internal void SetStyle(GradientColor2 normal, GradientColor2 pressed) {
            if(normal != null) { base.GradientColors = normal.GC; }
            if(pressed != null) { base.GradientColorsPressed = pressed.GC; }
        }

        /// <summary>
        /// The border style is applied before the colors; a null pair keeps the current gradient.
        /// </summary>
        internal void SetStyle(GradientColor2 normal, GradientColor2 pressed, BorderStyle borderStyle) { BorderStyle = borderStyle; SetStyle(normal, pressed); }

        public new GradientColor GradientColorsPressed {
            get { return base.GradientColorsPressed; }
            set { 
            }
        }

        public new Color BorderColor {
            get { return base.BorderColor; }
            set { 
            }
        }

        public bool UseDefaultFont {
            get { return _UseDefaultFont; }
            set { _UseDefaultFont = value; }
        }

        public new bool Enabled {
            get {
                return base.Enabled;
            }
            set {
                base.Enabled = value;
                // Enabling resets to the inactive gradient even while Selected is true.
                if(Enabled == true) {
                    base.GradientColors = gcInactive.GC;
                    base.ForeColor = ForeColorEnabled;
                } else {
                    base.GradientColors = gcDisabled.GC;
                    base.ForeColor = ForeColorDisabled;
                }
            }
        }

        protected override void OnMouseDown(MouseEventArgs e) {
            _mouseDown = true;
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e) {
            _mouseDown = false;
            base.OnMouseUp(e);
        }

        protected override void OnPaint(PaintEventArgs e) {
            if(this.UseDefaultFont == true) {
                // Every paint replaces Font with the shared bold Tahoma while UseDefaultFont is
                // true, overwriting a Font set from outside.
                this.Font = VistaButtonOld._Font;
            }
            base.OnPaint(e);
            // Drawn after base.OnPaint so the lines sit on top. For a released 97 by 31 button: a
            // line at y 30 from x 3 to 95, one at x 96 from y 3 to 28, and a corner stroke at y
            // 29.
            if(_mouseDown == true) {
                e.Graphics.DrawLine(BlackLine, 2, 1, Width - 2, 1);
                e.Graphics.DrawLine(BlackLine, 1, 3, 1, Height - 3);
                e.Graphics.DrawLine(BlackLine, 1, 2, 2, 2);
            } else {
                e.Graphics.DrawLine(BlackLine, 3, Height - 1, Width - 2, Height - 1);
                e.Graphics.DrawLine(BlackLine, Width - 1, 3, Width - 1, Height - 3);
                e.Graphics.DrawLine(BlackLine, Width - 2, Height - 2, Width - 1, Height - 2);
            }
        }

        /// <summary>
        /// Without the base call the GotFocus event is not raised.
        /// </summary>
        protected override void OnGotFocus(EventArgs e) {
        }
    }
}
