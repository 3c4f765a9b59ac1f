/*
 * Shows a small box with a value next to the mouse pointer, drawn directly onto the chart control.
 * Before each draw it erases the previous box by copying that area back from the chart's backing
 * bitmap m_bmp. For ordinary charts the value is computed from the pointer's height relative to
 * the vertical centre line. For pie charts it finds the series whose colour matches the pixel
 * under the pointer in m_bmp and shows that series' first value. Passing Display as false only
 * erases the old box.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Peldetix.Library.CE.Controls.ChartControl
{
    class YValuePopUp
    {
        const int iPopUpHeight = 12;
        const int iPopUpWidth = 20;

        private Chart chart;
        private Rectangle popUpArea;
        /// <summary>
        /// The last drawn box; DrawPopUpArea always sets it equal to popUpArea, and both start as
        /// empty rectangles.
        /// </summary>
        private Rectangle prevPopUpArea;
        private Font f;

        internal YValuePopUp(Chart parent)
        {
            popUpArea = new Rectangle();
            prevPopUpArea = new Rectangle();
            f = new Font("Arial", 7F, FontStyle.Regular);
            this.chart = parent;
        }

        /// <summary>
        /// Repaints the previous box region from the backing bitmap onto the control, erasing the
        /// old popup before anything new is drawn.
        /// </summary>
        private void ClearOldPopUpArea(Graphics g)
        {
            g.DrawImage(chart.m_bmp, prevPopUpArea, popUpArea, GraphicsUnit.Pixel);
        }

        internal void Draw(MouseEventArgs e, bool Display)
        {
            if (chart.seriesContainer[0].ChartType != ChartType.Pie)
            {
                DrawYAxisValue(e, Display);
            }
            else
            {
                DrawPieSegementValue(e, Display);
            }
        }

        /// <summary>
        /// Compares the pointer's pixel colour in m_bmp with each series colour, using the palette
        /// for uncoloured series, and stops at the first match. A pointer over no series colour
        /// draws only the erase step.
        /// </summary>
        private void DrawPieSegementValue(MouseEventArgs e, bool Display)
        {
            Graphics g = chart.CreateGraphics();
            double val = 0.0;
            int i = 0;
            bool popout = false;

            ClearOldPopUpArea(g);
            if (Display)
            {
                int c;
                Color p;
                foreach (Series s in chart.seriesContainer)
                {
                    if (s.SeriesColor == Color.Empty)
                    {
                        c = Chart.color[i].ToArgb();
                        p = chart.m_bmp.GetPixel(e.X, e.Y);
                        if (c.Equals(p.ToArgb()))
                        {
                            popout = true;
                        }
                    }
                    else
                    {
                        c = s.SeriesColor.ToArgb();
                        p = chart.m_bmp.GetPixel(e.X, e.Y);
                        if (c.Equals(p.ToArgb()))
                        {
                            popout = true;
                        }
                    }

                    if (popout)
                    {
                        // The shown value is the series' first point, so each pie segment is
                        // expected to be a single-point series.
                        val = ((PointObject)s[0]).val;
                        DrawPopUpArea(g, e, val);
                        g.DrawString(val.ToString(), f, new SolidBrush(Color.Black), popUpArea.X + 3, popUpArea.Y);
                        DrawPopUpBorder(g);
                        popout = false;
                        break;
                    }
                    // The palette index advances only past uncoloured series, so default colours
                    // go in order among series without their own colour.
                    if (s.SeriesColor == Color.Empty)
                    {
                        i++;
                    }
                }
            }
            g.Dispose();
        }

        /// <summary>
        /// Places the box so it ends at the pointer and sits 12 pixels above it, with 3 pixels of
        /// padding each side of the text. For example, 14-pixel text at pointer (100, 50) gives the
        /// rectangle (86, 38, 20, 12).
        /// </summary>
        private void DrawPopUpArea(Graphics g, MouseEventArgs e, double val)
        {
            SizeF size = g.MeasureString(val.ToString(), f);

            popUpArea.X = e.X - (int)size.Width;
            popUpArea.Y = e.Y - iPopUpHeight;
            size = g.MeasureString(val.ToString(), f);
            popUpArea.Width = (int)size.Width + 6;
            popUpArea.Height = iPopUpHeight;
            // Recorded before painting so the next ClearOldPopUpArea erases exactly this box.
            prevPopUpArea = popUpArea;

            g.FillRectangle(new SolidBrush(Color.White), popUpArea);
        }

        private void DrawPopUpBorder(Graphics g)
        {
            if (chart.chartAttr.ChartShowBorder)
            {
                Rectangle tempRect = popUpArea;
                // Shrunk by one because the outline drawn by DrawRectangle covers one pixel more
                // than its width and height; this keeps the border inside the filled box.
                tempRect.Width -= 1;
                tempRect.Height -= 1;
                g.DrawRectangle(new Pen(chart.chartAttr.ChartBorderColor), tempRect);
            }
        }

        private void DrawYAxisValue(MouseEventArgs e, bool Display)
        {
            Graphics g = chart.CreateGraphics();
            double val = 0.0;

            ClearOldPopUpArea(g);
            if (Display)
            {
                val = YValueUnderPoint(e);
                DrawPopUpArea(g, e, val);
                g.DrawString(val.ToString(), f, new SolidBrush(Color.Black), popUpArea.X + 3, popUpArea.Y);
                DrawPopUpBorder(g);
            }
            g.Dispose();

        }

        private double PixelsFromCenter(MouseEventArgs e)
        {
            return chart.chartArea.yCenterPixelLocation - e.Y;
        }

        /// <summary>
        /// The full value span (max plus the size of min) spread over the canvas height. For
        /// example, max 100, min -100 and height 200 give 1 per pixel.
        /// </summary>
        private double ValuePerPixel()
        {
            return ((double)chart.chartAttr.SeriesMaxValue + Math.Abs(chart.chartAttr.SeriesMinValue)) / (double)(chart.chartArea.canvasRect.Height);
        }

        /// <summary>
        /// Pixels above the centre line times value per pixel, rounded to the Y-axis precision; in
        /// the example above, a pointer 30 pixels above centre shows 30.
        /// </summary>
        private double YValueUnderPoint(MouseEventArgs e)
        {
            return Math.Round(ValuePerPixel() * PixelsFromCenter(e), chart.chartAttr.yAxisPrecision);
        }
    }
}
