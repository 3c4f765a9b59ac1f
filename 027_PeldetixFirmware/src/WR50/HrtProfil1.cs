/*
 * Shows the winding-resistance readings of one transformer as a chart. The x axis is either time
 * or tap position, chosen once by ParaType for the whole form. In time mode, with a Heat_Run_Test
 * licence, a linear or exponential curve can be fitted to the readings, and the fitted value at t
 * = 0 is drawn as resistance or as temperature. On Load, PrepareData turns DataDetail into one
 * MeasurementData per entry in DataRows and binds them to comboBox1; the selected row then drives
 * drawing, printing, the GIF export and the analysis. On close, btnOK_Click writes each row's
 * cold-resistance settings and fit choice back into its tap, its winding system and the shared
 * Config.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Peldetix.DataAdapter;
using static Peldetix.DataAdapter.TrafoProfilStructure;
using Peldetix.Library.CE;
using Peldetix.Library.CE.Controls;
using Peldetix.Library.CE.Controls.ChartControl;
using Peldetix.Library.CE.Forms;
using Peldetix.Library.CE.Mathematics;
using Peldetix.Firmware.Drivers.Prt;
using Peldetix.Firmware.TR.Res;

namespace Peldetix.Firmware.WR50
{
    public class HrtProfil1 : ExtendedForm
    {
        #region Members
        /// <summary>
        /// One entry per DataDetail entry, in the same order. PrepareData builds it and binds it to
        /// comboBox1. It stays null until Load has run, which is why btnOK_Click checks it.
        /// </summary>
        private List<HRTCalc.MeasurementData> DataRows;
        private Transformer ActTrafo = null;
        private Config _cfg;
        /// <summary>
        /// Formula lines of the row drawn last, refreshed at the end of DrawChartTime.
        /// btnPrint_Click passes them to the printer only for time rows.
        /// </summary>
        private string[] HRTPrtInfo = null;
        /// <summary>
        /// Set only after AnalyzeMeasurements succeeds from the Analyze button; it turns the
        /// ShowDialog result into Yes.
        /// </summary>
        private bool bDataChanged = false;
        /// <summary>
        /// Decides, for the whole form, how rows are filled, which chart is drawn and which buttons
        /// stay visible.
        /// </summary>
        private HRTCalc.ParameterType ParaType;
        #endregion

        #region Properties

        /// <summary>
        /// The combo box holds MeasurementData objects, so the selected item is cast straight back.
        /// It is null when nothing is selected or when DataSource was cleared for empty input.
        /// </summary>
        private HRTCalc.MeasurementData ActDataRow
        {
            get
            {
                return (HRTCalc.MeasurementData)comboBox1.SelectedItem;

            }
        }
        public List<HrtProfil.BezWRResultRow> DataDetail
        {
            get;
            private set;
        }
        #endregion 

        #region Class contructors
        /// <summary>
        /// InitializeComponent must run before the colour and text assignments because it creates
        /// those controls. InitializeForm then creates the Chart inside pnlChart. Tap mode hides
        /// Analyze and Save and returns before the licence check; time mode without the licence
        /// hides the same two buttons.
        /// </summary>
        public HrtProfil1(Transformer trafo, List<HrtProfil.BezWRResultRow> Daten, HRTCalc.ParameterType ParaType)
        {
            DataDetail = Daten;
            ActTrafo = trafo;
            this.ParaType = ParaType;
            _cfg = Config.GetInstance;
            InitializeComponent();

            // Header panels and labels take their colours from Config, not from the designer.
            pnlAnalysis.BackColor = pnlHrtTitle.BackColor = lblHrtTitle.BackColor = lblAnalysis.BackColor = _cfg.ColorHeader.Value;
            lblAnalysis.ForeColor = lblHrtTitle.ForeColor = _cfg.ColorHeaderText.Value;
            pnlChart.BackColor = Color.White;
            btnOK.Text = ResWR.MainRes.HRT_Form_btnOK;
            btnPrint.Text = ResWR.MainRes.HRT_Form_btnPrint;
            btnSaveUSB.Text = ResWR.MainRes.HRT_Form_btnSaveUSB;
            lblAnalysis.Text = ResWR.MainRes.HRT_Form_lblAnalysis;
            lblSplash.Text = ResWR.MainRes.HRT_Form_lblSplash;
            lblWait.Text = ResWR.MainRes.HRT_Form_lblWait;

            InitializeForm();
            // Buttons and captions are parallel arrays, so the null at index 3 must appear in both
            // to keep them aligned.
            CmdButton.SetCmdButtons(pnlCmdButtons,
                new Button[] { 
                                btnAnalyze, 
                                btnPrint, 
                                btnSaveUSB, 
                                null, 
                                btnOK }, 
                
                new string[] { 
                                ResWR.MainRes.HRT_Form_lblAnalysis, 
                                ResWR.MainRes.HRT_Form_btnPrint, 
                                ResWR.MainRes.HRT_Form_btnSaveUSB,
                                null, 
                                TR.Res.MainRes.MB_btnEsc });  
            lblSelect.Text = TR.Res.MainRes.MB_btnSelect;
            if (ParaType == HRTCalc.ParameterType.Tap)
            {
                btnAnalyze.Visible = false;
                btnSaveUSB.Visible = false;
                // Tap mode keeps this literal title, and the return skips the licence check below.
                lblHrtTitle.Text = "Diagramm f(Tap)";
                return;
            }
            if (RentTime.GetInstance().IsValidLicense(RentTimeOption.Heat_Run_Test))
                lblHrtTitle.Text = ResWR.MainRes.HRT_Form_lblHrtTitle;
            else
            {
                this.btnAnalyze.Visible = false;
                btnSaveUSB.Visible = false;
                lblHrtTitle.Text = "Diagramm f(Time)";
            }
        }
        #endregion

        #region Show Dialog
        /// <summary>
        /// Declared with new, so it replaces ExtendedForm.ShowDialog only when called through an
        /// HrtProfil1 reference. The base result is ignored: Yes means at least one analysis
        /// succeeded, otherwise OK.
        /// </summary>
        new public DialogResult ShowDialog()
        {
            base.ShowDialog();
            if (bDataChanged) return DialogResult.Yes;
            return DialogResult.OK;
        }
        #endregion

        #region Initialize Forms
        private void InitializeForm()
        {
            InitializeChart();
        }

        /// <summary>
        /// The chart is inset 8 pixels on each side, so its size is the panel size minus 16. The
        /// zero Y limits are placeholders that ScaleYAxis replaces on every draw.
        /// </summary>
        private void InitializeChart()
        {
            Chart = new Chart();
            Chart.AxisLineColor = Color.Black;
            Chart.BackColor = Color.White;
            Chart.BorderColor = Color.Black;
            Chart.ChartBackColor = Color.White;
            Chart.DrawScatterLine = true;
            Chart.Filled = false;
            Chart.LegendBackColor = Color.White;
            Chart.LegendFont = new Font("Arial", 7, FontStyle.Bold);
            Chart.LegendItemWidth = 0;
            Chart.LegendPosition = Position.RIGHT;
            Chart.Location = new Point(8, 8);
            Chart.ScaleLineColor = Color.Gray;
            Chart.ShowBorder = false;
            Chart.ShowLegend = false;
            Chart.ShowPopUp = false;
            Chart.ShowXYAxis = true;
            Chart.Size = new Size(this.pnlChart.Width - 16, pnlChart.Height - 16);
            Chart.XAxisFont = new Font("Arial", 7, FontStyle.Regular);
            Chart.YAxisFont = new Font("Arial", 7, FontStyle.Regular);
            Chart.YAxisMax = 0;
            Chart.YAxisMin = 0;
            Chart.YAxisPrecision = 1;
            Chart.YScaleIntervals = 10;
            pnlChart.Controls.Add(Chart);
        }
        #endregion

        #region Event External
        /// <summary>
        /// Any exception from PrepareData ends in one generic message, and the form stays open with
        /// whatever rows were built before the failure.
        /// </summary>
        private void HRT_Load(object sender, EventArgs e)
        {
            try
            {
                PrepareData();
            }
            catch { MessageBox1.Show("Error in HRT"); }

        }
        #endregion

        #region Events UI
        // OK button
        private void btnOK_Click(object sender, EventArgs e)
        {
            // Each row's cold resistance, temperature coefficient and reference temperature go
            // into its own tap and winding system. Config holds single values, so after the loop
            // it keeps the last row's Tk, Tref, curve type and show mode.
            Config _cfg = Config.GetInstance;

            if (DataRows != null)
            {
                foreach (HRTCalc.MeasurementData d in DataRows)
                {
                    d.Tap.Rnom = d.Rcold.Rcold;
                    d.Tap.WindingSystemRow.Material = d.Rcold.Tk;
                    d.Tap.WindingSystemRow.TRef = d.Rcold.Tref;
                    _cfg.HRTTempCoeff.Value = d.Rcold.Tk;
                    _cfg.HRTTempRef.Value = d.Rcold.Tref;
                    _cfg.HRTCurveType.Value = (int)d.Fit.curveType;
                    _cfg.HRTShowMode.Value = (int)d.Fit.ShowMode;
 
                }
            }
            // Closing here lets ShowDialog return with the Yes or OK decided by bDataChanged.
            Close();

        }


        /// <summary>
        /// Builds one comma-separated record "time,channel,curve type,parameters" for channel
        /// _ActCh. It returns "?" for channel 3 or above, or when no inner list starts with a row
        /// of that channel. If several lists match, the last one wins because the loop does not
        /// stop at the first.
        /// </summary>
        public static string AnalyzeData(List<List<WRResultsRow>> Daten, int _ActCh, HRTCalc.CurveType _ctype, HRTCalc.HRTMode _rxtx, float _R0, float _TCMat, float _Tref)
        {
            if (_ActCh >= 3) return "?";
            string strTime = string.Empty;
            Config _cfg = Config.GetInstance;
            List<WRResultsRow> lrow = null;
            foreach (List<WRResultsRow> l in Daten)
            {
                if (l[0].Ch == _ActCh)
                {
                    lrow = l;
                }
            }
            if (lrow == null) return "?";

            HRTCalc.MeasurementData ActDataRow = new HRTCalc.MeasurementData();
            ActDataRow.Fill(lrow, HRTCalc.ParameterType.Time);

            if (ActDataRow.Rcold.Tk == 0)
            {
                ActDataRow.Rcold.Tk = _cfg.HRTTempCoeff.Value;
                ActDataRow.Rcold.Tref = _cfg.HRTTempRef.Value;
            }

            // The caller's cold resistance, coefficient and reference temperature are applied
            // here, after the Config fallback above.
            ActDataRow.Rcold.Rcold = (float)_R0;
            ActDataRow.Rcold.Tk = _TCMat;
            ActDataRow.Rcold.Tref = _Tref;
            ActDataRow.Fit.curveType = _ctype;
            ActDataRow.Fit.ShowMode = _rxtx;
            ActDataRow.Fit.ShowInfo = false;
            // A failed fit is swallowed, strTime stays empty and the record starts with a comma.
            // The time comes from the header of the first list in Daten, not from the matched
            // list.
            try
            {
                AnalyzeMeasurements(ActDataRow,ActDataRow.Fit.curveType);
                DateTime dt = Daten[0][0].WRHeaderRow.HeaderId;  
                strTime = dt.ToString();
            }
            catch { }
            // The parameter text is flattened into one CSV field: newlines become commas, spaces
            // are removed, the infinity sign becomes "inv" and the degree sign is dropped.
            string str = HRTCalc.HrtParameter.MakeString(ActDataRow).Replace("\n",",").Replace(" ","").Replace("∞","inv").Replace("°","");
            return string.Format("{0},{1},{2},{3}", strTime, _ActCh,ActDataRow.Fit.curveType.ToString(), str);

        }

        // Analyze Button
        private void btnAnalyze_Click(object sender, EventArgs e)
        {
            // The setup dialog gets the row's Rcold and Fit objects. Cancel resets the
            // approximation to invalid with the measured range; OK runs the fit and builds the
            // long and short formula strings.
            HRTCalc.MeasurementData ActDataRow = this.ActDataRow;
            if (ActDataRow == null) return;
            using (HrtProfilSetup SetupForm = new HrtProfilSetup(ActDataRow.Rcold, ActDataRow.Fit))
            {
                // The button stays disabled during the dialog and the fit, because PrintOutSleep
                // pumps messages through DoEvents while the fit iterates and a second click could
                // otherwise start another analysis.
                btnAnalyze.Enabled = false;
                SetupForm.ShowDialog();
                if (SetupForm.DialogResult == DialogResult.Cancel)
                {
                    ActDataRow.Approx.Valid = false;
                    // Rebuilding mmRapp from the measured range drops any extrapolated t = 0 value
                    // from the Y axis.
                    ActDataRow.Approx.mmRapp = new MinMax(ActDataRow.Approx.mmR);
                    ActDataRow.Approx.strY_t0 = "";
                    ActDataRow.Approx.Y_t0 = 0;
                }
                else if (SetupForm.DialogResult == DialogResult.OK)
                {
                    Cursor.Current = Cursors.WaitCursor;

                    // Auswertung
                    try
                    {
                        AnalyzeMeasurements(ActDataRow,ActDataRow.Fit.curveType);
                        // The long formula is built with the Tx flag when the row is shown as
                        // temperature; the short one feeds the label and the print info.
                        ActDataRow.Approx.strFormula = HRTCalc.HrtParameter.MakeString(ActDataRow, true, ActDataRow.Fit.ShowMode == HRTCalc.HRTMode.Tx);
                        ActDataRow.Approx.strFormulaShort = HRTCalc.HrtParameter.MakeString(ActDataRow);
                        bDataChanged = true;
                    }
                    catch
                    {
                        HideSplashScreen();
                        Cursor.Current = Cursors.Default;
                        MessageBox1.Show(
                            ResWR.MainRes.HRT_NoResultsFound,
                            ResWR.MainRes.HRT_Analyze, MessageBoxButtons.OK,
                            MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                    }
                }
            }
            Cursor.Current = Cursors.Default;

            // The chart is redrawn after Cancel, OK and a failed fit alike, so it always matches
            // the current Approx state.
            DrawChart(ActDataRow);
            if (ActDataRow.Fit.ShowInfo && ActDataRow.Approx.Valid)
                MessageBox1.Show(HRTCalc.HrtParameter.FormatApproxStringMultiLine(ActDataRow.Approx.strFormula), ResWR.MainRes.HRT_HRTApproximation);
            btnAnalyze.Enabled = true;
        }

        // Print
        private void btnPrint_Click(object sender, EventArgs e)
        {
            // The printed image is the chart's current bitmap. Time rows also send their header
            // row and HRTPrtInfo, while tap rows pass null for both.
            ShowSplashScreen(ResWR.MainRes.HRT_Printing);
            btnPrint.Enabled = false;
            Bitmap bmp = Chart.GetBitmap();
            if (bmp != null && ActDataRow != null)
            {
                var printer = UniversalPrinter.GetInstance;
                if (ActDataRow.ParaType == HRTCalc.ParameterType.Time)
                    printer.PrintDiagrams(ActTrafo,
                        ActDataRow.WRHeaderRow,
                        ActDataRow.Bez,
                        this.HRTPrtInfo,
                        ActDataRow.Tap,
                            bmp, null);
                else
                    printer.PrintDiagrams(ActTrafo, null, ActDataRow.Bez, null, ActDataRow.Tap, bmp, null);
            }
            btnPrint.Enabled = true;
            HideSplashScreen();

        }

        // Select Row ComboBox
        private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The selected row is redrawn; ActDataRow reads the new selection.
            btnOK.Focus();
            DrawChart(ActDataRow);
        }
        #endregion

        #region SplashScreen
        private void ShowSplashScreen()
        {
            ShowSplashScreen(string.Empty);
        }
        /// <summary>
        /// An empty text keeps the current splash caption. The panel is placed at the origin and
        /// stretched to screen size, and DoEvents lets it paint before the long work that follows.
        /// </summary>
        private void ShowSplashScreen(string strText)
        {
            if (strText.Length > 0)
                lblSplash.Text = strText;
            pnlSplash.Location = new Point(0, 0);
            pnlSplash.Size = new Size(
                WinCE.ScreenWidth, WinCE.ScreenHeight);
            Application.DoEvents();
        }
        private void HideSplashScreen()
        {
        }
        #endregion
        #region FEW ROW DATA
        /// <summary>
        /// With empty input the combo box is unbound, DataRows stays empty and no chart is drawn.
        /// Otherwise each entry is filled for ParaType, gets the curve type from Config and the Rx
        /// show mode, and has its formula strings restored from the header Remarks for its channel.
        /// </summary>
        private void PrepareData()
        {
            ShowSplashScreen();
            DataRows = new List<HRTCalc.MeasurementData>();

            // DATEN NOCH NICHT EINGELESEN...
            if (DataDetail.Count == 0)
            {
                comboBox1.DataSource = null;
                return;
            }
            foreach (HrtProfil.BezWRResultRow r in DataDetail)
            {
                HRTCalc.MeasurementData d = new HRTCalc.MeasurementData();
               d.Bez = r.Bez;
                d.Fill(r.Daten, ParaType);
                if (ParaType == HRTCalc.ParameterType.Tap)
                {
                  // Tap rows use the taps of the winding system of the entry's first reading. The
                  // first and last entries of that array give the tap id range used to place the
                  // chart's x positions.
                  SetupTapsRow[] taprows = ActTrafo.GetTaps( r.Daten[0].SetupTapsRow.WindingSystemRow);
                    d.iMinTap = taprows[0].SetupTapsId;
                    d.iMaxTap = taprows[taprows.Length - 1].SetupTapsId;
                }
                DataRows.Add(d);
                d.Fit.curveType = (HRTCalc.CurveType)_cfg.HRTCurveType.Value;
                d.Fit.ShowMode = HRTCalc.HRTMode.Rx;
                d.Approx.strFormula = d.Approx.strFormulaShort = Peldetix.Firmware.WR50.HRTCalc.HrtRemarks.GetApproxStringN(d.WRHeaderRow.Remarks,d.Ch);
            }


            // Index 0 always exists here because DataDetail was checked non-empty above.
            comboBox1.DataSource = DataRows;
            comboBox1.SelectedIndex = 0;
            DrawChart(ActDataRow);
            HideSplashScreen();
        }
        #endregion

        #region DrawChart
        /// <summary>
        /// Callers pass Ch - 1, so channel 1 is Blue and channel 9 wraps back to Blue. A negative
        /// argument such as -1 (channel 0) gives -1 % 8 = -1, which matches no case and falls
        /// through to Black.
        /// </summary>
        private Color GetDefaultColor(int Channel)
        {
            switch (Channel % 8)
            {
                case 0: return Color.Blue;
                case 1: return Color.Green;
                case 2: return Color.Brown;
                case 3: return Color.Red;
                case 4: return Color.Yellow;
                case 5: return Color.Black;
                case 6: return Color.Orange;
                case 7: return Color.Navy;
            }
            return Color.Black;
        }

        /// <summary>
        /// The choice follows the form's ParaType, not the row's own ParaType.
        /// </summary>
        private void DrawChart(HRTCalc.MeasurementData d)
        {
            if (ParaType == HRTCalc.ParameterType.Time)
                DrawChartTime(d);
            else
                DrawChartTap(d);
        }
        /// <summary>
        /// A dFactor of 0 means no display unit has been chosen yet, so one is derived from the
        /// first reading. Fak = 1 / dFactor converts ohm values into that unit.
        /// </summary>
        private void DrawChartTap(HRTCalc.MeasurementData d)
        {
            if (d == null) return;
            if (d.Approx.dFactor == 0)
                FormatYNumbers(d, d.RWindMeas[0], out d.Approx.cUnit, out d.Approx.dFactor);
            int Step = 1;
            float Fak = 1 / d.Approx.dFactor;
            Chart.ClearAll();
            // The axis series carries only labels: one per tap from iMinTap to iMaxTap at x =
            // 1..n, with XAxisMax = n + 1 leaving one empty slot on the right.
            Series s_axis = new Series("", ChartType.CHART_LINEAR);
            s_axis.ShowXLabel = true;
            s_axis.SeriesScatterShape = ScatterShape.NOTHING;
            s_axis.ShowSeriesLine = false;
            int n = d.iMaxTap - d.iMinTap + 1;
            for (int i = 0; i < n; i++)
                s_axis.AddTYY(i + 1, 0, ActTrafo.GetTap(i + d.iMinTap).Bezeichnung);
            Chart.XAxisMax = n + 1;
            Chart.AddSeries(s_axis);



            Series s2 = new Series(d.Bez, ChartType.CHART_LINEAR);
            s2.SeriesColor = GetDefaultColor(d.Ch - 1);
            // Each reading sits at x = iTap + 1 - iMinTap, which lines it up with its label; with
            // iMinTap 5 a reading on tap 7 lands at x = 3. NaN and zero readings are skipped.
            for (int i = 0; i < d.RWindMeas.Length; i += Step)
            {
                var _R = d.RWindMeas[i];
                if (!float.IsNaN(_R))
                {
                    if (_R != 0)
                        s2.AddTY(d.iTap[i] + 1 - d.iMinTap, _R * Fak);
                }
            }


            s2.SeriesScatterShape = ScatterShape.CIRCLE;
            // Markers shrink from 4 to 2 once there are more than 100 readings.
            s2.ScatterShapeSize = (d.RWindMeas.Length > 100) ? 2 : 4;
            s2.ShowSeriesLine = false;
            s2.ShowXLabel = false;
            Chart.AddSeries(s2);

            float Min = (float)d.Approx.mmRapp.MinVal * (float)Fak;
            float Max = (float)d.Approx.mmRapp.MaxVal * (float)Fak;
            Chart.YAxisMax = Max;
            Chart.YAxisMin = Min;
            Chart.YAxisMax = Max;
            Chart.YAxisMin = Min;
            // The minimum step passed is 50 times the measuring range's resolution in display
            // units, because ScaleYAxis multiplies MinStep by 50.
            ScaleYAxis(Chart.YAxisMax, Chart.YAxisMin, _cfg.Format.GetResolution(d.fRange) * Fak);
            // The doubled braces leave a literal "{0}" followed by the unit character, so the
            // chart later fills each scale value into that placeholder.
            Chart.YScaleFormatString = string.Format("{{0}} {0}", d.Approx.cUnit);

            Chart.Refresh();
        }
        /// <summary>
        /// Step = length / 200, rounded down and at least 1: 1000 samples give step 5 and 200
        /// plotted points, while 399 samples give step 1 and all 399 points.
        /// </summary>
        private void DrawChartTime(HRTCalc.MeasurementData d)
        {
            if (d == null) return;
            if (d.Approx.dFactor == 0)
                FormatYNumbers(d, d.RWindMeas[0], out d.Approx.cUnit, out d.Approx.dFactor);

            //// time
            int Step = Math.Max(d.Time.Length / 200, 1);
            float Fak = 1 / d.Approx.dFactor;
            Series s2;
            // Converts resistance to temperature using this row's cold-resistance data; both the
            // Tx curve and the Tx points go through it.
            HRTCalc.Calc_Rx_to_Tx convRT = new HRTCalc.Calc_Rx_to_Tx(d.Rcold);
            Chart.ClearAll();

            // The x axis ends at the last time value. Its XAxisMax is copied into every series
            // below so that all of them share one x scale.
            s2 = this.ScaleXAxisT(d.Time[d.Time.Length - 1], 0);
            float Maxaxis = s2.XAxisMax;
            Chart.AddSeries(s2);

            // draw curve
            if (d.Approx.Valid)
            {
                s2 = new Series("", ChartType.CHART_LINEAR);

                // The fitted curve is sampled at 60 points. Dividing by 59 makes the last sample
                // land exactly on the final time: a last time of 590 gives dx = 10 and samples at
                // 0, 10 … 590.
                float dx = d.Time[d.Time.Length - 1] / (60 - 1);
                if (d.Fit.ShowMode == HRTCalc.HRTMode.Rx)
                    for (int i = 0; i < 60; i++)
                    {
                        float x = dx * i;
                        float f = (float)d.Approx.curve.Fx(x);
                        s2.AddTY(x, f * Fak);
                    }
                else
                    for (int i = 0; i < 60; i++)
                    {
                        float x = dx * i;
                        // In Tx mode the curve is converted to temperature and is not multiplied
                        // by Fak.
                        float f = (float)convRT.Calc(d.Approx.curve.Fx(x));
                        s2.AddTY(x, f);
                    }
                s2.SeriesScatterShape = ScatterShape.NOTHING;
                s2.ShowSeriesLine = true;
                s2.SeriesColor = GetDefaultColor(d.Ch - 1);
                s2.ShowXLabel = false;
                s2.XAxisMax = Maxaxis;

                Chart.AddSeries(s2);
            }



            s2 = new Series(d.Bez, ChartType.CHART_LINEAR);
            s2.SeriesColor = GetDefaultColor(d.Ch - 1);
            // In Rx mode the thinned readings are plotted in display units, skipping NaN and zero.
            // The Y range comes from mmRapp, which includes the fitted t = 0 value after a
            // successful analysis.
            if (d.Fit.ShowMode == HRTCalc.HRTMode.Rx)
            {
                for (int i = 0; i < d.RWindMeas.Length; i += Step)
                {
                    var _R = d.RWindMeas[i];
                    var Xtime = d.Time[i];
                    if (!float.IsNaN(_R))
                    {
                        if (_R != 0)
                            s2.AddTY(Xtime, _R * Fak);
                    }
                }
                s2.SeriesScatterShape = ScatterShape.CIRCLE;
                s2.ScatterShapeSize = (d.RWindMeas.Length > 100) ? 2 : 4;
                s2.ShowSeriesLine = false;
                s2.XAxisMax = Maxaxis;
                s2.ShowXLabel = false;
                Chart.AddSeries(s2);

                float Min = (float)d.Approx.mmRapp.MinVal * (float)Fak;
                float Max = (float)d.Approx.mmRapp.MaxVal * (float)Fak;
                Chart.YAxisMax = Max;
                Chart.YAxisMin = Min;
                Chart.YAxisMax = Max;
                Chart.YAxisMin = Min;
                ScaleYAxis(Chart.YAxisMax, Chart.YAxisMin, _cfg.Format.GetResolution(d.fRange) * Fak);
                Chart.YScaleFormatString = string.Format("{{0}} {0}", d.Approx.cUnit);
            }
            else
            {
                // Temperature is drawn only when Rcold is valid; otherwise only the time axis and
                // any curve appear. TempWindMeas is filled for every sample and kept on the row,
                // though only every Step'th value is plotted.
                if (!d.Rcold.isInValid)
                {
                    d.TempWindMeas = new float[d.RWindMeas.Length];
                    for (int i = 0; i < d.RWindMeas.Length; i++)
                        d.TempWindMeas[i] = convRT.Calc(d.RWindMeas[i]);
                    for (int i = 0; i < d.RWindMeas.Length; i += Step)
                        s2.AddTY(d.Time[i], d.TempWindMeas[i]);

                    s2.SeriesScatterShape = ScatterShape.CIRCLE;
                    s2.ShowSeriesLine = false;
                    s2.ShowXLabel = false;
                    s2.XAxisMax = Maxaxis;
                    Chart.AddSeries(s2);

                    float Max = (float)convRT.Calc(d.Approx.mmRapp.MaxVal);
                    float Min = (float)convRT.Calc(d.Approx.mmRapp.MinVal);
                    // The converted limits are clamped to -50 … 250. The minimum step becomes 0.02
                    // × 50 = 1 degree.
                    Max = Misc.LimitNumber(Max, -50f, 250f);
                    Min = Misc.LimitNumber(Min, -50f, 250f);
                    Chart.YAxisMax = Max;
                    Chart.YAxisMin = Min;
                    ScaleYAxis(Max, Min, 0.02f);
                    // The result is the literal "{0} °", which the chart fills with each scale
                    // value.
                    Chart.YScaleFormatString = string.Format("{{0}} °");
                }

            }
            Chart.Refresh();
            // The label and the print lines are refreshed from the short formula on every
            // time-mode draw, including after switching rows.
            lblAnalysis.Text = HRTCalc.HrtParameter.FormatApproxStringOneLine(d.Approx.strFormulaShort);
            this.HRTPrtInfo = HRTCalc.HrtParameter.FormatApproxStringAsArray(d.Approx.strFormulaShort);
        }
        #endregion
        #region Function AnalyzeMeasurements 
        /// <summary>
        /// Progress callback for the fit: each report pumps the message queue so the screen keeps
        /// repainting during long iterations.
        /// </summary>
        public class PrintOutSleep : LevenbergMarquardt.PrintOutNull
        {
            public override void Print(double[] fvec, LevenbergMarquardt.Curve curve, int iflag, int iter, int nfev)
            {
                Application.DoEvents();
            }
         
        }

        /// <summary>
        /// Tap rows are left untouched, and an empty Time array gets a message and no fit. Any
        /// curve type other than Linear_ or Exp_ throws; the callers shown here catch it.
        /// </summary>
        private static void AnalyzeMeasurements(HRTCalc.MeasurementData _Data,HRTCalc.CurveType ct)
        {
            if (_Data.ParaType == HRTCalc.ParameterType.Tap) return;
            if (_Data.Time.Length == 0)
            {
                MessageBox1.Show(ResWR.MainRes.HRT_NoDetails,ResWR.MainRes.HRT_NoDetailsTitle);
                return;
            }
            LevenbergMarquardt lm = new LevenbergMarquardt();
            switch (ct)
            {
                case HRTCalc.CurveType.Linear_:
                    lm.curve = new LevenbergMarquardt.CurveLinear();
                    break;
                case HRTCalc.CurveType.Exp_:
                    lm.curve = new LevenbergMarquardt.Curve();
                    break;
                default:
                    throw new NotImplementedException("HRT");

            }
            lm.Print = new PrintOutSleep();
            // Copies Time and RWindMeas into the curve's t_n and y_n, which are the data the fit
            // below works on.
            LineareRegression_flt.CpyWithoutZero(_Data.Time, _Data.RWindMeas, out lm.curve.t_n, out lm.curve.y_n);

            switch(ct)
            {
                case HRTCalc.CurveType.Linear_:
                    // The linear fit is a direct regression with no iteration. Both info values it
                    // can set, 1 and 4, fall into the accepted cases below, so the R0 plausibility
                    // check alone decides validity.
                    LineareRegression lin =  new LineareRegression(lm.curve.t_n, lm.curve.y_n);
                    lm.curve.Para[0] = lin.a;
                    lm.curve.Para[1] = lin.b;
                    if (Math.Abs(lin.r) > 0.9)
                        lm.info = 1;
                    else
                        lm.info = 4;
       
                    break;
                case HRTCalc.CurveType.Exp_:
                    // Start values scale with the first point: y_n[0] = 0.5 gives Para 0.1, -0.01
                    // and 0.45 before lm_minimize_der iterates.
                    lm.curve.Para[0] = lm.curve.y_n[0] * 0.2;		       // Anfangswerte
                    lm.curve.Para[1] = -0.01;
                    lm.curve.Para[2] = lm.curve.y_n[0]*0.9;
                    lm.curve.m_dat = lm.curve.t_n.Length;
                    lm.curve.n_par = lm.curve.Ordnung;
                    lm.lm_minimize_der();
                    break;
                default:
                    throw new NotImplementedException("Model ?");
            }

            switch (lm.info)
            {
                case 1:
                case 2:
                case 3:
                case 4:
                    float res;
                    double[] yx;
                    int i;
                    float R0;
                    // R0 is the curve's value at t = 0, checked against the first measured
                    // reading. A ratio outside 0.1 … 10 is treated as failure. With a first
                    // reading of 0.5, R0 = 0.52 (ratio 1.04) passes and R0 = 6 (ratio 12) fails.
                    R0 = (float)lm.curve.Fx(0);
                    res = R0 / _Data.RWindMeas[0];
                    if (res > 10 || res < 0.1) goto default;
                    _Data.Approx.curve = lm.curve;
                    _Data.Approx.Valid = true;
                    _Data.Approx.Y_t0 = R0;
                    // Also sets the unit and factor from R0, so later draws use them instead of
                    // the first reading.
                    _Data.Approx.strY_t0 = FormatYNumbers(_Data, (float)_Data.Approx.Y_t0, out _Data.Approx.cUnit, out _Data.Approx.dFactor);
                    _Data.Approx.mmRapp = new MinMax(_Data.Approx.mmR);
                    // The accepted range is the measured range widened to include R0, so the
                    // extrapolated point stays on the Y axis.
                    _Data.Approx.mmRapp.NewValue(R0);

                    yx = new double[lm.curve.t_n.Length];
                    for (i = 0; i < yx.Length; i++)
                    {
                        yx[i] = lm.curve.Fx(lm.curve.t_n[i]);
                    }
                    // Cor is the correlation between the fitted values at each t_n and the fitted
                    // data y_n.
                    _Data.Approx.Cor = Statistics.Kor(yx, _Data.Approx.curve.y_n);
 
                    break;
                case 0:
                default:
                    // On failure the curve object is kept but its parameters are zeroed. The unit
                    // comes from the first reading, and the range and formula are reset so the
                    // chart shows only the measurements.
                    _Data.Approx.curve = lm.curve;
                    _Data.Approx.Valid = false;
                    _Data.Approx.Y_t0 = 0;
                    _Data.Approx.strY_t0 = ResWR.MainRes.HRT_NoSolutionFound;
                    _Data.Approx.curve.Para[0] = 0;
                    _Data.Approx.curve.Para[1] = 0;
                    _Data.Approx.curve.Para[2] = 0;
                    FormatYNumbers(_Data, _Data.RWindMeas[0], out _Data.Approx.cUnit, out _Data.Approx.dFactor);
                    _Data.Approx.mmRapp = new MinMax(_Data.Approx.mmR);
                    _Data.Approx.strFormula = "";

                    break;
            }
        }

        /// <summary>
        /// Formats Val with the shared Config formatter for the row's range. Unit and Fak are read
        /// from the formatter right after that call; callers store them in Approx and divide by Fak
        /// when plotting.
        /// </summary>
        private static string FormatYNumbers(HRTCalc.MeasurementData _Data, float Val, out char Unit, out float Fak)
        {
            Config _cfg = Config.GetInstance;
            string s = _cfg.Format.FormatResult(1.0F, Val, _Data.fRange).Trim();
            Unit = _cfg.Format.GetUnit();
            Fak = _cfg.Format.GetFactor();
            return s;
        }
        #endregion
        #region Function ScaleXAxis & YAxis
        /// <summary>
        /// The tick step grows with the span: under 30 → 10, up to 120 → 15, up to 300 → 30, up to
        /// 600 → 60, up to 3600 → 300, above that → 600. The axis end is the span rounded up to a
        /// step and at least 30.
        /// </summary>
        private Series ScaleXAxisT(float Max, float Min)
        {
            int i = (int)(Max - Min);
            int step;
            if (i < 30) step = 10;
            else if (i <= 120) step = 15;
            else if (i <= 300) step = 30;
            else if (i <= 600) step = 60;
            else if (i <= 3600) step = 300;
            else step = 600;
            int NewMax = Misc.RoundUp(i, step);
            NewMax = Math.Max(30, NewMax);
            Series s_axis = new Series("", ChartType.CHART_LINEAR);
            s_axis.ShowXLabel = true;
            s_axis.SeriesScatterShape = ScatterShape.NOTHING;
            s_axis.ShowSeriesLine = false;
            i = (int)Min;
            i = Misc.RoundDn(i, step);
            // Labels read "Ns" while the axis ends at 120 or less, and "m:ss" beyond. A span of
            // 250 gets step 30 and labels 0:00, 0:30, 1:00 and onwards, where 90 shows as "1:30".
            while (i <= NewMax)
            {
                if (NewMax <= 120)
                    s_axis.AddTYY(i, 0, string.Format("{0}s", i));
                else
                {
                    s_axis.AddTYY(i, 0, string.Format("{0}:{1:00}", i / 60, (i) % 60));
                }


                i += step;
            }
            Chart.XAxisMax = NewMax;
            return s_axis;
        }

        private Series ScaleXAxisT(float Max)
        {
            return ScaleXAxisT(Max, 0);
        }

        /// <summary>
        /// D, the absolute span, is scaled into roughly 10 … 100 by at most two ×10 and five ×0.1
        /// steps, with F tracking the factor. A step of 2, 5 or 10 is picked and multiplied by F,
        /// then raised to at least 50 × MinStep. Span 0.04 gives D = 4, F = 0.01, step 0.02; span
        /// 60 gives step 10.
        /// </summary>
        private void ScaleYAxis(float Max, float Min, float MinStep)
        {
            float d = Max - Min;
            float _Max = Max;			// default values
            float _Min = Min;
            float _Step;
            float F = 1;
            float D = Math.Abs(d);
            for (int i = 0; i < 2; i++)
            {
                if (D < 10)
                {
                    D *= 10;
                    F *= 0.1F;
                }
            }
            for (int i = 0; i < 5; i++)
            {
                if (D > 100)
                {
                    D *= 0.1F;
                    F *= 10;
                }
            }
            if (D <= 20)
                _Step = 2;
            else if (D <= 50)
                _Step = 5;
            else
                _Step = 10;
            _Step *= F;
            _Step = Math.Max(_Step, MinStep * 50);



            // Max is rounded up and Min down to the step. If they meet, Min drops one step so the
            // axis never has zero height.
            _Max = Misc.RoundUp(Max, _Step);
            _Min = Misc.RoundDn(Min, _Step);
            if (_Max == _Min)
                _Min -= _Step;

            // Values below 0.1 need two decimals. The chart's interval setting receives the step
            // size itself.
            if (_Step < 0.1)
                Chart.YAxisPrecision = 2;
            Chart.YAxisMax = _Max;
            Chart.YAxisMin = _Min;
            Chart.YAxisMax = _Max;
            Chart.YAxisMin = _Min;
            Chart.YScaleIntervals = _Step;
        }
        #endregion

        #region Save USB

        /// <summary>
        /// Every row's formula is joined into the selected row's header Remarks, where PrepareData
        /// reads it back per channel. The file name is the measurement's source path with ".xml"
        /// replaced by "_" plus channel, R or T, and L, E or x; channel 2 shown as Tx with an
        /// exponential fit ends in "_2TE.gif".
        /// </summary>
        private void btnSaveUSB_Click(object sender, EventArgs e)
        {
            if (ActDataRow == null) return;
            System.Text.StringBuilder sb1 = new System.Text.StringBuilder();
            foreach (HRTCalc.MeasurementData d in DataRows)
                 sb1.Append(d.Approx.strFormula);

            ActDataRow.WRHeaderRow.Remarks = sb1.ToString();    

            string s = "x";
            switch (ActDataRow.Fit.curveType)
            {
                case HRTCalc.CurveType.Linear_: s = "L"; break;
                case HRTCalc.CurveType.Exp_: s = "E"; break;
            }

            // Data name
            string _FileName = ActTrafo.GetMeasurementFileSRC(ActDataRow.WRHeaderRow).Replace(".xml", "_");
            _FileName += string.Format("{0}{1}{2}.gif", ActDataRow.Ch, (ActDataRow.Fit.ShowMode == HRTCalc.HRTMode.Rx) ? "R" : "T", s);
            // The command panel is hidden and the background set to white before the screen
            // capture. DoEvents lets that repaint happen first, so the GIF does not show the
            // buttons.
            pnlCmdButtons.Enabled = false;
            pnlCmdButtons.Visible = false;
            BackColor = Color.White;
            Application.DoEvents();

            // create bmp on disk
            try
            {


                if (System.IO.File.Exists(_FileName))
                    FileSystem.FileDelete(_FileName);

                // Up to three capture attempts are made. The first success returns, and any
                // exception moves on to the next attempt; only after the third failure does the
                // message below appear.
                for (int i = 0; i < 3; i++)
                    try
                    {

                        SnapScreen ss = new SnapScreen();
                        ss.SnapScreenFile(_FileName, System.Drawing.Imaging.ImageFormat.Gif);

                        if (System.IO.Directory.Exists(BaseBoards.ActualBoard.GetBoard.PathUSBKey))
                        {
                            try
                            {
                                // The USB copy goes to Peldetix\Data\<name of the source folder> on
                                // the stick.
                                string dest = System.IO.Path.Combine(BaseBoards.ActualBoard.GetBoard.PathUSBKey, "Peldetix\\Data");
                                dest = System.IO.Path.Combine(dest,
                                   System.IO.Path.GetFileName(
                                 System.IO.Path.GetDirectoryName(_FileName)));

                                if (FileSystem.CheckAndCreateTransformerFolder(dest))
                                {
   
                                    string _destFile = System.IO.Path.Combine(dest, System.IO.Path.GetFileName(_FileName));
                                    // The copy is skipped when the source already lies at the
                                    // target path; in both cases the success message names the USB
                                    // path.
                                    if (_FileName != _destFile)
                                    {
                                        FileSystem.CopyFileIfNewer(_FileName, _destFile);
                                    }
                                    
                                    StringSaver.ShowMessageSuccessfullToUSB(_destFile);
                                }
                            }
                            catch { MessageBox1.Show("Could not store the Bitmap to disk"); }
                        }
                        return;

                    }
                    catch
                    {
                    }
                    MessageBox1.Show("Could not store the Bitmap to disk");
                }
                catch
                {
                }
                finally
                {
                    pnlCmdButtons.Enabled = true;
                    pnlCmdButtons.Visible = true;
                }

            
        }
        #endregion

        #region Dispose
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
        #endregion

        #region Windows Form Designer generated code
        private System.Windows.Forms.Button btnOK;
        /// <summary>
        /// Created in InitializeChart rather than by the designer, so it is null until the
        /// constructor has called InitializeForm.
        /// </summary>
        private Chart Chart;
        private System.Windows.Forms.Button btnAnalyze;
        private System.Windows.Forms.Panel pnlHRTExtrap;
        private System.Windows.Forms.Panel pnlHrtTitle;
        private System.Windows.Forms.Label lblHrtTitle;
        private System.Windows.Forms.Panel pnlSplash;
        private System.Windows.Forms.Label lblSplash;
        private System.Windows.Forms.PictureBox picSplash;
        private System.Windows.Forms.Label lblWait;
        private System.Windows.Forms.Button btnPrint;
        private System.Windows.Forms.Panel pnlChart;
        private System.Windows.Forms.Panel pnlAnalysis;
        private System.Windows.Forms.Label lblAnalysis;
        private System.Windows.Forms.Button btnSaveUSB;
        private System.Windows.Forms.Panel pnlCmdButtons;
        private System.Windows.Forms.Label lblSelect;
        private System.Windows.Forms.ComboBox comboBox1;

        /// <summary>
        /// Designer layout for a full-screen 322 × 240 form. The button and label texts set here
        /// are replaced by resource strings in the constructor, and pnlSplash starts hidden inside
        /// pnlChart.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnOK = new System.Windows.Forms.Button();
            this.pnlHRTExtrap = new System.Windows.Forms.Panel();
            this.lblSelect = new System.Windows.Forms.Label();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.btnSaveUSB = new System.Windows.Forms.Button();
            this.btnAnalyze = new System.Windows.Forms.Button();
            this.btnPrint = new System.Windows.Forms.Button();
            this.pnlHrtTitle = new System.Windows.Forms.Panel();
            this.lblHrtTitle = new System.Windows.Forms.Label();
            this.pnlSplash = new System.Windows.Forms.Panel();
            this.lblWait = new System.Windows.Forms.Label();
            this.picSplash = new System.Windows.Forms.PictureBox();
            this.lblSplash = new System.Windows.Forms.Label();
            this.pnlChart = new System.Windows.Forms.Panel();
            this.pnlAnalysis = new System.Windows.Forms.Panel();
            this.lblAnalysis = new System.Windows.Forms.Label();
            this.pnlCmdButtons = new System.Windows.Forms.Panel();
            this.pnlHRTExtrap.SuspendLayout();
            this.pnlHrtTitle.SuspendLayout();
            this.pnlSplash.SuspendLayout();
            this.pnlChart.SuspendLayout();
            this.pnlAnalysis.SuspendLayout();
            this.pnlCmdButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
            this.btnOK.Location = new System.Drawing.Point(261, 3);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(56, 20);
            this.btnOK.TabIndex = 5;
            this.btnOK.Text = "Close";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // pnlHRTExtrap
            // 
            this.pnlHRTExtrap.BackColor = System.Drawing.Color.White;
            this.pnlHRTExtrap.Controls.Add(this.lblSelect);
            this.pnlHRTExtrap.Controls.Add(this.comboBox1);
            this.pnlHRTExtrap.Location = new System.Drawing.Point(0, 16);
            this.pnlHRTExtrap.Name = "pnlHRTExtrap";
            this.pnlHRTExtrap.Size = new System.Drawing.Size(322, 33);
            // 
            // lblSelect
            // 
            this.lblSelect.Location = new System.Drawing.Point(3, 4);
            this.lblSelect.Name = "lblSelect";
            this.lblSelect.Size = new System.Drawing.Size(75, 23);
            this.lblSelect.Text = "Select";
            // 
            // comboBox1
            // 
            this.comboBox1.Location = new System.Drawing.Point(84, 4);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new System.Drawing.Size(234, 23);
            this.comboBox1.TabIndex = 0;
            this.comboBox1.SelectedIndexChanged += new System.EventHandler(this.comboBox1_SelectedIndexChanged);
            // 
            // btnSaveUSB
            // 
            this.btnSaveUSB.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
            this.btnSaveUSB.Location = new System.Drawing.Point(66, 4);
            this.btnSaveUSB.Name = "btnSaveUSB";
            this.btnSaveUSB.Size = new System.Drawing.Size(56, 20);
            this.btnSaveUSB.TabIndex = 10;
            this.btnSaveUSB.Text = "Save";
            this.btnSaveUSB.Click += new System.EventHandler(this.btnSaveUSB_Click);
            // 
            // btnAnalyze
            // 
            this.btnAnalyze.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
            this.btnAnalyze.Location = new System.Drawing.Point(3, 3);
            this.btnAnalyze.Name = "btnAnalyze";
            this.btnAnalyze.Size = new System.Drawing.Size(56, 20);
            this.btnAnalyze.TabIndex = 9;
            this.btnAnalyze.Text = "Analyze";
            this.btnAnalyze.Click += new System.EventHandler(this.btnAnalyze_Click);
            // 
            // btnPrint
            // 
            this.btnPrint.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
            this.btnPrint.Location = new System.Drawing.Point(189, 3);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new System.Drawing.Size(56, 20);
            this.btnPrint.TabIndex = 6;
            this.btnPrint.Text = "Print";
            this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
            // 
            // pnlHrtTitle
            // 
            this.pnlHrtTitle.BackColor = System.Drawing.Color.Blue;
            this.pnlHrtTitle.Controls.Add(this.lblHrtTitle);
            this.pnlHrtTitle.Location = new System.Drawing.Point(0, 0);
            this.pnlHrtTitle.Name = "pnlHrtTitle";
            this.pnlHrtTitle.Size = new System.Drawing.Size(322, 16);
            // 
            // lblHrtTitle
            // 
            this.lblHrtTitle.BackColor = System.Drawing.Color.Blue;
            this.lblHrtTitle.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold);
            this.lblHrtTitle.ForeColor = System.Drawing.Color.White;
            this.lblHrtTitle.Location = new System.Drawing.Point(2, 0);
            this.lblHrtTitle.Name = "lblHrtTitle";
            this.lblHrtTitle.Size = new System.Drawing.Size(296, 16);
            this.lblHrtTitle.Text = "Heat Run Test";
            // 
            // pnlSplash
            // 
            this.pnlSplash.BackColor = System.Drawing.Color.Silver;
            this.pnlSplash.Controls.Add(this.lblWait);
            this.pnlSplash.Controls.Add(this.picSplash);
            this.pnlSplash.Controls.Add(this.lblSplash);
            this.pnlSplash.Location = new System.Drawing.Point(52, 27);
            this.pnlSplash.Name = "pnlSplash";
            this.pnlSplash.Size = new System.Drawing.Size(246, 95);
            this.pnlSplash.Visible = false;
            // 
            // lblWait
            // 
            this.lblWait.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.lblWait.Location = new System.Drawing.Point(102, 28);
            this.lblWait.Name = "lblWait";
            this.lblWait.Size = new System.Drawing.Size(120, 20);
            this.lblWait.Text = "Please wait";
            // 
            // picSplash
            // 
            this.picSplash.Location = new System.Drawing.Point(14, 28);
            this.picSplash.Name = "picSplash";
            this.picSplash.Size = new System.Drawing.Size(56, 50);
            // 
            // lblSplash
            // 
            this.lblSplash.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.lblSplash.Location = new System.Drawing.Point(102, 58);
            this.lblSplash.Name = "lblSplash";
            this.lblSplash.Size = new System.Drawing.Size(120, 20);
            this.lblSplash.Text = "Calculation ...";
            // 
            // pnlChart
            // 
            this.pnlChart.BackColor = System.Drawing.Color.White;
            this.pnlChart.Controls.Add(this.pnlSplash);
            this.pnlChart.Location = new System.Drawing.Point(0, 65);
            this.pnlChart.Name = "pnlChart";
            this.pnlChart.Size = new System.Drawing.Size(322, 147);
            // 
            // pnlAnalysis
            // 
            this.pnlAnalysis.BackColor = System.Drawing.Color.Blue;
            this.pnlAnalysis.Controls.Add(this.lblAnalysis);
            this.pnlAnalysis.Location = new System.Drawing.Point(0, 49);
            this.pnlAnalysis.Name = "pnlAnalysis";
            this.pnlAnalysis.Size = new System.Drawing.Size(322, 16);
            // 
            // lblAnalysis
            // 
            this.lblAnalysis.BackColor = System.Drawing.Color.Blue;
            this.lblAnalysis.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
            this.lblAnalysis.ForeColor = System.Drawing.Color.White;
            this.lblAnalysis.Location = new System.Drawing.Point(2, 0);
            this.lblAnalysis.Name = "lblAnalysis";
            this.lblAnalysis.Size = new System.Drawing.Size(316, 16);
            this.lblAnalysis.Text = "Analysis";
            // 
            // pnlCmdButtons
            // 
            this.pnlCmdButtons.BackColor = System.Drawing.Color.Silver;
            this.pnlCmdButtons.Controls.Add(this.btnOK);
            this.pnlCmdButtons.Controls.Add(this.btnAnalyze);
            this.pnlCmdButtons.Controls.Add(this.btnSaveUSB);
            this.pnlCmdButtons.Controls.Add(this.btnPrint);
            this.pnlCmdButtons.Location = new System.Drawing.Point(0, 209);
            this.pnlCmdButtons.Name = "pnlCmdButtons";
            this.pnlCmdButtons.Size = new System.Drawing.Size(320, 31);
            // 
            // HrtProfil
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(322, 240);
            this.Controls.Add(this.pnlCmdButtons);
            this.Controls.Add(this.pnlChart);
            this.Controls.Add(this.pnlAnalysis);
            this.Controls.Add(this.pnlHrtTitle);
            this.Controls.Add(this.pnlHRTExtrap);
            this.Font = new System.Drawing.Font("Arial", 8F, System.Drawing.FontStyle.Regular);
            this.FullScreen = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "HrtProfil";
            this.Text = "Heat Run Test";
            this.Load += new System.EventHandler(this.HRT_Load);
            this.pnlHRTExtrap.ResumeLayout(false);
            this.pnlHrtTitle.ResumeLayout(false);
            this.pnlSplash.ResumeLayout(false);
            this.pnlChart.ResumeLayout(false);
            this.pnlAnalysis.ResumeLayout(false);
            this.pnlCmdButtons.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

    }
}
