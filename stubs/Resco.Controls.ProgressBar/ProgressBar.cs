// Stand-in for Resco.Controls.ProgressBar (Resco MobileForms Toolkit progress bar for the .NET
// Compact Framework): the framework's progress bar with the margin setting the CE code sets.
using System;

namespace Resco.Controls.ProgressBar
{
    /// <summary>Distance of the bar from the control's edges.</summary>
    public struct MarginPadding
    {
        public MarginPadding(int all) : this(all, all, all, all) { }

        public MarginPadding(int left, int top, int right, int bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public int Left;
        public int Top;
        public int Right;
        public int Bottom;
    }

    public class ProgressBar : System.Windows.Forms.ProgressBar
    {
        private MarginPadding _barMargins;

        public MarginPadding BarMargins
        {
            get { return _barMargins; }
            set
            {
                _barMargins = value;
                Padding = new System.Windows.Forms.Padding(value.Left, value.Top, value.Right, value.Bottom);
            }
        }
    }
}
