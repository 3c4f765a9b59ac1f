/*
 * A WinForms control that paints a filled circle with an outline ring in two settable colours.
 * Setting CenterColor or RingColor repaints the control only when the value differs from the last
 * one that triggered a repaint. While the centre colour is Transparent, nothing is drawn.
 */
using System.Windows.Forms;
using System.Drawing;
namespace Peldetix.Firmware.WR50
{
    public class AutoStopSymbol : System.Windows.Forms.Control
    {
        #region private member
        private Color _Color = Color.Transparent;
        /// <summary>
        /// The "last" colours start as Turquoise, so the first assignment of any other colour
        /// forces a repaint; assigning Turquoise first causes no repaint.
        /// </summary>
        private Color _lastColor = Color.Turquoise;
        private Color _ColorRing = Color.Black;
        private Color _lastColorRing = Color.Turquoise;
        #endregion
        #region ctor
        public AutoStopSymbol()
        {
        }
        #endregion

        #region public properties
        public Color CenterColor
        {
            get
            {
                return this._Color;
            }
            set
            {
                this._Color = value;
                // Refresh runs before _lastColor is updated, and equal values skip the repaint, so
                // repeated sets of the same colour cost nothing.
                if (this._Color != this._lastColor)
                {
                    this.Refresh();
                    this._lastColor = this._Color;
                }
            }
        }

        public Color RingColor
        {
            get
            {
                return this._ColorRing;
            }
            set
            {
                this._ColorRing = value;
                if (this._ColorRing != this._lastColorRing)
                {
                    this.Refresh();
                    this._lastColorRing = this._ColorRing;
                }
            }
        }
        #endregion
        #region overrides
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Config cfg = Config.GetInstance;

            Graphics g = this.CreateGraphics();
            // The background is copied from Parent on every paint, so the control must be inside a
            // parent before it is painted.
            this.BackColor = this.Parent.BackColor;
            if (this._Color != Color.Transparent) 
            {
                Pen rPen = new System.Drawing.Pen(this._Color);
                Brush b = new SolidBrush(rPen.Color);
                Rectangle rectSymbol = this.ClientRectangle;
                // Width and height shrink by one pixel so the ellipse outline fits inside the
                // client area; for example, a 20x20 control draws a 19x19 ellipse.
                rectSymbol.Height -= 1;
                rectSymbol.Width -= 1;
                g.FillEllipse(b, rectSymbol);
                g.DrawEllipse(new System.Drawing.Pen(this._ColorRing), rectSymbol);
            }
            g.Dispose();
        }
        #endregion
    }
}
