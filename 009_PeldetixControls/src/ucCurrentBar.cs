/*
 * A vertical level bar that fills from the bottom, green up to the marker and orange above it,
 * with a black line at the marker. Value and Marker are clamped to 0..MaxValue, so the
 * constructor's Marker of 200 becomes 100.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Peldetix.Controls
{
    // Peldetix.Control verdeckt sonst System.Windows.Forms.Control
    using Control = System.Windows.Forms.Control;
    public class ucCurrentBar : Control
    {
        public int MaxValue { get; set; }
        private int _Value;
        private int _Marker;
        private int _lastValue = -1;

        Pen black = new Pen(Color.Black);
        Brush green = new SolidBrush(Color.Green);
        Brush warn = new SolidBrush(Color.Orange);

        public ucCurrentBar() { MaxValue = 100; Marker = 200; }

        private int LimitNumber(int val) { return Math.Min(MaxValue, Math.Max(0, val)); }
        /// <summary>
        /// Returns the pixel y of a value, measured from the top; MaxValue must not be zero, and at
        /// least 1 px stays filled, so 0 on a 50 px bar gives y 49.
        /// </summary>
        private int dy(int value) { return ClientRectangle.Height - Math.Max(1, ClientRectangle.Height * value / MaxValue); }

        public int Value
        {
            get { return _Value; }
            // Repaints only when the clamped value differs from the last one painted.
            set { _Value = LimitNumber(value); if (_Value != _lastValue) { Refresh(); _lastValue = _Value; } }
        }

        public int Marker
        {
            get { return _Marker; }
            set { _Marker = LimitNumber(value); Refresh(); }
        }


        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (!Visible) return;
            using (Graphics graph = CreateGraphics())
            {
                int marker = dy(_Marker);
                int value = dy(Value);
                // A larger y means a lower level: with height 100, Marker 80 at y 20 and Value 90
                // at y 10, green fills from 20 down and orange from 10 to 20.
                if (value > marker) graph.FillRectangle(green, 2, value, ClientRectangle.Width - 4, ClientRectangle.Height - value);
                else
                {
                    graph.FillRectangle(green, 2, marker, ClientRectangle.Width - 4, ClientRectangle.Height - marker);
                    graph.FillRectangle(warn, 2, value, ClientRectangle.Width - 4, marker - value);
                }
                graph.DrawLine(black, 0, marker, ClientRectangle.Right, marker);
            }
        }
    }
}
