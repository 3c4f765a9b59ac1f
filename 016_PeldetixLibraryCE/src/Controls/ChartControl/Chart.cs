/*
 * Draws the chart into an off-screen bitmap on every paint and then copies that bitmap to the
 * screen. Render recreates the bitmap when the size changes. It then computes the value ranges
 * and, after that, the plotting rectangle; the rectangle comes second because the Y label widths
 * depend on the range. If the first series is a pie, the Pie helper draws everything; otherwise
 * Render draws the scale, the series and the axes. The legend and border come last. The helpers
 * Legend, Pie, Bar and YValuePopUp are constructed with this control, and the settings they read
 * live in chartAttr.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace Peldetix.Library.CE.Controls.ChartControl
{
    /// <summary>
    /// Diagramm-Control: zeichnet die Datenreihen (Punkte mit Linien, Balken oder Torte) mit
    /// Achsen, Skala und Legende in ein Bitmap (m_bmp) und zeigt dieses an.
    /// Y-Achse: YAxisMin..YAxisMax mit Skalenlinien alle YScaleIntervals (beide 0: aus den Daten);
    /// X-Achse: 0..XAxisMax (0: aus den Daten), beschriftet mit den Punkten der Reihen mit ShowXLabel.
    /// </summary>
    public class Chart : Control
    {
        /// <summary>
        /// Farben der Reihen ohne eigene Farbe, nach ihrer Nummer.
        /// </summary>
        internal static readonly Color[] color = new Color[]
        {
            Color.Blue, Color.Red, Color.Green, Color.Orange, Color.Purple, Color.Brown,
            Color.Magenta, Color.Cyan, Color.Olive, Color.Navy, Color.Maroon, Color.Teal,
            Color.Gray, Color.Gold, Color.Lime, Color.Pink
        };

        /// <summary>
        /// Einstellungen, die die Zeichenhelfer (Bar, Pie, Legend, YValuePopUp) lesen.
        /// </summary>
        internal class ChartAttributes
        {
            internal bool ChartShowBorder;
            internal Color ChartBorderColor = Color.Black;
            internal bool ChartFilled = true;
            internal int ChartBarSeriesSpacing = 4;
            internal int ChartPieSegmentResolution = 60;
            /// <summary>
            /// CalcRanges sets both counts and never lets them fall below 1.
            /// </summary>
            internal int NumberOfBarSeries;
            internal int SeriesLargestBarCount;
            /// <summary>
            /// CalcRanges sets it to yMax - yMin, which it keeps above zero.
            /// </summary>
            internal double seriesValueRange = 1;
            internal float SeriesMinValue;
            internal float SeriesMaxValue;
            internal bool ShowXScale = true;
            internal bool showLegend;
            internal int yAxisPrecision = 1;
            internal Font XAxisFont = new Font("Arial", 7f, FontStyle.Regular);
            internal Font YAxisFont = new Font("Arial", 7f, FontStyle.Regular);

            /// <summary>
            /// Measures a sample with both an ascender and a descender and rounds up, so the result
            /// covers a full text line; it is used for margins and for the default marker size.
            /// </summary>
            internal int FontHeight(Graphics g, Font f)
            {
                return (int)Math.Ceiling(g.MeasureString("Xg", f).Height);
            }
        }

        /// <summary>
        /// Zeichenfläche der Reihen innerhalb des Controls.
        /// </summary>
        internal class ChartArea
        {
            internal Rectangle canvasRect;
            /// <summary>
            /// The pixel row of the X axis, which is value 0 clamped into the Y range (see
            /// CalcCanvas).
            /// </summary>
            internal int yCenterPixelLocation;
        }

        internal ChartAttributes chartAttr = new ChartAttributes();
        internal ChartArea chartArea = new ChartArea();
        internal SeriesContainer seriesContainer = new SeriesContainer();
        /// <summary>
        /// Reused across renders; it is replaced only when the control size changes and is freed in
        /// Dispose along with m_graphics.
        /// </summary>
        internal Bitmap m_bmp;
        internal Graphics m_graphics;

        private readonly Legend legend;
        private readonly Pie pie;
        private readonly Bar bar;
        private readonly YValuePopUp popUp;

        /// <summary>
        /// Ranges from the last CalcRanges; XPixel and YPixel divide by these spans, which
        /// CalcRanges keeps above zero.
        /// </summary>
        private double yMin, yMax, xMin, xMax;

        public Chart()
        {
            legend = new Legend(this);
            pie = new Pie(this);
            bar = new Bar(this);
            popUp = new YValuePopUp(this);
            AxisLineColor = Color.Black;
            BorderColor = Color.Black;
            ChartBackColor = Color.White;
            ScaleLineColor = Color.Gray;
            ShowXYAxis = true;
            // With the default of 10 and a range of 0..100, DrawScale uses 10 as the step and
            // draws 11 lines. With a range of 0..5, 10 is not below the range, so it becomes the
            // interval count and the step is 0.5.
            YScaleIntervals = 10;
            YScaleFormatString = "{0}";
            Size = new Size(200, 150);
        }

        #region Eigenschaften
        public Color AxisLineColor { get; set; }
        public Color BorderColor { get; set; }
        public Color ChartBackColor { get; set; }
        public Color ScaleLineColor { get; set; }
        public bool DrawScatterLine { get; set; }
        public bool ShowXYAxis { get; set; }
        public bool ShowPopUp { get; set; }
        /// <summary>
        /// If both YAxisMin and YAxisMax are 0, CalcRanges takes the Y range from the data.
        /// </summary>
        public double YAxisMax { get; set; }
        public double YAxisMin { get; set; }
        /// <summary>
        /// A value of 0 or less means the X maximum comes from the data.
        /// </summary>
        public float XAxisMax { get; set; }
        public double YScaleIntervals { get; set; }

        /// <summary>
        /// Format der Y-Beschriftung, {0} ist der Wert (z. B. "{0} mOhm").
        /// </summary>
        public string YScaleFormatString { get; set; }

        public bool ShowBorder
        {
            get { return chartAttr.ChartShowBorder; }
            set { chartAttr.ChartShowBorder = value; }
        }

        public bool Filled
        {
            get { return chartAttr.ChartFilled; }
            set { chartAttr.ChartFilled = value; }
        }

        public bool ShowLegend
        {
            get { return chartAttr.showLegend; }
            set { chartAttr.showLegend = value; }
        }

        public int YAxisPrecision
        {
            get { return chartAttr.yAxisPrecision; }
            set { chartAttr.yAxisPrecision = value; }
        }

        public Font XAxisFont
        {
            get { return chartAttr.XAxisFont; }
            set { chartAttr.XAxisFont = value; }
        }

        public Font YAxisFont
        {
            get { return chartAttr.YAxisFont; }
            set { chartAttr.YAxisFont = value; }
        }

        public Color LegendBackColor
        {
            get { return legend.BackColor; }
            set { legend.BackColor = value; }
        }

        public Font LegendFont
        {
            get { return legend.Font; }
            set { legend.Font = value; }
        }

        /// <summary>
        /// Breite der Legende links oder rechts (0 = Standard).
        /// </summary>
        public int LegendItemWidth
        {
            get { return legend.Margin; }
            set { legend.Margin = value; }
        }

        public Position LegendPosition
        {
            get { return legend.Position; }
            set { legend.Position = value; }
        }
        #endregion

        #region Reihen
        /// <summary>
        /// Only invalidates the control; the drawing happens on the next paint.
        /// </summary>
        public void AddSeries(Series s)
        {
            seriesContainer.Add(s);
            Invalidate();
        }

        public void ClearAll()
        {
            seriesContainer.Clear();
            Invalidate();
        }

        /// <summary>
        /// Kopie des gezeichneten Diagramms.
        /// </summary>
        public Bitmap GetBitmap()
        {
            // Renders first so the copy shows the current series even before any paint. The
            // returned bitmap is a new object that the caller must dispose.
            Render();
            return new Bitmap(m_bmp);
        }
        #endregion

        #region Zeichnen
        /// <summary>
        /// Left empty because Render clears the whole bitmap anyway; erasing here as well would
        /// only show up as flicker.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Render();
            e.Graphics.DrawImage(m_bmp, 0, 0);
            base.OnPaint(e);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            Invalidate();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // The popup is drawn only after at least one render has created m_bmp and while there
            // are series; it is shown on press and hidden on release.
            if (ShowPopUp && seriesContainer.Count > 0 && m_bmp != null)
                popUp.Draw(e, true);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (ShowPopUp && seriesContainer.Count > 0 && m_bmp != null)
                popUp.Draw(e, false);
        }

        /// <summary>
        /// Zeichnet das ganze Diagramm in m_bmp.
        /// </summary>
        internal void Render()
        {
            // Clamped to 1 because a Bitmap cannot have zero width or height, for example while
            // the control is collapsed.
            int w = Math.Max(Width, 1), h = Math.Max(Height, 1);
            if (m_bmp == null || m_bmp.Width != w || m_bmp.Height != h)
            {
                // The Graphics is disposed before the bitmap it draws on.
                if (m_graphics != null) m_graphics.Dispose();
                if (m_bmp != null) m_bmp.Dispose();
                m_bmp = new Bitmap(w, h);
                m_graphics = Graphics.FromImage(m_bmp);
            }
            Graphics g = m_graphics;
            g.Clear(BackColor);

            // This order is required: CalcCanvas measures labels from yMin and yMax, and both
            // pixel mappings depend on the canvas rectangle.
            CalcRanges();
            CalcCanvas(g);

            Rectangle c = chartArea.canvasRect;
            g.FillRectangle(new SolidBrush(ChartBackColor), c);

            // Pie mode depends only on the first series; in that case no scale or axes are drawn
            // at all.
            bool isPie = seriesContainer.Count > 0 && seriesContainer[0].ChartType == ChartType.Pie;
            if (isPie)
            {
                pie.DrawSeries(seriesContainer);
            }
            else
            {
                DrawScale(g);
                DrawSeries(g);
                if (ShowXYAxis)
                {
                    Pen axis = new Pen(AxisLineColor);
                    // The Y axis runs along the left edge of the canvas; the X axis runs at the
                    // row of value 0 (or the clamped value) rather than at the bottom edge.
                    g.DrawLine(axis, c.Left, c.Top, c.Left, c.Bottom);
                    g.DrawLine(axis, c.Left, chartArea.yCenterPixelLocation, c.Right, chartArea.yCenterPixelLocation);
                }
            }
            legend.Draw();
            if (ShowBorder)
                g.DrawRectangle(new Pen(BorderColor), 0, 0, w - 1, h - 1);
        }

        private void CalcRanges()
        {
            // The search starts inverted so that the first point sets both bounds. If no non-null
            // point exists, min stays above max and the fallback range 0..1 is used.
            float min = float.MaxValue, max = float.MinValue;
            float xmaxData = float.MinValue, xminData = float.MaxValue;
            int bars = 0, largest = 0;
            foreach (Series s in seriesContainer)
            {
                // Eine Reihe mit eigenem XAxisMax streckt die Achse bis dorthin.
                if (s.HasXAxisMax)
                    xmaxData = Math.Max(xmaxData, s.XAxisMax);
                if (s.ChartType == ChartType.Bar)
                {
                    bars++;
                    largest = Math.Max(largest, s.Count);
                }
                foreach (PointObject po in s)
                {
                    // Null points are gaps: they count for no range and break the line in
                    // DrawSeries.
                    if (po == null) continue;
                    min = Math.Min(min, po.val);
                    max = Math.Max(max, po.val);
                    xminData = Math.Min(xminData, po.labelValue);
                    xmaxData = Math.Max(xmaxData, po.labelValue);
                }
            }
            if (min > max) { min = 0; max = 1; }
            if (xminData > xmaxData) { xminData = 0; xmaxData = 1; }

            // The automatic range always includes 0. For example, data from 20 to 80 gives 0..80,
            // and data from -5 to 3 stays -5..3.
            if (YAxisMax == 0 && YAxisMin == 0)
            {
                yMin = Math.Min(0, min);
                yMax = Math.Max(0, max);
            }
            else
            {
                yMin = YAxisMin;
                yMax = YAxisMax;
            }
            // Prevents a zero span; for example, all-zero data would give 0..0, which becomes
            // 0..1.
            if (yMax <= yMin) yMax = yMin + 1;

            // X also starts at 0 at most. xmaxData already includes any series XAxisMax, but a
            // positive chart XAxisMax overrides both.
            xMin = Math.Min(0, xminData);
            xMax = XAxisMax > 0 ? XAxisMax : xmaxData;
            if (xMax <= xMin) xMax = xMin + 1;

            chartAttr.SeriesMinValue = (float)yMin;
            chartAttr.SeriesMaxValue = (float)yMax;
            chartAttr.seriesValueRange = yMax - yMin;
            // Clamped to 1 so that the bar helper never works with a count of zero.
            chartAttr.NumberOfBarSeries = Math.Max(bars, 1);
            chartAttr.SeriesLargestBarCount = Math.Max(largest, 1);
        }

        private void CalcCanvas(Graphics g)
        {
            int fontY = chartAttr.FontHeight(g, chartAttr.YAxisFont);
            int fontX = chartAttr.FontHeight(g, chartAttr.XAxisFont);
            // The top margin is half a Y label height so that the label at yMax, which is centered
            // on the top line, is not cut off.
            int left = 4, right = 8, top = fontY / 2 + 2, bottom = 4;

            // Platz für die Y-Beschriftung
            float yLabelWidth = Math.Max(g.MeasureString(YLabel(yMax), chartAttr.YAxisFont).Width,
                                         g.MeasureString(YLabel(yMin), chartAttr.YAxisFont).Width);
            // Only the labels for yMin and yMax are measured, so the label column is as wide as
            // the wider of the two end labels.
            left += (int)yLabelWidth + 4;
            if (chartAttr.ShowXScale)
                bottom += fontX + 6;

            int legendHeight = legend.Height;
            // If no item width is set, the legend's default width is used for the Left and Right
            // positions.
            int legendWidth = (legend.Margin == 0) ? legend.MarginDefault : legend.Margin;
            if (legendHeight > 0)
            {
                switch (legend.Position)
                {
                    // Top and Bottom reserve the legend height plus half of it as a gap; Left and
                    // Right reserve the legend width plus half its height.
                    case Position.Top: top += legendHeight + legendHeight / 2 + 2; break;
                    case Position.Bottom: bottom += legendHeight + legendHeight / 2 + 2; break;
                    case Position.Left: left += legendWidth + legendHeight / 2; break;
                    case Position.Right: right += legendWidth + legendHeight / 2; break;
                }
            }

            // Width and height are kept at 1 pixel or more so that a small control still gives a
            // valid rectangle and a nonzero divisor.
            chartArea.canvasRect = new Rectangle(left, top, Math.Max(Width - left - right, 1), Math.Max(Height - top - bottom, 1));
            // Clamps 0 into the Y range. For 20..80 the axis sits at 20 (the bottom), for -50..-10
            // it sits at -10 (the top), and for -5..3 it sits at 0.
            chartArea.yCenterPixelLocation = YPixel(Math.Max(yMin, Math.Min(0, yMax)));
        }

        internal int YPixel(double y)
        {
            Rectangle c = chartArea.canvasRect;
            // Example: a canvas with bottom 140 and height 100, a range of 0..50 and y = 25 gives
            // 140 - 50 = 90. Values outside the range map outside the canvas.
            return c.Bottom - (int)Math.Round((y - yMin) * c.Height / (yMax - yMin));
        }

        internal int XPixel(double x)
        {
            Rectangle c = chartArea.canvasRect;
            // Example: a canvas with left 40 and width 200, an X range of 0..10 and x = 5 gives 40
            // + 100 = 140.
            return c.Left + (int)Math.Round((x - xMin) * c.Width / (xMax - xMin));
        }

        private string YLabel(double value)
        {
            // Precision is clamped to 0..15 for Math.Round, the digit range it accepts. For
            // example, 12.345 at precision 1 gives "12.3", using the current culture's decimal
            // separator.
            string v = Math.Round(value, Math.Max(0, Math.Min(15, chartAttr.yAxisPrecision))).ToString("F" + chartAttr.yAxisPrecision, CultureInfo.CurrentCulture);
            try
            {
                // If the format string is malformed, the bare number is shown instead of an
                // exception being thrown during paint.
                return string.Format(YScaleFormatString ?? "{0}", v);
            }
            catch (FormatException)
            {
                return v;
            }
        }

        private void DrawScale(Graphics g)
        {
            Rectangle c = chartArea.canvasRect;
            Pen scale = new Pen(ScaleLineColor);
            Brush text = new SolidBrush(ForeColor);
            double step = YScaleIntervals;
            // Als Schrittweite gemeint, wenn kleiner als der Bereich, sonst als Zahl der Intervalle.
            if (step <= 0 || step >= (yMax - yMin))
                step = (yMax - yMin) / Math.Max(1, step > 0 ? step : 10);
            // Caps the scale at 100 intervals; for example, a range of 0..1000 with a step of 1
            // becomes a step of 10.
            if ((yMax - yMin) / step > 100)
                step = (yMax - yMin) / 100;
            // The step/1000 tolerance still draws the top line when the sum of the floating-point
            // steps lands slightly above yMax.
            for (double y = yMin; y <= yMax + step / 1000; y += step)
            {
                int py = YPixel(y);
                g.DrawLine(scale, c.Left, py, c.Right, py);
                string s = YLabel(y);
                SizeF sz = g.MeasureString(s, chartAttr.YAxisFont);
                // Each label is right-aligned 2 pixels left of the canvas and centered on its grid
                // line.
                g.DrawString(s, chartAttr.YAxisFont, text, c.Left - sz.Width - 2, py - sz.Height / 2);
            }

            if (!chartAttr.ShowXScale)
                return;
            foreach (Series s in seriesContainer)
            {
                // X labels come only from series with ShowXLabel that are not bar series; each
                // labelled point also gets a vertical grid line.
                if (!s.ShowXLabel || s.ChartType == ChartType.Bar)
                    continue;
                foreach (PointObject po in s)
                {
                    if (po == null || po.label == null) continue;
                    int px = XPixel(po.labelValue);
                    g.DrawLine(scale, px, c.Top, px, c.Bottom);
                    SizeF sz = g.MeasureString(po.label, chartAttr.XAxisFont);
                    g.DrawString(po.label, chartAttr.XAxisFont, text, px - sz.Width / 2, c.Bottom + 3);
                }
            }
        }

        private void DrawSeries(Graphics g)
        {
            Rectangle c = chartArea.canvasRect;
            Region oldClip = g.Clip;
            // The clip is 4 pixels larger than the canvas so that markers on the edge stay whole;
            // points beyond that are cut off.
            g.SetClip(new Rectangle(c.X - 4, c.Y - 4, c.Width + 8, c.Height + 8));
            int iBar = 0;
            for (int i = 0; i < seriesContainer.Count; i++)
            {
                Series s = seriesContainer[i];
                // A series without its own color takes one from the palette by index, wrapping
                // after 16; for example, the series at index 16 is Blue again. Bar series get the
                // palette index and their own bar ordinal.
                Color col = s.SeriesColor == Color.Empty ? color[i % color.Length] : s.SeriesColor;
                if (s.ChartType == ChartType.Bar)
                {
                    bar.DrawSeries(s, i % color.Length, iBar++);
                    continue;
                }
                // A line is drawn only if the series asks for it, and scatter series additionally
                // need DrawScatterLine.
                bool line = s.ShowSeriesLine && (s.ChartType != ChartType.Scatter || DrawScatterLine);
                Point? last = null;
                Pen pen = new Pen(col);
                // Example: a ScatterShapeSize of 3 gives a 7-pixel marker; otherwise the marker is
                // half the X font height, with a minimum of 5.
                int size = s.ScatterShapeSize > 0 ? 2 * s.ScatterShapeSize + 1 : Math.Max(5, chartAttr.FontHeight(g, chartAttr.XAxisFont) / 2);
                foreach (PointObject po in s)
                {
                    if (po == null)
                    {
                        // Resetting last starts a new line segment after the gap.
                        last = null;
                        continue;
                    }
                    Point p = new Point(XPixel(po.labelValue), YPixel(po.val));
                    if (line && last.HasValue)
                        g.DrawLine(pen, last.Value, p);
                    Scatter.Draw(g, s.SeriesScatterShape, p.X, p.Y, size, col, ShowBorder);
                    last = p;
                }
            }
            // The clip is restored because m_graphics is reused, and later drawing such as the
            // axes and legend must not be clipped.
            g.Clip = oldClip;
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Frees the cached drawing surface only when called from Dispose, not from the
                // finalizer path.
                if (m_graphics != null) m_graphics.Dispose();
                if (m_bmp != null) m_bmp.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
