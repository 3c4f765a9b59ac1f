/*
 * Draws one series of a chart as vertical bars on the Chart's shared Graphics, placing the bar
 * series side by side within each value's group. Sizes and positions come from the chart's canvas
 * rectangle and attributes. DrawSeries fills and outlines each bar and, when the X scale is shown,
 * writes the value's label below the canvas.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Peldetix.Library.CE.Controls.ChartControl
{
    /// <summary>
    /// Represents the Bar Class
    /// </summary>
    class Bar : Control
    {
        private Chart chart;

        /// <summary>
        /// Initializes a new instance of the Bar class.
        /// </summary>
        /// <param name="parent">The parent container</param>
        internal Bar(Chart parent)
        {
            this.chart = parent;
        }

        /// <summary>
        /// Draw Series with Specified Chart Type
        /// </summary>
        /// <param name="s">The Series value</param>
        /// <param name="iSeriesNo">The Series No.</param>
        /// <param name="iBarSeriesNo">The Bar Series No. for Bar type</param>
        internal void DrawSeries(Series s, int iSeriesNo, int iBarSeriesNo)
        {
            float totalWidth;
            int barHeight = 0;
            // Width per bar is the canvas width minus one spacing per group, divided among all
            // bars with integer division. Canvas 400, 5 groups, spacing 10, 2 bar series: (400 -
            // 50) / 10 = 35.
            int barWidth = ((chart.chartArea.canvasRect.Width
                      - (chart.chartAttr.SeriesLargestBarCount * chart.chartAttr.ChartBarSeriesSpacing))
                        / (chart.chartAttr.SeriesLargestBarCount * chart.chartAttr.NumberOfBarSeries));
            Rectangle barRect = new Rectangle(0, 0, barWidth, 0);
            int valNo = 0;
            foreach (PointObject po in s)
            {
                if (po.val >= 0)
                {
                    // Height scales the value by canvas height over the value range, plus one
                    // pixel; positive bars grow upward from yCenterPixelLocation, negative ones
                    // downward from it.
                    barHeight = (int)(po.val * ((double)chart.chartArea.canvasRect.Height / chart.chartAttr.seriesValueRange) + 1);
                    barRect.Y = chart.chartArea.yCenterPixelLocation - barHeight + 1;
                }
                else
                {
                    barHeight = (int)(Math.Abs(po.val) * ((double)chart.chartArea.canvasRect.Height / chart.chartAttr.seriesValueRange) + 1);
                    barRect.Y = chart.chartArea.yCenterPixelLocation;
                }
                // Group valNo starts after valNo spacings and valNo full groups, and the series
                // number picks the slot inside it. With the numbers above, valNo 2 and
                // iBarSeriesNo 1 give Left + 20 + 140 + 35 = Left + 195.
                barRect.X = (chart.chartArea.canvasRect.Left + valNo * chart.chartAttr.ChartBarSeriesSpacing)
                            + (valNo * chart.chartAttr.NumberOfBarSeries * barWidth) + (iBarSeriesNo * barWidth);
                barRect.Height = barHeight;
                Color seriesColor = s.SeriesColor == System.Drawing.Color.Empty ? Chart.color[iSeriesNo] : s.SeriesColor;
                if (chart.chartAttr.ChartFilled)
                {
                    chart.m_graphics.FillRectangle(new SolidBrush(seriesColor), barRect);
                }

                // The outline is drawn one row shorter because DrawRectangle covers height plus
                // one pixel, so it ends on the last filled row.
                barRect.Height -= 1;

                if (chart.chartAttr.ChartShowBorder)
                {
                    if (chart.chartAttr.ChartFilled)
                        chart.m_graphics.DrawRectangle(new Pen(chart.chartAttr.ChartBorderColor), barRect);
                    else
                        chart.m_graphics.DrawRectangle(new Pen(seriesColor), barRect);
                }
                else if (!chart.chartAttr.ChartFilled)
                {
                    chart.m_graphics.DrawRectangle(new Pen(seriesColor), barRect);
                }
                if (chart.chartAttr.ShowXScale)
                {
                    // With one series the label is centred under its bar; with several it is
                    // centred under the whole group, whose midpoint is the group start plus half
                    // of NumberOfBarSeries * barWidth.
                    if (chart.chartAttr.NumberOfBarSeries == 1)
                    {
                        SizeF papa = chart.m_graphics.MeasureString(po.label, chart.chartAttr.XAxisFont);
                        totalWidth = barRect.X + (barWidth - papa.Width) / 2;
                    }
                    else
                    {
                        SizeF papa = chart.m_graphics.MeasureString(po.label, chart.chartAttr.XAxisFont);
                        totalWidth = chart.chartArea.canvasRect.Left + barWidth
                                     * chart.chartAttr.NumberOfBarSeries
                                     * (valNo + 1) + chart.chartAttr.ChartBarSeriesSpacing * valNo
                                     - (chart.chartAttr.NumberOfBarSeries * barWidth) / 2 - papa.Width / 2;
                    }
                    chart.m_graphics.DrawString(po.label, chart.chartAttr.XAxisFont,
                                                   new SolidBrush(Color.Black), totalWidth, chart.chartArea.canvasRect.Bottom + 5);
                }
                valNo++;
            }
        }
    }
}
