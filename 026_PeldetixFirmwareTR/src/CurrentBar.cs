/*
 * A control that paints a gray area crossed by three lines at the 105, 100 and 95 percent levels.
 * The levels are measured up from the bottom edge, with the full height standing for Marker
 * percent. Setting Marker or resizing recomputes the line positions; setting Value repaints only
 * when the value changes.
 */
using System.Windows.Forms;
using System.Drawing;

namespace Peldetix.Firmware.TR
{
    public class CurrentBar : System.Windows.Forms.Control
    {
        private int _Value = 0;
        private int _Marker = 0;

        private int _M105 = 0;
        private int _M100 = 0;
        private int _M095 = 0;
        private int _lastValue = -1;

        public CurrentBar() { Marker = 110; }

        public int Value
        {
            get { return _Value; }
            set 
            { 
                _Value = value;
                // _lastValue starts at -1, so the first assignment of any other value repaints.
                // Assigning the current value again skips Refresh.
                if (_Value != _lastValue)
                {
                    Refresh();
                    _lastValue = _Value;
                }
            }
        }

        /// <summary>
        /// Worked example: height 110 and Marker 110 give M100=100 and M5=5, so the lines sit at
        /// y=15 (105 %), 10 (100 %) and 5 (95 %) from the top. Marker must be non-zero. Positions
        /// are recomputed from the height when Marker is set and when the control is resized.
        /// </summary>
        public int Marker
        {
            get { return _Marker; }
            set
            {
                _Marker = value;
                
                int M5 = this.ClientRectangle.Height * 5 / _Marker;
                int M100 = this.ClientRectangle.Height * 100 / _Marker;

                _M105 = this.ClientRectangle.Height - M100 + M5;
                _M100 = this.ClientRectangle.Height - M100;
                _M095 = this.ClientRectangle.Height - M100 - M5;

                Refresh();
            }
        }

        protected override void OnResize(System.EventArgs e)
        {
            base.OnResize(e);
            // Marker's setter divides by _Marker, so recomputation is skipped while it is zero.
            if (_Marker != 0)
                Marker = _Marker;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            this.BackColor = Color.Gray;
            // Lines are drawn through a Graphics from CreateGraphics rather than e.Graphics, which
            // is why it is disposed explicitly below.
            Graphics g = CreateGraphics();
            using (Pen p = new Pen(Color.Black))
            {
                g.DrawLine(p, 0, _M100, this.ClientRectangle.Right, _M100);
                g.DrawLine(p, 0, _M105, this.ClientRectangle.Right, _M105);
                g.DrawLine(p, 0, _M095, this.ClientRectangle.Right, _M095);
            }
            g.Dispose();
       }
    }
}
