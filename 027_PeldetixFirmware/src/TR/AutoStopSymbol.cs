/*
 * A Windows Forms control that draws a filled circle with an outlined ring. Setting CenterColor or
 * RingColor repaints the control only when the new value differs from the last one that caused a
 * repaint. Painting fills the circle with the center color and outlines it with the ring color.
 * When the center color is transparent, nothing is drawn beyond the background, which is copied
 * from the parent.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;

namespace Peldetix.Firmware.TR
{
    public class AutoStopSymbol : System.Windows.Forms.Control
    {
        /// <summary>
        /// Element with function like SignalLampLabel
        /// </summary>

        private Color _Color = Color.Transparent;
        /// <summary>
        /// Starts as Turquoise, so the first assignment of any other color triggers a repaint.
        /// </summary>
        private Color _lastColor = Color.Turquoise;
        private Color _ColorRing = Color.Black;
        private Color _lastColorRing = Color.Turquoise;


        public AutoStopSymbol()
        {
        }

        public Color CenterColor
        {
            get
            {
                return _Color;
            }
            set
            {
                _Color = value;
                // Repaints only on a real change, so assigning the same color repeatedly does not
                // cause flicker.
                if (_Color != _lastColor)
                {
                    this.Refresh();
                    _lastColor = _Color;
                }
            }
        }
        public Color RingColor
        {
            get
            {
                return _ColorRing;
            }
            set
            {
                _ColorRing = value;
                if (_ColorRing != _lastColorRing)
                {
                    this.Refresh();
                    _lastColorRing = _ColorRing;
                }
            }
        }


        protected override void OnPaint(PaintEventArgs e)
        {
            
            base.OnPaint(e);
            // Drawing goes through a Graphics created here, which is disposed at the end of the
            // method.
            Graphics Grfx = this.CreateGraphics();
            // Requires a parent when painted, because its BackColor is read without a null check.
            this.BackColor = Parent.BackColor;
            // With a transparent center color the ring is skipped too, so the symbol disappears
            // entirely.
            if (_Color != Color.Transparent)
            {
                using (Pen sw = new Pen(_Color))
                {
                    using (Brush b = new SolidBrush(sw.Color))
                    {
                        Rectangle clientRect = this.ClientRectangle;
                        // Shrinking by one pixel keeps the outline's right and bottom edges inside
                        // the client area. For example, a 20x20 control gets a 19x19 ellipse.
                        clientRect.Height = clientRect.Height - 1;
                        clientRect.Width = clientRect.Width - 1;
                        Grfx.FillEllipse(b, clientRect);
                        using (Pen penBlack = new Pen(_ColorRing))
                        {
                            Grfx.DrawEllipse(penBlack, clientRect);
                        }
                    }
                }
            }
            Grfx.Dispose();


        }
    }
}
