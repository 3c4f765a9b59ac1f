/*
 * A control that draws a filled circle in CenterColor with a one-pixel outline in RingColor, sized
 * to its client area, and draws no circle while CenterColor is Transparent. Changing either colour
 * repaints at once.
 */
namespace Peldetix.Controls
{
    using System.Drawing;
    using System.Windows.Forms;

    public class ColorSpot : System.Windows.Forms.Control
    {
        private System.Drawing.Color _Color = System.Drawing.Color.Transparent;
        private System.Drawing.Color _ColorRing = System.Drawing.Color.Black;

        public ColorSpot()
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics graphics = base.CreateGraphics();
            // Copies the parent's background on every paint so the corners around the circle blend
            // in; the control must have a parent when painted.
            this.BackColor = base.Parent.BackColor;
            if (this._Color != System.Drawing.Color.Transparent)
            {
                Pen pen = new Pen(this._Color);
                Brush brush = new SolidBrush(pen.Color);
                Rectangle clientRectangle = base.ClientRectangle;
                // A 20-pixel client area covers pixels 0–19, and an ellipse outline of width 20
                // would reach pixel 20, so the width and height shrink to 19.
                clientRectangle.Height--;
                clientRectangle.Width--;
                graphics.FillEllipse(brush, clientRectangle);
                graphics.DrawEllipse(new Pen(this._ColorRing), clientRectangle);
            }
            graphics.Dispose();
        }

        public System.Drawing.Color CenterColor
        {
            get
            {
                return this._Color;
            }
            set
            {
                // Refresh repaints synchronously, so it only runs when the value actually changes.
                if (this._Color != value)
                {
                    this._Color = value;
                    this.Refresh();
                }
            }
        }

        public System.Drawing.Color RingColor
        {
            get
            {
                return this._ColorRing;
            }
            set
            {
                if (this._ColorRing != value)
                {
                    this._ColorRing = value;
                    this.Refresh();
                }
            }
        }
    }
}
