/*
 * Builds a grid of VistaButtons on a parent control from a collection of captions and keeps them
 * in List; Gridpoints turns a running index into row-major pixel positions.
 */
using System;
using System.Collections.Generic;
using Peldetix.Library.CE.Misc;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;


namespace Peldetix.Controls
{
    // Peldetix.Control verdeckt sonst System.Windows.Forms.Control
    using Control = System.Windows.Forms.Control;
    public class VistaButtonArray
    {
        public List<VistaButton> List = new List<VistaButton>();
        public VistaButtonArray(Control ctr, int cols, int rows,
            Point Origin,
            Size GridSize,
            Size ButtonSize,
            ICollection<ICaption> values,
            EventHandler click)
        {
            Gridpoints xy = new Gridpoints(cols, Origin, GridSize);
            for (int n = 0; n < rows * cols; n++)
            {
                // Stops at rows*cols or at the number of values, whichever comes first. A null
                // entry creates no button but still uses its grid cell, which leaves a gap.
                if (n >= values.Count) return;
                ICaption ci = values.ElementAt(n);

                if (ci!=null)
                {
                    VistaButton item = new VistaButton();

                    item.Size = ButtonSize;
                    item.Location = xy.XY(n);
                    item.TextDefault = ci.Caption;
                    // The caption object is kept in Tag so the shared click handler can tell
                    // buttons apart; Name holds the grid index.
                    item.Tag = ci;
                    item.Click += click;
                    item.Name = string.Format("{0}", n);
                    List.Add(item);
                    ctr.Controls.Add(item);
                }

            }
        }

        public static Point[,] GenerateGridArray(int col,int rows,int dx,int dy)
        {
            Point[,] GridArray = new Point[col, rows];
            for (int c = 0; c < col; c++)
            {
                for (int r = 0; r < rows; r++)
                {
                    // The first index steps y by dy and the second steps x by dx, so
                    // GenerateGridArray(2, 3, 10, 20) puts [1, 2] at (20, 20).
                    GridArray[c, r] = new Point(r * dx, c * dy);
                }
            }
            return GridArray;
        }

    }

    public class Gridpoints
    {
        private int Cols;
        private Size GridSize;
        private Point Origin;

        public Gridpoints(int Cols, Point Origin, Size GridSize)
        {
            this.Cols = Cols;
            this.GridSize = GridSize;
            this.Origin = Origin;
        }

        public Point XY(int n)
        {
            // Cols must not be zero. With Cols 3, a 50x30 grid and origin (10, 10), n 5 is column
            // 2, row 1, at (110, 40).
            return new Point(n % Cols * GridSize.Width + Origin.X, n / Cols * GridSize.Height + Origin.Y);
        }
    }
}
