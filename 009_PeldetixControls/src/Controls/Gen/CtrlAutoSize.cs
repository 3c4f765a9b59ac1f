/*
 * Lines controls up across the parent's width, each as wide as its percentage in RelSizes, with
 * the unused percentage split into equal gaps; Y and height are kept.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Resources;
using System.Windows.Forms;


namespace Peldetix.Controls.Controls.Gen
{
    // Peldetix.Control verdeckt sonst System.Windows.Forms.Control
    using Control = System.Windows.Forms.Control;
    public static class CtrlAutoSize
    {
        public static void AutoSize(Control Parent, int[] RelSizes, Control[] ctr)
        {
            if (RelSizes.Length != ctr.Length) throw new ArgumentOutOfRangeException();

            int ParentWidth = Parent.Width;
            int x = 0;
            int SumSize = 0;

            foreach(int i in RelSizes) SumSize+=i;
            // For a 200 px parent and {30, 30, 30}, the 10 % left over is 20 px over 2 gaps, so
            // spacing is 10 and widths of 60 land at x 0, 70 and 140. A sum over 100 gives no gap.
            int spacing = RelSizes.Length > 1 ? ParentWidth * Math.Max(0, 100 - SumSize) / 100 / (RelSizes.Length - 1) : 0;

            for (int i = 0; i < RelSizes.Length; i++)
            {
                Control c = ctr[i];
                int width = ParentWidth * RelSizes[i] / 100;
                c.Location = new Point(x, c.Location.Y);
                c.Size = new Size(width, c.Height);
                x += width + spacing;
            }

        }
    }
}
