/*
 * Draws a filled ellipse over the control's client area in CenterColor, outlined in RingColor, and
 * draws nothing while CenterColor is Transparent. The color setters store the new value and
 * repaint only when it differs from the last color that caused a repaint.
 */
namespace Peldetix.Firmware.TR
{
    using System.Drawing;
    using System.Windows.Forms;

    public class AutoStopSymbol : Control
    {

        private System.Drawing.Color _Color = Color.Transparent;
        /// <summary>
        /// Starts as Turquoise, so the first CenterColor set to any other color repaints; setting
        /// Turquoise first stores it but skips the repaint.
        /// </summary>
        private System.Drawing.Color _lastColor = Color.Turquoise;
        private System.Drawing.Color _ColorRing = Color.Black;
        private System.Drawing.Color _lastColorRing = Color.Turquoise;

        public AutoStopSymbol()
        {           
        }

        public System.Drawing.Color CenterColor
        {
            get
            {
                return _Color;
            }
            set
            {
                _Color = value;
                if ((this._Color != this._lastColor))
                {
                    this.Refresh();
                    this._lastColor = this._Color;
                }
            }
        }

        public System.Drawing.Color RingColor
        {
            get
            {
                return _ColorRing;
            }
            set
            {
                _ColorRing = value;
                if ((this._ColorRing != this._lastColorRing))
                {
                    this.Refresh();
                    this._lastColorRing = this._ColorRing;
                }
            }
        }


        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = this.CreateGraphics();
            // Copies the parent's background on each paint, so the control needs a parent before
            // it is painted.
            this.BackColor = this.Parent.BackColor;


            
            if (this._Color != Color.Transparent)
            {
                using (Pen pen = new Pen((Color)this._Color))
                {

                    using (Brush brush = new SolidBrush(pen.Color))
                    {
                        Rectangle rect = this.ClientRectangle;
                        // DrawEllipse covers Width + 1 by Height + 1 pixels, so a 20x20 control
                        // gets a 19x19 rectangle and the outline ends on its last pixel.
                        rect.Height -= 1;
                        rect.Width -= 1;

                        g.FillEllipse(brush, rect);
                        using (Pen penRing = new Pen((Color)this._ColorRing))
                        {
                            g.DrawEllipse(penRing, rect);
                        }
                    }

                }
            }
            g.Dispose();
        }

    }

}
