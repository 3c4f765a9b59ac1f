/*
 * Draws the chart's legend onto the chart's shared Graphics and reports how much space it needs.
 * Each series with ShowLegend set gets a colour swatch and its label. The swatches are laid out in
 * rows of four when the legend is at the top or bottom, and in a single column when it is on the
 * left or right. Draw paints the background box first and then the entries in series order. Height
 * gives the vertical space needed by the top and bottom layouts. Nothing is drawn, and Height is
 * zero, unless the chart's showLegend flag is on and at least one series shows a legend.
 */
using System;
using System.Drawing;

namespace Peldetix.Library.CE.Controls.ChartControl
{
    internal class Legend
    {
        /// <summary>
        /// Number of entries per row in the Top and Bottom layouts; it sets both the column width
        /// (canvas width / 4) and the row count (ceil(count / 4)).
        /// </summary>
        private const int LegendsALine = 4;
        private const int MINSHOWLEGEND = 0;
        internal Color BackColor;
        private Chart chart;
        internal Font Font;
        private int m_Height;
        /// <summary>
        /// Pixel width of the legend box in the Left and Right layouts; zero means MarginDefault is
        /// used instead.
        /// </summary>
        internal int Margin;
        internal int MarginDefault;
        internal Position Position;
        internal bool ShowLegendBorder;
        internal int Width;

        internal Legend(Chart parent)
        {
            Font = new Font("Arial", 7f, FontStyle.Bold);
            Position = Position.Top;
            Width = 0;
            Margin = 0;
            MarginDefault = 50;
            BackColor = Color.White;
            ShowLegendBorder = true;
            m_Height = 0;
            chart = parent;
        }

        /// <summary>
        /// Counts only series whose ShowLegend is true, walking the series container again on each
        /// access; Draw and Height call it more than once per pass.
        /// </summary>
        private int SeriesCount
        {
            get
            {
                int count = 0;
                foreach (Series serie in chart.seriesContainer)
                    if (serie.ShowLegend)
                        count++;
                return count;
            }
        }

        /// <summary>
        /// Sizes and fills the background box for the current Position, then walks the series in
        /// order, drawing a swatch and label for each legend series. All sizes derive from the
        /// legend font height, one row per entry line.
        /// </summary>
        internal void Draw()
        {
            if ((chart.chartAttr.showLegend) && (SeriesCount > 0))
            {
                int iNoOfSeries = SeriesCount;
                Rectangle rect;
                // Row height in pixels; the swatch size, padding and every row offset below are
                // derived from it.
                int iRectHeight = chart.chartAttr.FontHeight(chart.m_graphics, Font);
                int iRectMargin = iRectHeight / 2;
                // Index among legend series only, so hidden series do not leave gaps in the grid
                // or in the default palette.
                int iSeriesCount = 0;
                int x = 0;
                int y=iRectHeight;
                int graphWidth;
                int graphHeight;
                int borderOffset;
                Color col = new Color();

                // Swatch is half a row wide and three quarters of a row tall, with a fifth of a
                // row of gap before the label; e.g. row 10 gives 5, 7 and 2 pixels.
                graphWidth = (int)(iRectHeight * (float).5);
                graphHeight = (int)(iRectHeight * (float).75);
                borderOffset = (int)(iRectHeight * (float).2);
                if (Position == Position.Top)
                {
                    // For example, 6 legend series give 1.5, rounded up below to 2 rows; at a row
                    // height of 10 the box is 21 pixels high.
                    double rowCount = (double)iNoOfSeries / (double)LegendsALine;
                    // The first series alone decides the pie adjustment: for a pie chart the box
                    // is one pixel narrower than the canvas.
                    rect = new Rectangle(chart.chartArea.canvasRect.Left,
                                    0,
                                    (chart.seriesContainer[0].ChartType == ChartType.Pie) ?
                                                                    chart.chartArea.canvasRect.Width - 1 :
                                                                    chart.chartArea.canvasRect.Width,
                                    (int)(System.Math.Ceiling(rowCount) * iRectHeight) + 1);

                }
                else if (Position == Position.Left)
                {
                    // Side boxes are Margin wide (or 50 when Margin is 0), one row per series plus
                    // one pixel, and start half a row lower for pie charts.
                    rect = new Rectangle(0,
                          (chart.seriesContainer[0].ChartType == ChartType.Pie) ?
                                                                    chart.chartArea.canvasRect.Top + iRectMargin :
                                                                    chart.chartArea.canvasRect.Top,
                          (int)((Margin == 0) ? MarginDefault : Margin),
                          iNoOfSeries * iRectHeight + 1);
                }
                else if (Position == Position.Right)
                {
                    rect = new Rectangle(chart.chartArea.canvasRect.X + chart.chartArea.canvasRect.Width + iRectMargin,
                          (chart.seriesContainer[0].ChartType == ChartType.Pie) ?
                                                                    chart.chartArea.canvasRect.Top + iRectMargin :
                                                                    chart.chartArea.canvasRect.Top,
                          (int)((Margin == 0) ? MarginDefault : Margin),
                          iNoOfSeries * iRectHeight + 1);
                }
                else
                {
                    // Bottom layout starts half a row below the canvas, and a further row lower
                    // when the X scale is shown, so it clears the axis labels.
                    int heightPos = chart.chartArea.canvasRect.Bottom + iRectHeight / 2;
                    double rowCount = (double)iNoOfSeries / (double)LegendsALine;
                    if (chart.chartAttr.ShowXScale)
                    {
                        heightPos += iRectHeight;
                    }

                    rect = new Rectangle(chart.chartArea.canvasRect.X,
                          heightPos,
                          (chart.seriesContainer[0].ChartType == ChartType.Pie) ?
                                                                    chart.chartArea.canvasRect.Width - 1 :
                                                                    chart.chartArea.canvasRect.Width,
                          (int)(System.Math.Ceiling(rowCount) * iRectHeight) + 1);
                }

                // The background is filled before any entry, so entries are painted over it; the
                // border uses the chart's BorderColor, not the chart-attribute border colour.
                chart.m_graphics.FillRectangle(new SolidBrush(BackColor), rect);
                if (ShowLegendBorder)
                    chart.m_graphics.DrawRectangle(new Pen(chart.BorderColor), rect);

                foreach (Series serie in chart.seriesContainer)
                {
                    if (serie.ShowLegend)
                    {
                        // A series without its own colour takes the palette entry at its legend
                        // index, so the Nth shown series gets palette colour N.
                        col = (serie.SeriesColor == Color.Empty) ?
                                                Chart.color[iSeriesCount] :
                                                serie.SeriesColor;

                        if (Position == Position.Top)
                        {
                            // Column is iSeriesCount minus whole rows of four, i.e. iSeriesCount
                            // mod 4, because the division is already integer; e.g. index 5 on a
                            // 200-pixel canvas at X 10 gives column 1 and x = 50 + 10 + 2 = 62.
                            x = (int)((chart.chartArea.canvasRect.Width / (int)LegendsALine) *
                                ((iSeriesCount) - (Math.Floor((double)((iSeriesCount) / 4)) * LegendsALine))) +
                                chart.chartArea.canvasRect.X + 2;
                            // Row is iSeriesCount / 4, so index 5 sits in row 1: y = 1 * rowHeight
                            // + 1, just inside the box's top border.
                            y = (int)((int)Math.Floor((double)((iSeriesCount) / (int)LegendsALine)) * iRectHeight) + 1;

                            // The swatch is centred vertically in its row: with row 10 and swatch
                            // 7 it starts (10 - 7) / 2 = 1 pixel below y.
                            DrawGraphic(serie, col, x, y + ((iRectHeight - graphHeight) / 2), graphWidth, graphHeight);
                            if (chart.chartAttr.ChartShowBorder)
                            {
                                chart.m_graphics.DrawRectangle(new Pen(chart.chartAttr.ChartBorderColor),
                                                            x,
                                                            y + ((iRectHeight - graphHeight) / 2),
                                                            graphWidth,
                                                            graphHeight);
                            }
                            chart.m_graphics.DrawString(serie.SeriesLabel,
                            Font,
                            new SolidBrush(Color.Black),
                            x + graphWidth + borderOffset,
                            y);
                        }
                        else if (Position == Position.Bottom)
                        {
                            x = (int)((chart.chartArea.canvasRect.Width / (int)LegendsALine) *
                                ((iSeriesCount) - (Math.Floor((double)((iSeriesCount) / 4)) * LegendsALine))) +
                                chart.chartArea.canvasRect.X + 2;
                            // Same column grid as Top, but rows start half a row below the canvas
                            // bottom plus one pixel, matching the box placed above.
                            y = chart.chartArea.canvasRect.Bottom +
                                (int)((int)Math.Floor((double)((iSeriesCount) / (int)LegendsALine)) * iRectHeight) +
                                iRectMargin + 1;
                            if (chart.chartAttr.ShowXScale)
                            {
                                y += iRectHeight;
                            }

                            DrawGraphic(serie, col, x, y + ((iRectHeight - graphHeight) / 2), graphWidth, graphHeight);
                            if (chart.chartAttr.ChartShowBorder)
                            {
                                chart.m_graphics.DrawRectangle(new Pen(chart.chartAttr.ChartBorderColor),
                                                            x,
                                                            y + ((iRectHeight - graphHeight) / 2),
                                                            graphWidth,
                                                            graphHeight);
                            }
                            chart.m_graphics.DrawString(serie.SeriesLabel,
                                                Font,
                                                new SolidBrush(Color.Black),
                                                x + graphWidth + borderOffset,
                                                y);
                        }
                        else if (Position == Position.Left)
                        {
                            // Rows step down by a full row height, shifted up by half the swatch
                            // slack and down by half the Y-axis font height plus 3; this y is not
                            // centred within the row the way the Top and Bottom layouts are.
                            y = (iSeriesCount * iRectHeight) -
                                (iRectHeight - graphHeight) / 2 +
                                (chart.chartAttr.FontHeight(
                                chart.m_graphics, chart.chartAttr.YAxisFont) / 2) + 3;

                            // In the side layouts the label is drawn before the swatch and at the
                            // same y, starting two pixels right of the swatch's gap.
                            chart.m_graphics.DrawString(serie.SeriesLabel,
                                                        Font,
                                                        new SolidBrush(Color.Black),
                                                        graphWidth + borderOffset + 2,
                                                        y);

                            // Left-hand swatches sit at a fixed x of 2, inside the box that starts
                            // at x 0.
                            DrawGraphic(serie, col, 2, y, graphWidth, graphHeight);

                            if (chart.chartAttr.ChartShowBorder)
                            {
                                chart.m_graphics.DrawRectangle(new Pen(chart.chartAttr.ChartBorderColor),
                                                            2,
                                                            y,
                                                            graphWidth,
                                                            graphHeight);
                            }
                        }
                        else if (Position == Position.Right)
                        {
                            y = (iSeriesCount * iRectHeight) -
                                (iRectHeight - graphHeight) / 2 +
                                (chart.chartAttr.FontHeight(
                                chart.m_graphics, chart.chartAttr.YAxisFont) / 2) + 3;
                            // Entries start half a row past the canvas's right edge, plus two
                            // pixels, matching the left edge of the box drawn above.
                            x = chart.chartArea.canvasRect.X +
                                chart.chartArea.canvasRect.Width + iRectMargin + 2;

                            chart.m_graphics.DrawString(serie.SeriesLabel,
                                                        Font,
                                                        new SolidBrush(Color.Black),
                                                        x + iRectMargin + borderOffset,
                                                        y);

                            DrawGraphic(serie, col, x, y, graphWidth, graphHeight);
                            if (chart.chartAttr.ChartShowBorder)
                            {
                                chart.m_graphics.DrawRectangle(new Pen(chart.chartAttr.ChartBorderColor),
                                                            x,
                                                            y,
                                                            graphWidth,
                                                            graphHeight);
                            }

                        }
                        iSeriesCount++;
                    }
                }
            }
        }

        /// <summary>
        /// Fills the given swatch rectangle with the series colour. For scatter series it instead
        /// draws the series' marker shape, centred in the rectangle and sized to its height.
        /// Scatter series with an unlisted shape fall back to the plain rectangle.
        /// </summary>
        internal void DrawGraphic(Series serie, Color color, int x, int y, int width, int height)
        {
            if (serie.ChartType == ChartType.Scatter)
            {
                Point centerPoint = new Point(x + (width/2), y + (height/2));
                int size = height;
                switch (serie.SeriesScatterShape)
                {
                    case ScatterShape.Diamond:
                        Scatter.DrawDiamond(chart.m_graphics, centerPoint.X, centerPoint.Y, size, color, chart.ShowBorder, true);
                        break;
                    case ScatterShape.DiamondF:
                        Scatter.DrawDiamond(chart.m_graphics, centerPoint.X, centerPoint.Y, size, color, chart.ShowBorder, false);
                        break;
                    case ScatterShape.Square:
                        Scatter.DrawSquare(chart.m_graphics, centerPoint.X, centerPoint.Y, size, color, chart.ShowBorder, true);
                        break;
                    case ScatterShape.SquareF:
                        Scatter.DrawSquare(chart.m_graphics, centerPoint.X, centerPoint.Y, size, color, chart.ShowBorder, false);
                        break;
                    case ScatterShape.Circle:
                        Scatter.DrawCircle(chart.m_graphics, centerPoint.X, centerPoint.Y, size, color, chart.ShowBorder, false);
                        break;
                    case ScatterShape.CircleF:
                        Scatter.DrawCircle(chart.m_graphics, centerPoint.X, centerPoint.Y, size, color, chart.ShowBorder, true);
                        break;
                    case ScatterShape.Triangle:
                        Scatter.DrawTriangle(chart.m_graphics, centerPoint.X, centerPoint.Y, size, color, chart.ShowBorder, true);
                        break;
                    case ScatterShape.TriangleF:
                        Scatter.DrawTriangle(chart.m_graphics, centerPoint.X, centerPoint.Y, size, color, chart.ShowBorder, false);
                        break;
                    default:
                        chart.m_graphics.FillRectangle(new SolidBrush(color), x, y, width, height);
                        break;
                }
            }
            else
            {
                chart.m_graphics.FillRectangle(new SolidBrush(color), x, y, width, height);
            }
        }

        /// <summary>
        /// Height is computed on each read from the current series and font; assignments are
        /// ignored.
        /// </summary>
        internal int Height
        {
            set
            {
            }
            get
            {
                if (chart.chartAttr.showLegend && (SeriesCount > 0))
                {
                    switch (Position)
                    {
                        case Position.Bottom:
                        case Position.Top:
                            // One font height per row of four, e.g. 6 series give 2 rows; unlike
                            // the box in Draw, this omits the extra border pixel.
                            m_Height = ((int)Math.Ceiling((double)((double)SeriesCount / (double)LegendsALine))) * chart.chartAttr.FontHeight(chart.m_graphics, Font);
                            break;
                        case Position.Left:
                        case Position.Right:
                            // Side layouts report a single row height regardless of the number of
                            // entries, since they take space beside the canvas rather than above
                            // or below it.
                            m_Height = chart.chartAttr.FontHeight(chart.m_graphics, Font);
                            break;
                    }
                    return m_Height;
                }
                else
                {
                    m_Height = 0;
                    return m_Height;
                }
            }
        }
    }
}
