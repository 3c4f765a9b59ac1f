/*
 * Paints a round lamp: each color setter repaints only on a real change, and OnPaint fills the
 * circle and draws its ring unless the center is Transparent.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Peldetix.Toolbox.RemoteApp.Remote.Drivers.Base
{
    /// <summary>
    /// Round lamp showing a channel's auto-stop quality: a filled circle in CenterColor with a ring
    /// in RingColor; Transparent shows nothing.
    /// </summary>
    public class AutoStopSymbol : Control
    {
        private Color _centerColor = Color.Transparent;
        private Color _ringColor = Color.Black;

        public AutoStopSymbol()
        {
            // Needed so a Transparent BackColor is accepted and the parent shows around the
            // circle.
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        }

        public Color CenterColor
        {
            get { return _centerColor; }
            set
            {
                // Skips the repaint when the color is unchanged.
                if (_centerColor == value)
                    return;
                _centerColor = value;
                Invalidate();
            }
        }

        public Color RingColor
        {
            get { return _ringColor; }
            set
            {
                if (_ringColor == value)
                    return;
                _ringColor = value;
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (_centerColor == Color.Transparent)
                return;
            Rectangle r = ClientRectangle;
            // One pixel less so the ring's right and bottom edge stay inside; a 16 by 16 control
            // draws the ellipse from 0 to 15.
            r.Width -= 1;
            r.Height -= 1;
            using (Brush b = new SolidBrush(_centerColor))
                e.Graphics.FillEllipse(b, r);
            using (Pen p = new Pen(_ringColor))
                e.Graphics.DrawEllipse(p, r);
        }
    }
}
