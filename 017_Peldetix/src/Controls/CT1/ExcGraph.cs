/*
 * Renders a log-log chart of voltage against current for measured series, one series per winding,
 * into three stacked bitmaps. drawGrid paints the white background, optional red limit areas, and
 * the decade raster into imgGrid. drawGraph clones imgGrid and adds each series' excitation
 * polyline, impedance crosses and knee-point marks into imgGraph. drawLive clones imgGraph and
 * adds a cursor into imgLive. The addValue overloads route incoming values into the active series,
 * which is chosen or created by winding, and they set CursorValue. Traced excitation values are
 * also drawn straight onto imgGraph without a rebuild, and Val2Coord maps every value through
 * ticksWidth, which drawGrid computes.
 */
using System.Drawing;
using System;
using System.Collections.Generic;
using System.Linq;
using Peldetix.Library.CE.Mathematics;
using static Peldetix.Library.CT1.DeviceControlDev;
using Peldetix.Library.CT1.MeasurementData;
using Peldetix.Library.CT1.MeasurementWinding;
namespace Peldetix.Controls.CT1
{
    public class ExcGraph : IDisposable
    {
        /// <summary>
        /// Fill for every red limit area painted by drawBackground; it is static, so all instances
        /// share it.
        /// </summary>
        private static SolidBrush brushSafetyBackground = new SolidBrush(Color.Red);

        /// <summary>
        /// ElementAtOrDefault takes positions in this list as row indexes, so the order of series
        /// here is the row order used by ActiveRowIndex and CycleRow.
        /// </summary>
        public MeasurementResultValuesSeries Series;
        /// <summary>
        /// Series that receives new values and is drawn with the highlight pens; the constructor
        /// sets a placeholder for winding "?" that is not added to Series.
        /// </summary>
        public MeasurementResultValuesSerie ActiveSerie;
        /// <summary>
        /// Point shown by the live cursor and by MarkActiveValueAsCross; null places it outside the
        /// grid, because Val2Coord(null) returns negative coordinates.
        /// </summary>
        public IMeasurementResultValuesUxIx CursorValue;
        #region local pens
        /// <summary>
        /// Black pens of width 4 down to 0 form the printer set that the constructor picks when
        /// ForPrinter is set.
        /// </summary>
        static Pen PenResBlack4 = new Pen(Color.Black, 4);
        static Pen PenResBlack3 = new Pen(Color.Black, 3);
        static Pen PenResBlack2 = new Pen(Color.Black, 2);
        static Pen PenResBlack1 = new Pen(Color.Black, 1);
        static Pen PenResBlack0 = new Pen(Color.Black, 0);
        /// <summary>
        /// Grey, green, light grey, blue and red pens form the screen set.
        /// </summary>
        static Pen PenResGrey1 = new Pen(Color.Gray, 1);
        static Pen PenResGreen2 = new Pen(Color.Green, 2);
        static Pen PenResLightGrey1 = new Pen(Color.LightGray, 1);
        static Pen PenResBlue1 = new Pen(Color.Blue, 1);
        static Pen PenResRed1 = new Pen(Color.Red, 1); 

        
        /// <summary>
        /// Printer and screen label fonts; the constructor keeps the chosen one in ftLabel.
        /// </summary>
        static Font FntResPrinter = new Font("Tahoma", 10F, FontStyle.Bold);
        static Font FntResScreen = new Font("Tahoma", 7.0F, FontStyle.Regular);
        
        
        /// <summary>
        /// Per-instance pen slots that the constructor fills from the static printer or screen set,
        /// so the drawing code needs no printer checks.
        /// </summary>
        Pen penData;
        Pen penMarker;
        Pen penForeground; 
        Pen penHelperLine;
        Pen penHelperHelperLine;
        Pen penCursor;


        /// <summary>
        /// penLive overdraws the newest traced segment and the cursor cross; penHighlight draws the
        /// active series when highlighting is on.
        /// </summary>
        static Pen penLive = new Pen(Color.Blue, 2);
        static Pen penHighlight = new Pen(Color.Red, 2);
        static Pen penACT = new Pen(Color.Blue, 1);
        Pen penMarkerHighlight; 
        #endregion
        bool bForPrinter;
        Font ftLabel;

        /// <summary>
        /// Pixels per decade on both axes, computed by drawGrid; Val2Coord multiplies log values by
        /// it, so all mappings are zero-scaled until drawGrid has run.
        /// </summary>
        int ticksWidth;
        /// <summary>
        /// Left margin reserved for voltage labels and bottom margin for current labels; GridOrigin
        /// and getGridCoordinate offset every point by them.
        /// </summary>
        int LabelSizeUWidth = 30;
        int LabelSizeIHeight = 15;

        /// <summary>
        /// drawGraph and ShowKP read these flags on each rebuild, so a change shows only after the
        /// next getGraph.
        /// </summary>
        public bool bShowKP45 = true;
        public bool bShowKP30 = true;
        public bool bShowKP11 = true;
        public bool bShowImp = true;
        public bool bHighlightActive = true;
        #region euroval
        /// <summary>
        /// Axis range in one unit, with its width in decades: dNumOfTicks is log10(Max/Min) and
        /// NumOfTicks is its truncated whole part, which sets how many labelled decade lines
        /// drawGrid draws. For example, Min 1 and Max 2500 give 3.398 and 3.
        /// </summary>
        struct sMinMax
        {
            public double Min;
            public double Max;
            public double dNumOfTicks;
            public int NumOfTicks;

            public sMinMax(double min, double max)
            {
                Min = min;
                Max = max;
                // Min must be positive, and Max/Min of 1 or less gives zero or negative decades.
                dNumOfTicks = System.Math.Log10(max / min);

                NumOfTicks = (int)dNumOfTicks;
            }
        }

        /// <summary>
        /// Current runs along the horizontal axis (LimitI) and voltage along the vertical axis
        /// (LimitU).
        /// </summary>
        sMinMax LimitU;
        sMinMax LimitI;
        #endregion

        #region EImg
        Image imgGrid; //Background and raster (with or without Safetylimits)
        Image imgGraph; //Grid + curaves
        Image imgLive;  //Graph + cursor
        #endregion
        public Size GraphSize
        {
            get;
            private set;
        }
        /// <summary>
        /// Returns penHighlight only when the caller asks for highlighting, bHighlightActive is
        /// set, and serie is the very ActiveSerie object; otherwise it returns penData.
        /// </summary>
        private Pen GetSeriesPen(bool Highlight, MeasurementResultValuesSerie serie)
        {
            if (Highlight && bHighlightActive)
                if (serie == ActiveSerie)
                    return penHighlight;
            return penData;
        }
        /// <summary>
        /// Same selection rule as GetSeriesPen, applied to the knee-point marker pens.
        /// </summary>
        private Pen GetSeriesMarkerPen(bool Mark, MeasurementResultValuesSerie serie)
        {
            if (Mark && bHighlightActive)
                if (serie == ActiveSerie)
                    return penMarkerHighlight;
            return penMarker;
        }

        public static bool bShowKP = false;

        #region euroval
        /// <summary>
        /// Delegates with safety voltage 50 and with current and voltage limits at double.MaxValue,
        /// which CalcLog clamps to five decades above the axis minimum.
        /// </summary>
        public ExcGraph(Size sz, bool ForPrinter, int ExciGraphSize)
            : this(sz, ForPrinter, ExciGraphSize, 50, 1.7976931348623157E+308, 1.7976931348623157E+308)
        {

        }

        public ExcGraph(Size sz, bool ForPrinter, int ExciGraphSize, double safetyvoltage, double Ux_max, double Ix_max)
        {
            // The axis ranges are fixed here, and every later mapping and grid drawing uses them;
            // nothing else in this class changes them.
            if (ExciGraphSize != 0)
            {
                LimitU = new sMinMax(1, 2500);
                LimitI = new sMinMax(0.01, 10);
            }
            else
            {
                LimitU = new sMinMax(0.1, 2000);
                LimitI = new sMinMax(0.001, 10);
            }

            bForPrinter = ForPrinter;
            // The printer path uses only black pens and disables all limit areas; the screen path
            // uses colours and the limits passed in.
            if (bForPrinter)
            {
                this.penForeground = PenResBlack3;
                this.penHelperLine = PenResBlack2;
                this.penHelperHelperLine = PenResBlack1;
                this.penCursor = PenResBlack0;
                this.penData = PenResBlack4;
                ftLabel = FntResPrinter;
                penMarker = PenResBlack2;
                penMarkerHighlight = PenResBlack2;

                SafetyLimit = double.MaxValue; //ausschalten ist besser, weil Rahmen unsymmetrisch
                UxLim = double.MaxValue;
                IxLim = double.MaxValue;
            }
            else
            {
                this.penForeground = PenResBlack1;
                this.penHelperLine = PenResGrey1;
                this.penCursor = PenResGreen2;
                this.penHelperHelperLine = PenResLightGrey1;
                this.penData = PenResBlue1;
                ftLabel = FntResScreen;

                penMarker = PenResBlue1;
                penMarkerHighlight = PenResRed1;
                SafetySwitchReleased = true;
                SafetyLimit = safetyvoltage;
                UxLim = Ux_max;
                IxLim = Ix_max;
            }

            this.GraphSize = sz;
            // Runs only after the pens, limits, SafetySwitchReleased and GraphSize are set,
            // because drawGrid computes ticksWidth from GraphSize and drawBackground reads the
            // limits. Screen images get limit areas; printer images do not.
            drawGrid(!bForPrinter);

            imgLive = null;
            imgGraph = null;

            Series = new MeasurementResultValuesSeries();
            ActiveSerie = new MeasurementResultValuesSerie(new Winding("?"));
        }
        #endregion

        /// <summary>
        /// Disposes the three cached bitmaps; the static pens, fonts and brush stay alive for other
        /// instances.
        /// </summary>
        public void Dispose()
        {
            if (imgGraph != null)
            {
                imgGraph.Dispose();
            }
            if (imgGrid != null)
            {
                imgGrid.Dispose();
            }
            if (imgLive != null)
            {
                imgLive.Dispose();
            }

        }

        /// <summary>
        /// Empties every series but keeps each one, with its winding, in Series. The images are not
        /// redrawn here, so the emptied state shows only after the next rebuild.
        /// </summary>
        public void Clear()
        {
            foreach (MeasurementResultValuesSerie serie in Series)
            {
                serie.Clear();
            }
            CursorValue = null;
            
            GC.Collect();
        }

        /// <summary>
        /// Disposes the old dest and replaces it with a copy of src; ref lets the caller's field
        /// receive the new image. src must not be null.
        /// </summary>
        void CloneImage(ref Image dest, Image src)
        {
            if (dest != null)
            {
                dest.Dispose();
            }
            dest = (Image)src.Clone();
        }


        /// <summary>
        /// Limits painted as red areas: the area above SafetyLimit when SafetySwitchReleased is
        /// set, the area above UxLim, and the area right of IxLim. A change shows only after
        /// drawGrid runs again.
        /// </summary>
        public double SafetyLimit { get; set; }
        public double UxLim { get; set; }
        public double IxLim { get; set; }

        /// <summary>
        /// Stores the limits only; call updateGrid or drawGrid to repaint them.
        /// </summary>
        public void UpdateLimits(double safety, double ux, double ix)
        {
            SafetyLimit = safety;
            UxLim = ux;
            IxLim = ix;
        }


        /// <summary>
        /// On screen, true makes drawBackground fill the area above SafetyLimit in red.
        /// </summary>
        public bool SafetySwitchReleased { get; set; }

        public MeasurementResultValuesSeries GetResults()
        {
            return Series;
        }

        /// <summary>
        /// Stores a turns-ratio value like any other value. The cursor becomes an excitation point
        /// built from the value's voltage and the fixed current 0.0001.
        /// </summary>
        public void addValue(MeasurementResultValuesAsTurnsratio val, bool OverrideLast)
        {
            // A negative index means there is no matching active series, so newRow finds or
            // creates the series for the value's winding.
            int rowindex = ActiveRowIndex;



            if (rowindex < 0)
                rowindex = newRow(val._Winding);

            ActiveSerie = Series.ElementAtOrDefault(rowindex);

            // OverrideLast replaces the newest value instead of appending; on an empty series the
            // value is appended.
            if (OverrideLast && ActiveSerie.Count > 0)
            {
                ActiveSerie[ActiveSerie.Count - 1] = val;
            }
            else
                ActiveSerie.Add(val);
            CursorValue = new MeasurementResultValuesAsExcitation(val.MeasurementResultUx.ValueMeasurement , 0.0001 , val._Winding);

        }

        /// <summary>
        /// Stores a value of any mode in the active series and clears the cursor; nothing is drawn
        /// until the next graph rebuild.
        /// </summary>
        public void addValue(MeasurementResultValues val)
        {
            int rowindex = ActiveRowIndex;

            if (rowindex < 0)
                rowindex = newRow(val._Winding);


            ActiveSerie = Series.ElementAtOrDefault(rowindex);
            ActiveSerie.Add(val);
            CursorValue = null;
        }

        /// <summary>
        /// Each cross arm reaches 4 pen widths to either side, so a 2 px pen gives a cross 16 px
        /// wide.
        /// </summary>
        void DrawCross(Graphics gImg, Point pt, Pen pen)
        {
            int d = (int)(pen.Width * 4);
            gImg.DrawLine(pen, pt.X - d, pt.Y, pt.X + d, pt.Y);
            gImg.DrawLine(pen, pt.X, pt.Y - d, pt.X, pt.Y + d);
        }
        /// <summary>
        /// The circle radius is 4 pen widths, so the bounding square is 8 pen widths across.
        /// </summary>
        void DrawCircle(Graphics gImg, Point pt, Pen pen)
        {
            int d = (int)(pen.Width * 4);
            gImg.DrawEllipse(pen, new Rectangle(pt.X - d, pt.Y - d, 2 * d, 2 * d));
        }





        /// <summary>
        /// Handles an excitation value from a running measurement: the cursor always follows it,
        /// but the value is stored and drawn only when bTraced is set.
        /// </summary>
        public void addValue(MeasurementResultValuesAsExcitation val, bool bTraced, bool OverrideLast)
        {
            MeasurementResultValuesAsExcitation valPrev=null;
            int rowindex = ActiveRowIndex;

            if (rowindex < 0)
                rowindex = newRow(val._Winding);
            
            Point ptCur,
                ptPrev;

            MeasurementState ActiveMode = val.MeasurementResultMode;

            
            // Set before the NaN check, so the cursor takes even a NaN value, which Val2Coord maps
            // to a point left of the grid.
            CursorValue = val;
            ActiveSerie = Series.ElementAtOrDefault(rowindex);

            //cancelled, preview not on graph
            if (val.isNaN()) //error reading value or preview
                return;

            // valPrev is the newest stored value only if it is an excitation value, so the
            // incremental segment never joins a point of another mode. It is read before val is
            // stored.
            MeasurementResultValues prev = ActiveSerie.ElementAtOrDefault(ActiveSerie.Count - 1);

            if (prev != null && prev.MeasurementResultMode == MeasurementState.Excitation && ActiveSerie.Count > 0)
            {
                valPrev = (MeasurementResultValuesAsExcitation)ActiveSerie.ElementAtOrDefault(ActiveSerie.Count - 1);
            }

            ptCur = Val2Coord(val);

            if (bTraced)
            {
                if (OverrideLast && ActiveSerie.Count > 0)
                    ActiveSerie[ActiveSerie.Count - 1] = val;
                else
                    ActiveSerie.Add(val);


                // Incremental drawing needs imgGraph; if none exists, drawGraph builds it, and the
                // rebuilt image already includes the val just stored.
                if (imgGraph == null)
                    drawGraph();
                using (Graphics gPaint = Graphics.FromImage(imgGraph))
                {
                    // Draws the segment in penData and then again in penLive, so the newest
                    // segment stands out until the next drawGraph rebuild draws it in the series
                    // pen.
                    drawLine(gPaint, valPrev, val, penData);

                    if (valPrev != null)
                    {
                        ptPrev = Val2Coord(valPrev);
                        gPaint.DrawLine(penLive, ptPrev.X, ptPrev.Y, ptCur.X, ptCur.Y);
                    }
                }


            }
        }


        /// <summary>
        /// Draws a cross at the cursor position into imgGraph, where it stays until the next
        /// drawGraph. Any failure, such as imgGraph not yet being built, is ignored.
        /// </summary>
        public void MarkActiveValueAsCross()
        {
            if (ActiveSerie == null)
                return;
            if (CursorValue == null)
                return;
            try
            {
                Point ptCur = Val2Coord(CursorValue.MeasurementResultIx.ValueMeasurement, CursorValue.MeasurementResultUx.ValueMeasurement);
                using (Graphics gImg = Graphics.FromImage(imgGraph))
                {
                    DrawCross(gImg, ptCur, penLive);
                }
            }
            catch ////object not initialized
            { }

        }

        /// <summary>
        /// Impedance values are stored like excitation values but are not drawn here; drawGraph
        /// shows them as crosses when bShowImp is set.
        /// </summary>
        public void addValue(MeasurementResultValuesAsImpedance val, bool bTraced, bool OverrideLast)
        {
            int rowindex = ActiveRowIndex;

            if (rowindex < 0)
                rowindex = newRow(val._Winding);
            CursorValue = val;
            ActiveSerie = Series.ElementAtOrDefault(rowindex);

            //cancelled, preview not on graph
            if (val.isNaN()) //error reading value or preview
                return;

            if (bTraced)
            {
                if (OverrideLast && ActiveSerie.Count > 0)
                    ActiveSerie[ActiveSerie.Count - 1] = val;
                else
                    ActiveSerie.Add(val);
            }
        }




        /// <summary>
        /// Rebuilds imgGraph from the grid so the highlight pens follow the current ActiveSerie.
        /// </summary>
        public Image HighlightActiveRow()
        {
            drawGraph();
            return imgGraph;
        }

        /// <summary>
        /// Reuses the series whose winding equals wndng under ==, or else appends a new one. Either
        /// way that series becomes active, and its index is returned.
        /// </summary>
        public int newRow(Winding wndng)
        {
            MeasurementResultValuesSerie existing = Series.Find(delegate(MeasurementResultValuesSerie s) { return s._Winding == wndng; });
            if (existing != null)
            {
                ActiveSerie = existing;
            }
            else
            {
                ActiveSerie = new MeasurementResultValuesSerie(wndng);
                Series.Add(ActiveSerie);
            }
            return ActiveRowIndex;
        }



        /// <summary>
        /// The getter looks the index up by winding on each call, so it follows ActiveSerie even
        /// after the list changes.
        /// </summary>
        public int ActiveRowIndex
        {
            get
            {
                if (ActiveSerie == null)
                    return -1;
                return Series.GetRowIndex(ActiveSerie._Winding);
            }
            // Out-of-range values are ignored and leave the active series unchanged; CycleRow
            // relies on this to detect running past either end.
            set
            {

                if (value < 0 || value >= Series.Count)
                    return;
                ActiveSerie = Series.ElementAtOrDefault(value);
            }
        }



        /// <summary>
        /// Index of the newest value in the active row, or -1 when no row matches.
        /// </summary>
        private int ActiveValueIndex
        {
            get
            {
                MeasurementResultValuesSerie row = Series.ElementAtOrDefault(ActiveRowIndex);
                if (row == null)
                    return -1;
                return row.Count - 1;
            }
        }


        /// <summary>
        /// Redraws the grid first and then the graph, because drawGraph clones imgGrid.
        /// </summary>
        public void updateGrid(bool bSafetySwitchReleased, bool bShowLimits)
        {
            this.SafetySwitchReleased = bSafetySwitchReleased;
            drawGrid(bShowLimits);
            drawGraph();
        }
        /// <summary>
        /// Builds the grid with limit areas if none exists; an existing grid is returned as last
        /// drawn.
        /// </summary>
        public Image getGrid()
        {
            if (imgGrid == null)
                this.drawGrid(true);
            return imgGrid;
        }

        /// <summary>
        /// Rebuilds imgGraph from the current grid and series on every call. The returned image
        /// belongs to this object, and the next rebuild disposes and replaces it.
        /// </summary>
        public Image getGraph()
        {
            drawGraph();
            return imgGraph;
        }
        /// <summary>
        /// Rebuilds imgLive from imgGraph plus the cursor. imgGraph itself is not redrawn, so the
        /// incremental segments drawn by addValue stay visible.
        /// </summary>
        public Image getGraphLive()
        {
            drawLive(true);

            return imgLive;
        }

        /// <summary>
        /// Redraws the grid only when the size changes, because ticksWidth and all pixel positions
        /// depend on it; the graph is rebuilt in either case.
        /// </summary>
        public Image getGraph(System.Drawing.Size sz)
        {
            if (GraphSize != sz)
            {
                GraphSize = sz;
                this.drawGrid(true);
            }
            drawGraph();
            return imgGraph;
        }

        public MeasurementResultValuesSerie GetActiveRow()
        {
            return ActiveSerie;
        }
        /// <summary>
        /// An index outside the list leaves the previous active series in place, and that series is
        /// returned.
        /// </summary>
        public MeasurementResultValuesSerie SetActiveRow(Winding winding)
        {
            if (Series.Count == 0)
                return null;

            this.ActiveRowIndex = Series.GetRowIndex(winding);
            return ActiveSerie;
        }
        /// <summary>
        /// Moves one series forward or back and wraps around at either end. For example, with three
        /// series, forward from index 2 asks for 3; the setter rejects it, the index stays 2, the
        /// mismatch is seen, and index 0 is set.
        /// </summary>
        public MeasurementResultValuesSerie CycleRow(bool forward)
        {
            if (Series.Count == 0)
                return null;
            if (Series.Count == 1)
                return ActiveSerie;

            int ActiveRowIndexTmp = ActiveRowIndex;

            if (forward)
                ActiveRowIndexTmp++;
            else
                ActiveRowIndexTmp--;

            ActiveRowIndex = ActiveRowIndexTmp;




            if (ActiveRowIndex != ActiveRowIndexTmp)
            {
                if (forward)
                    ActiveRowIndex = 0;
                else
                    ActiveRowIndex = Series.Count - 1;
            }

            return ActiveSerie;

        }


        /// <summary>
        /// Replaces the whole list; the images stay as they are until the next rebuild.
        /// </summary>
        public void SetResult(MeasurementResultValuesSeries result)
        {
            Series = result;
        }

        /// <summary>
        /// Pixel of the grid's lower-left corner, where current is LimitI.Min and voltage is
        /// LimitU.Min, just inside the label margins.
        /// </summary>
        Point GridOrigin
        {
            get
            {
                return new Point(LabelSizeUWidth, GraphSize.Height - LabelSizeIHeight);
            }
        }

        /// <summary>
        /// Grid extent in pixels plus the label margins, set by drawGrid; drawCursor uses it to
        /// bound the cursor lines.
        /// </summary>
        Size GridSize
        {
            get;
            set;
        }

        /// <summary>
        /// Turns grid offsets, where y grows upward, into image pixels, where y grows downward.
        /// </summary>
        Point getGridCoordinate(Point pt)
        {
            Point pointOrigin = new Point(pt.X + LabelSizeUWidth, GraphSize.Height - LabelSizeIHeight - pt.Y);
            return pointOrigin;
        }
        /// <summary>
        /// Returns log10 of x clamped to the range -1 to 5 decades; zero or negative x gives -1,
        /// one decade before the axis start. For example, 20000 gives 4.3, and 1e6 gives 5.
        /// </summary>
        public static float CalcLog(double x)
        {
            try
            {
                if (x <= 0)
                    return -1; //Logarithm of negative numbers or zero is not defined in the real numbers
                float b = (float)Math.Log10(x);
                return Misc.LimitNumber(b, -1f, 5f);
            }
            catch
            {
                // log of zero or negative numbers is undefined
            }
            return -1; //log of negative numbers is undefined
        }

        /// <summary>
        /// A null value maps to (-ticksWidth, -ticksWidth), which lies left of and above the
        /// drawing area.
        /// </summary>
        public Point Val2Coord(IMeasurementResultValuesUxIx val)
        {
            if (val == null)
                return new Point(-ticksWidth, -ticksWidth);
            
            return Val2Coord(val.MeasurementResultIx.ValueMeasurement, val.MeasurementResultUx.ValueMeasurement);

        }

        /// <summary>
        /// Measures each axis in decades above its minimum and scales by ticksWidth. Example with
        /// LimitI.Min 0.01, LimitU.Min 1, ticksWidth 100 and height 400: 1 A and 100 V give 2
        /// decades each, so the grid offsets are 200 and 200, and the pixel is X 230, Y 400 - 15 -
        /// 200 = 185.
        /// </summary>
        public Point Val2Coord(double I, double U)
        {
            if (double.IsNaN(I) || double.IsNaN(U))
                return new Point(-ticksWidth, -ticksWidth);
            try
            {
                float iLn = CalcLog(I / LimitI.Min);//Calculate Integerpart of current loagarithm
                float uLn = CalcLog(U / LimitU.Min);//Calculate Integerpart of voltage loagarithm


                // Convert.ToInt32 rounds to the nearest pixel instead of truncating.
                int iGrid = Convert.ToInt32(iLn * ticksWidth);
                int uGrid = Convert.ToInt32(uLn * ticksWidth);
                return getGridCoordinate(new Point(iGrid, uGrid));
            }
            catch
            {
                return new Point(-ticksWidth, -ticksWidth);
            }
        }


        /// <summary>
        /// Draws a horizontal and a vertical line through loc onto imgLive; each line is drawn only
        /// if loc lies within the grid's height or width respectively.
        /// </summary>
        void drawCursor(Image img, Point loc)
        {
            using (Graphics gImg = Graphics.FromImage(imgLive))
            {
                if (loc.Y <= GridOrigin.Y)
                    if (loc.Y >= GridOrigin.Y - GridSize.Height)
                        gImg.DrawLine(penCursor, GridOrigin.X, loc.Y, GridOrigin.X + GridSize.Width, loc.Y);

                if (loc.X >= GridOrigin.X)
                    if (loc.X <= GridOrigin.X + GridSize.Width)
                        gImg.DrawLine(penCursor, loc.X, GridOrigin.Y, loc.X, GridOrigin.Y - GridSize.Height);
            }
        }

        [Obsolete("Done with core", false)]
        Image drawLine(Image img, IMeasurementResultValuesUxIx prev, IMeasurementResultValuesUxIx next, Pen pen)
        {
            if (prev != null)
            {
                using (Graphics g = Graphics.FromImage(img))
                {
                    drawLine(g, prev, next, pen);
                }

            }
            return img;
        }
        /// <summary>
        /// Nothing is drawn for the first point of a series, where prev is null, or when the new
        /// point lies left of half the label margin, which is where NaN and null values land.
        /// </summary>
        void drawLine(Graphics img, IMeasurementResultValuesUxIx prev, IMeasurementResultValuesUxIx next, Pen pen)
        {
            if (prev != null)
            {
                Point ptp = Val2Coord(prev);
                Point ptn = Val2Coord(next);
                if (ptn.X >= LabelSizeUWidth / 2)
                    img.DrawLine(pen, ptp.X, ptp.Y, ptn.X, ptn.Y);
            }
        }


        /// <summary>
        /// For each series, draws its excitation points joined in stored order, then the impedance
        /// crosses, then the knee-point marks; values of other modes are skipped.
        /// </summary>
        void drawGraph()
        {
            if (imgGrid == null)
                drawGrid(true);

            CloneImage(ref imgGraph, imgGrid);
            using (Graphics gImg = Graphics.FromImage(imgGraph))
            {
                foreach (MeasurementResultValuesSerie row in Series)
                {
                    MeasurementResultValuesAsExcitation valPrev = null;
                    MeasurementResultValuesAsExcitation valCur;
                    List<MeasurementResultValues> vals = row.FindAll(delegate(MeasurementResultValues x) { return x.MeasurementResultMode == MeasurementState.Excitation; });
                    // Highlighting is requested only on screen, so printer output draws every
                    // series in the same pen.
                    Pen penSer = GetSeriesPen(!bForPrinter, row);
                    foreach (MeasurementResultValues val in vals)
                    {
                        // Wraps each stored value as an excitation value so Val2Coord can read its
                        // current and voltage.
                        valCur = new MeasurementResultValuesAsExcitation(val);
                        drawLine(gImg, valPrev, valCur, penSer);
                        valPrev = valCur;
                    }
                    if (bShowImp)
                    {
                        vals = row.FindAll(delegate(MeasurementResultValues x) { return x.MeasurementResultMode == MeasurementState.Impedance; }); //list all MeasureResultValues for winding
                        foreach (MeasurementResultValues val in vals)
                        {
                            //Skipped in remote Dev
                            if (val.SkipStore != true)
                                DrawCross(gImg, Val2Coord(val as IMeasurementResultValuesUxIx), penSer);
                        }
                    }
                    // Knee points get the marker pen, which is highlighted by the same rule as the
                    // series line.
                    ShowKP(gImg, row, GetSeriesMarkerPen(!bForPrinter, row));
                }
            }
        }
        /// <summary>
        /// Builds imgGraph only if it does not exist yet, then copies it and adds the cursor.
        /// </summary>
        void drawLive(bool drawActiveValueAsCursor)
        {
            if (imgGraph == null)
                drawGraph();

            CloneImage(ref imgLive, imgGraph);

            if (drawActiveValueAsCursor)
                drawCursor(imgLive, Val2Coord(CursorValue));

        }


        /// <summary>
        /// Builds imgGrid from scratch: pixel scale, background and limit areas, minor and
        /// mid-decade raster, labelled decade lines, axes and frame. ticksWidth is set first
        /// because drawBackground maps the limits through Val2Coord.
        /// </summary>
        public void drawGrid(bool drawLimits)
        {
            if (imgGrid != null)
                imgGrid.Dispose();

            imgGrid = new Bitmap(GraphSize.Width, GraphSize.Height);
            StringFormat strfmtLabelU = new StringFormat { LineAlignment = StringAlignment.Center, Alignment = StringAlignment.Center };
            StringFormat strfmtLabelI = new StringFormat { LineAlignment = StringAlignment.Center, Alignment = StringAlignment.Far };
            Size sz = GraphSize;
            // Drawing area without the label margins.
            Size sizeGraph = new Size(sz.Width - LabelSizeUWidth, GraphSize.Height - LabelSizeIHeight);

            // Uses one scale for both axes, the largest that fits both, so a decade has the same
            // length horizontally and vertically. For example, a 400 x 400 px area with 3.0
            // current decades and 3.398 voltage decades gives min(133.3, 117.7), which is 117 px.
            ticksWidth = (int)Math.Min(sizeGraph.Width / LimitI.dNumOfTicks, sizeGraph.Height / LimitU.dNumOfTicks);

            GridSize = new Size((int)(LimitI.dNumOfTicks * ticksWidth + LabelSizeUWidth), (int)(LimitU.dNumOfTicks * ticksWidth + LabelSizeIHeight));


            #region Calc uLn , iLn lists
            // Offsets inside one decade for 1 to 9 times the decade start, each log10(k) times
            // ticksWidth. With 117, the value 2 lies 35 px in and 5 lies 81 px in.
            int[] uLn = new int[9];
            for (int i = 0; i < 9; i++)
                uLn[i] = (int)(Math.Log10(i + 1) * ticksWidth);
            #endregion

            Graphics gImg = Graphics.FromImage(imgGrid);
            try
            {
                drawBackground(gImg, drawLimits);

                #region Calc iList, uList , xTickSize,yTickSize

                #region Calc iList
                // Pixel x of each labelled decade line, counting rightward from the origin.
                int[] iList = new int[LimitI.NumOfTicks + 1];
                for (int i = 0; i < LimitI.NumOfTicks + 1; i++)
                    iList[i] = GridOrigin.X + ticksWidth * i;
                #endregion
                #region Calc uList
                // Pixel y of each labelled decade line, counting upward from the origin.
                int[] uList = new int[LimitU.NumOfTicks + 1];
                for (int i = 0; i < LimitU.NumOfTicks + 1; i++)
                    uList[i] = GridOrigin.Y - ticksWidth * i;
                #endregion


                #endregion


                #region Draw raster

                #region #// Draw raster

                // Minor vertical lines at 1 to 9 times every decade start, reaching up to the grid
                // height.
                foreach (int iTmp in iList)
                {
                    foreach (int uLnTmp in uLn)
                    {
                        gImg.DrawLine(penHelperHelperLine, iTmp + uLnTmp, GridOrigin.Y, iTmp + uLnTmp, GridOrigin.Y - GridSize.Height);
                    }
                }

                foreach (int uTmp in uList)
                {
                    foreach (int iLnTmp in uLn)
                    {
                        // Only lines below the pixel row GraphSize.Height - GridSize.Height are
                        // drawn, which keeps minor lines off the top margin.
                        if (uTmp - iLnTmp > GraphSize.Height - GridSize.Height)
                            gImg.DrawLine(penHelperHelperLine, GridOrigin.X, uTmp - iLnTmp, GridSize.Width, uTmp - iLnTmp);
                    }
                }
                #endregion

                #region Draw helper (100, 1000) raster

                // uLn[4] is the offset of 5 times each decade start; these lines use the stronger
                // helper pen.
                for (int i = 0; i < LimitI.NumOfTicks + 1; i++)
                {
                    gImg.DrawLine(penHelperLine, iList[i] + uLn[4], GridOrigin.Y, iList[i] + uLn[4], GridOrigin.Y - GridSize.Height);
                }
                for (int i = 0; i < LimitU.NumOfTicks + 1; i++)
                {
                    if (uList[i] - uLn[4] > GraphSize.Height - GridSize.Height)
                        gImg.DrawLine(penHelperLine, GridOrigin.X, uList[i] - uLn[4], GridSize.Width, uList[i] - uLn[4]);
                }
                #endregion

                #endregion


                #region Draw Labels
                //U
                iList[0] = GridOrigin.X;
                // Labels along the current axis start at LimitI.Min and grow tenfold with each
                // decade line.
                double Ucaps = LimitI.Min;
                for (int i = 0; i < iList.Length; i++)
                {
                    string label = Ucaps.ToString();

                    gImg.DrawLine(penForeground, iList[i], GridOrigin.Y, iList[i], GridOrigin.Y - GridSize.Height);
                    // Each label box is centred on its line, and clamping to GridSize.Width - 10
                    // pulls it left near the right edge.
                    gImg.DrawString(label, this.ftLabel, new SolidBrush(Color.Black), new Rectangle(Math.Min(GridSize.Width - 10, iList[i]) - ticksWidth / 2, GridOrigin.Y, ticksWidth, LabelSizeIHeight), strfmtLabelU);
                    Ucaps = Ucaps * 10;
                }

                //I
                uList[0] = GridOrigin.Y;
                // Labels along the voltage axis start at LimitU.Min, grow tenfold with each line,
                // and are right-aligned in the left margin.
                double Icaps = LimitU.Min;
                strfmtLabelU.Alignment = StringAlignment.Far;
                int offsetY;
                // Shifts each label box up so its text sits beside its line; the larger printer
                // font gets 5 more pixels.
                if (bForPrinter)
                    offsetY = LabelSizeIHeight * 2 / 3 + 5;
                else
                    offsetY = LabelSizeIHeight * 2 / 3;
                for (int i = 0; i < uList.Length; i++)
                {
                    string label = Icaps.ToString();

                    gImg.DrawLine(penForeground, GridOrigin.X, uList[i], GridSize.Width, uList[i]);

                    gImg.DrawString(label, this.ftLabel, new SolidBrush(Color.Black), new Rectangle(0, uList[i] - offsetY, LabelSizeUWidth, LabelSizeIHeight), strfmtLabelI);


                    Icaps = Icaps * 10;
                }

                strfmtLabelU.Alignment = StringAlignment.Center;
                // The current unit label is centred between the last two decade lines; the voltage
                // unit label sits above the top decade line by the offset of 2 within a decade
                // plus 5 px.
                gImg.DrawString("I[A]", this.ftLabel, new SolidBrush(Color.Black), new Rectangle(iList[LimitI.NumOfTicks - 1], GridOrigin.Y, ticksWidth, LabelSizeIHeight), strfmtLabelU);
                strfmtLabelI.LineAlignment = StringAlignment.Near;
                gImg.DrawString("U[V]", this.ftLabel, new SolidBrush(Color.Black), new Rectangle(0, uList[LimitU.NumOfTicks] - uLn[1] - 5, LabelSizeUWidth, LabelSizeIHeight), strfmtLabelI);
                #endregion

                gImg.DrawLine(penForeground, GridOrigin.X, GridOrigin.Y, GridOrigin.X, GridOrigin.Y - GridSize.Height);
                gImg.DrawLine(penForeground, GridOrigin.X, GridOrigin.Y, GridSize.Width, GridOrigin.Y);

                // Printer output closes the grid with right and top lines; screen output instead
                // gets a grey border around the whole image.
                if (bForPrinter)
                {
                    gImg.DrawLine(penForeground, GridOrigin.X + GridSize.Width, GridOrigin.Y, GridOrigin.X + GridSize.Width, GridOrigin.Y - GridSize.Height);
                    gImg.DrawLine(penForeground, GridOrigin.X, GridOrigin.Y - GridSize.Height, GridOrigin.X + GridSize.Width, GridOrigin.Y - GridSize.Height);
                }
                else
                    gImg.DrawRectangle(PenResGrey1, 0, 0, GraphSize.Width - 1, GraphSize.Height - 1);
            }
            finally
            {
                // Disposed in finally so the Graphics object is released even if drawing throws.
                gImg.Dispose();
            }
        }
        /// <summary>
        /// Clears to white; with drawLimits set, it also fills red the band above SafetyLimit (only
        /// when SafetySwitchReleased is set), the band above UxLim, the band right of IxLim, and a
        /// polygon. The rectangles start at ptNul, and their heights are measured down from the
        /// image top.
        /// </summary>
        void drawBackground(Graphics gImg, bool drawLimits)
        {
            gImg.Clear(Color.White);
            if (!drawLimits)
                return;
            Point ptNul = Val2Coord(LimitI.Min, LimitU.Max);
            // Snapped to the image top so the bands reach the top edge.
            ptNul.Y = 0;

            Point ptUnsafe =
                    Val2Coord((double)(LimitI.Max),
                    (double)SafetyLimit);

            Point ptUnsafe2 =
                    Val2Coord((double)(LimitI.Max),
                    (double)(LimitU.Min));

            Point ptUxIx =
                    Val2Coord((double)IxLim,
                    (double)UxLim);

            Point ptUxNul =
           Val2Coord((double)(IxLim),
           (double)(LimitU.Min));

            ptUxNul.Y = 0;
            Rectangle rectSafety;

            // xSz reaches to LimitI.Max and ySz to LimitU.Min; ySzSafety and ySzIxUx reach down to
            // SafetyLimit and UxLim. ySzInxUx is the distance from IxLim to LimitI.Max and serves
            // as the width of rectInxUx.
            int xSz = ptUnsafe2.X - ptNul.X;
            int ySz = ptUnsafe2.Y - ptNul.Y;
            int ySzSafety = ptUnsafe.Y - ptNul.Y;
            int ySzIxUx = ptUxIx.Y - ptNul.Y;
            int ySzInxUx = ptUnsafe2.X - ptUxIx.X;
            if (SafetySwitchReleased)
            {
                rectSafety = new Rectangle(ptNul.X, ptNul.Y, xSz, ySzSafety);
                gImg.FillRectangle(brushSafetyBackground, rectSafety);
            }

            MeasurementResultValuesAsExcitation valIxNullUxMax = new MeasurementResultValuesAsExcitation(UxLim, IxLim, null);
            Point IxUxLim = Val2Coord(valIxNullUxMax);
            Rectangle rectUxIx =
                    new Rectangle(ptNul.X, ptNul.Y, xSz,
                    ySzIxUx);
            Rectangle rectInxUx =
                    new Rectangle(ptUxNul.X, ptUxNul.Y, ySzInxUx,
                    ySz);
            gImg.FillRectangle(brushSafetyBackground, rectUxIx);
            gImg.FillRectangle(brushSafetyBackground, rectInxUx);


            List<Point> pUnsafeIx = new List<Point>();

            // The vertices are given as current and voltage pairs and mapped with Val2Coord, so
            // the polygon scales with the grid; the flag only picks which vertex set is used.
            if (CTT1_Flags.Line110V.Value)
            {

                pUnsafeIx.Add(Val2Coord(0.001f, 2000));
                pUnsafeIx.Add(Val2Coord(0.6f, 1820));
                pUnsafeIx.Add(Val2Coord(0.6f, 380));
                pUnsafeIx.Add(Val2Coord(2.2f, 330));
                pUnsafeIx.Add(Val2Coord(2.2f, 90));
                pUnsafeIx.Add(Val2Coord(10, 80));
                pUnsafeIx.Add(Val2Coord(10, 2000));
            }
            else
            {
                pUnsafeIx.Add(Val2Coord(0.001f, 2000));
                pUnsafeIx.Add(Val2Coord(1, 1730));
                pUnsafeIx.Add(Val2Coord(1, 380));
                pUnsafeIx.Add(Val2Coord(4, 320));
                pUnsafeIx.Add(Val2Coord(4, 90));
                pUnsafeIx.Add(Val2Coord(10, 80));
                pUnsafeIx.Add(Val2Coord(10, 2000));

            }

            gImg.FillPolygon(brushSafetyBackground, pUnsafeIx.ToArray());
        }

        [Obsolete("Done with core", false)]
        void ShowKP(System.Drawing.Image img, ICollection<MeasurementResultValuesSerie> lst, Pen pen)
        {
            using (Graphics gImg = Graphics.FromImage(img))
            {
                foreach (MeasurementResultValuesSerie ser in lst)
                    ShowKP(gImg, ser, pen);
            }
        }
        /// <summary>
        /// Marks each knee point with a short stroke, a different slope per kind, and the stroke
        /// length scales with the pen width b. If GetKneepoint gives null, Val2Coord places the
        /// mark off the chart.
        /// </summary>
        void ShowKP(Graphics gra, MeasurementResultValuesSerie ser, Pen pen)
        {
            int b = (int)pen.Width;

            Point pt;
            if (bShowKP45)
            {
                pt = Val2Coord(ser.GetKneepoint(MeasurementState.ResultIEEE45));
                gra.DrawLine(pen, pt.X + 3 * b, pt.Y + 3 * b, pt.X - 3 * b, pt.Y - 3 * b);
            }

            if (bShowKP30)
            {
                pt = Val2Coord(ser.GetKneepoint(MeasurementState.ResultIEEE30));
                gra.DrawLine(pen, pt.X + 2 * b, pt.Y + 4 * b, pt.X - 2 * b, pt.Y - 3 * b);
            }

            if (bShowKP11)
            {
                pt = Val2Coord(ser.GetKneepoint(MeasurementState.ResultASA1050));
                gra.DrawLine(pen, pt.X + 1 * b, pt.Y + 4 * b, pt.X - 1 * b, pt.Y - 4 * b);
            }

        }

        public Image ShowKP(bool showKP, ICollection<MeasurementResultValuesSerie> lst)
        {
            return imgLive;
        }

    }
}
