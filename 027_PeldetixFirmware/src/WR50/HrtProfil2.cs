/*
 * Displays heat-run or tap measurements as a chart and fits an approximation curve to them. On
 * Load, PrepareData turns each BezWRResultRow into an HRTCalc.MeasurementData, binds the list to
 * comboBox1 and draws the selected row. In Time mode the chart shows either resistance (Rx) or
 * temperature curves (Tx). The setup dialog run by btnAnalyze_Click sets the fit options and calls
 * AnalyzeMeasurements. AnalyzeMeasurements fits deltaTempWind with linear regression or
 * Levenberg-Marquardt and stores the result in Approx through SolutionAppR, SolutionAppT or
 * NoSolution. The static AnalyzeData runs the same fit without the UI, and btnOK_Click writes the
 * fit settings back to the taps and to Config.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using System.IO;
using System.Xml.Serialization;
using Peldetix.DataAdapter;
using Peldetix.Library.CE.Controls.ChartControl;
using Peldetix.Firmware.WR50.HRTCalc;
using Peldetix.Firmware.WR.Drivers.Prt;
using Peldetix.Firmware.Drivers.Prt;
using Peldetix.Library.CE;
using Peldetix.Library.CE.Forms;
using Peldetix.Library.CE.Mathematics;
using Peldetix.Library.CE.Settings;
using Peldetix.Firmware.WR50.MeasurementData;


namespace Peldetix.Firmware.WR50
{
    public class HrtProfil2 : Peldetix.Library.CE.Forms.ExtendedForm
    {
        /// <summary>
        /// Backing field of DataDetail; it holds the list passed to the constructor, which
        /// PrepareData reads on Load.
        /// </summary>
        List<HrtProfil.BezWRResultRow> bp;
        public List<HrtProfil.BezWRResultRow> DataDetail { get { return bp; } private set { bp = value; } }
        /*--------------*/
        private Button btnOK;
        private Chart Chart;
        /// <summary>
        /// Built by PrepareData with one entry per DataDetail row and used as comboBox1's
        /// DataSource; it stays null until PrepareData runs, which btnOK_Click checks.
        /// </summary>
        private List<HRTCalc.MeasurementData> DataRows;
        private Transformer ActTrafo;
        private Config _cfg;
        private Button btnShowR;
        private Panel pnlHRTExtrap;

        private Panel pnlHrtTitle;
        private Label lblHrtTitle;
        private Panel pnlSplash;
        private Label lblSplash;
        private PictureBox picSplash;
        private Label lblWait;
        private Button btnPrint;
        private Label lblSelect;
        private ComboBox comboBox1;
        private Button btnHRT;
        /// <summary>
        /// Filled by DrawChartTime from the short formula string of the shown row and handed to the
        /// printer and PDF export.
        /// </summary>
        private string[] HRTPrtInfo;
        /// <summary>
        /// Set after a successful analysis; ShowDialog turns it into DialogResult.Yes.
        /// </summary>
        private bool bDataChanged;
        private Peldetix.Firmware.WR50.HRTCalc.ParameterType ParaType;
        private Button btnShowT;
        /// <summary>
        /// The row selected in comboBox1; it is null when nothing is selected, for example after
        /// PrepareData cleared the DataSource for an empty list.
        /// </summary>
        HRTCalc.MeasurementData ActDataRow { get { return (HRTCalc.MeasurementData)comboBox1.SelectedItem; } }
        /*--------------*/

		public HrtProfil2(Transformer trafo, List<HrtProfil.BezWRResultRow> Daten, ParameterType ParaType)
        {
            DataDetail = Daten;
            ActTrafo = trafo;
            this.ParaType = ParaType;

            _cfg = Config.GetInstance;

            // Must run before any line below, because the panels, labels and buttons they use are
            // created here.
            InitializeComponent();

            pnlAnalysis.BackColor = pnlHrtTitle.BackColor = lblHrtTitle.BackColor = lblAnalysis.BackColor = _cfg.ColorHeader.Value;
            lblAnalysis.ForeColor = lblHrtTitle.ForeColor = _cfg.ColorHeaderText.Value;
            pnlChart.BackColor = Color.White;

            btnOK.Text									= ResWR.MainRes.HRT_Form_btnOK;
            btnPrint.Text								= ResWR.MainRes.HRT_Form_btnPrint + "..";
            btnSaveUSB.Text								= ResWR.MainRes.HRT_Form_btnSaveUSB;
            lblAnalysis.Text							= ResWR.MainRes.HRT_Form_lblAnalysis;
            lblSplash.Text								= ResWR.MainRes.HRT_Form_lblSplash;
            lblWait.Text								= ResWR.MainRes.HRT_Form_lblWait;

			// Creates the chart sized from pnlChart, so it can only follow InitializeComponent.
			InitializeForm();

            Peldetix.Library.CE.Controls.CmdButton.SetCmdButtons(pnlCmdButtons, new Button[] {btnShowT, btnHRT, btnPrint, btnSaveUSB, btnOK },
                                    new string[] { "Show θ", "HRT Setup", ResWR.MainRes.HRT_Form_btnPrint + "..", ResWR.MainRes.HRT_Form_btnSaveUSB, TR.Res.MainRes.MB_btnEsc });
            // Gives btnShowR the first slot, the same one btnShowT takes in the call above;
            // ModeShowR keeps only one of the two visible.
            Peldetix.Library.CE.Controls.CmdButton.SetCmdButtons(pnlCmdButtons, new Button[] { btnShowR, null, null, null, null },
                                    new string[] { "Show R", null, null, null, null });

			// Hides btnShowR and shows btnShowT, which matches the Rx show mode that PrepareData
			// gives every row.
			ModeShowR						= true;
            lblSelect.Text                  = TR.Res.MainRes.MB_btnSelect;

            // This runs after ModeShowR, so the hiding done here wins. Tap mode keeps only Print
            // and Close; without a Heat_Run_Test license only Show R and Save are hidden.
            if (ParaType == ParameterType.Tap)
            {
                btnShowR.Visible            = false;
                btnShowT.Visible            = false;
                btnHRT.Visible              = false;
                btnSaveUSB.Visible          = false;
                lblHrtTitle.Text            = "Diagramm f(Tap)";
            }
            else if (RentTime.GetInstance().IsValidLicense(RentTimeOption.Heat_Run_Test))
            {
                lblHrtTitle.Text            = ResWR.MainRes.HRT_Form_lblHrtTitle;
            }
            else 
            {
                btnShowR.Visible            = false;
                btnSaveUSB.Visible          = false;
                lblHrtTitle.Text            = "Diagramm f(Time)";
            }
		}

        private void InitializeForm()
		{
            InitializeChart();
        }

        private void InitializeChart()
        {
			// The chart is built in code rather than in InitializeComponent; Y limits stay 0 until
			// a Draw method calls ScaleYAxis.
			Chart						= new Chart();

			Chart.AxisLineColor			= System.Drawing.Color.Black;
			Chart.BackColor				= System.Drawing.Color.White;
			Chart.BorderColor			= System.Drawing.Color.Black;
			Chart.ChartBackColor		= System.Drawing.Color.White;
			Chart.DrawScatterLine		= true;
			Chart.Filled				= false;
			Chart.LegendBackColor		= System.Drawing.Color.White;
            Chart.LegendFont			= new System.Drawing.Font("Arial", 7F, System.Drawing.FontStyle.Bold);
			Chart.LegendItemWidth		= 0;
			Chart.LegendPosition		= Position.None;
			Chart.Location				= new System.Drawing.Point(8, 8);
			Chart.ScaleLineColor		= System.Drawing.Color.Gray;
			Chart.ShowBorder			= false;
			Chart.ShowLegend			= false;
			Chart.ShowPopUp				= false;
			Chart.ShowXYAxis			= true;
			// Leaves an 8 pixel margin on every side, matching Location (8, 8).
			Chart.Size					= new System.Drawing.Size(pnlChart.Width - 16, pnlChart.Height - 16);
            Chart.XAxisFont				= new System.Drawing.Font("Arial", 7F, System.Drawing.FontStyle.Regular);
            Chart.YAxisFont				= new System.Drawing.Font("Arial", 7F, System.Drawing.FontStyle.Regular);
			Chart.YAxisMax				= 0F;
			Chart.YAxisMin				= 0F;
			Chart.YAxisPrecision		= 1;
			Chart.YScaleIntervals		= 10F;

			pnlChart.Controls.Add(Chart);
		}

        /// <summary>
        /// Any exception thrown while preparing or drawing ends in one generic message; the form
        /// still opens.
        /// </summary>
        private void HRT_Load(object sender, EventArgs e)
        {
            try
            {
                PrepareData();
            }
            catch
            {
                MessageBox1.Show("Error in HRT");
            }
        }

        /// <summary>
        /// Each row writes its cold resistance, temperature coefficient and reference temperature
        /// back to its tap and winding system. The Config values are overwritten on each pass, so
        /// the last row's coefficient, curve type and show mode are what remain.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            Config  cfg = Config.GetInstance;
            if (DataRows != null)
            {
                foreach (HRTCalc.MeasurementData d in DataRows)
                {
                    d.Tap.Rnom                          = d.Rcold.Rcold;
                    d.Tap.WindingSystemRow.Material     = d.Rcold.Tk;
                    d.Tap.WindingSystemRow.TRef         = d.Rcold.Tref;

                    cfg.HRTTempCoeff.Value              = d.Rcold.Tk;
                    cfg.HRTTempRef.Value                = d.Rcold.Tref;

                    cfg.HRTCurveType.Value              = (int)d.Fit.curveType;
                    cfg.HRTShowMode.Value               = (int)d.Fit.ShowMode;
                }
            }
            Close();
        }

        /// <summary>
        /// Analysiert eine einzelnen Kanal eines Messprotokolls.
        /// </summary>
        /// <param name="Daten">Messdaten (List der HRT-Messdaten</param>
        /// <param name="_ActCh">Kanal</param>
        /// <param name="_ctype">Analyse-Modell (exp oder beliebig)</param>
        /// <param name="_R0">Bezugswiderstand bei Raumtemp.</param>
        /// <param name="_TCMat">Temperaturkoeffizient</param>
        /// <param name="_Tref">Bezugstemperatur für _R0</param>
        public static string AnalyzeData(List<List<TrafoProfilStructure.WRResultsRow>> Daten, int _ActCh, CurveType _ctype, HRTMode _rxtx, float _R0, float _TCMat, float _Tref)
        {
            // Only channels below 3 are analysed; a larger channel returns "?" at once.
            if (_ActCh >= 3)
                return "?";

            String strHeaderRow = string.Empty;

            Config cfg = Config.GetInstance;
            List<TrafoProfilStructure.WRResultsRow> da = null;
            // Keeps the last inner list whose first row has the wanted channel; an empty inner
            // list would throw on d[0].
            foreach (List<TrafoProfilStructure.WRResultsRow> d in Daten)
            {
                if (d[0].Ch == _ActCh)
                    da = d;
            }

            if (da == null)
                return "?";

            {
                HRTCalc.MeasurementData Data = new HRTCalc.MeasurementData();
                // Filled as Time data, so AnalyzeMeasurements does not stop at its Tap check.
                Data.Fill(da, ParameterType.Time);

                if (Data.Rcold.Tk == 0)
                {
                    Data.Rcold.Tk = cfg.HRTTempCoeff.Value;
                    Data.Rcold.Tref = cfg.HRTTempRef.Value;
                }

                // The arguments replace the cold resistance, coefficient and reference values that
                // Fill produced.
                Data.Rcold.Rcold            = _R0;
                Data.Rcold.Tk               = _TCMat;
                Data.Rcold.Tref             = _Tref;

				Data.Fit.curveType          = _ctype;
				Data.Fit.ShowMode           = _rxtx;
				Data.Fit.ShowInfo           = false;
				
                // A failure in the fit or in reading the header date is swallowed. The line is
                // still returned, with an empty date field and whatever Approx holds.
                try
                {
                    AnalyzeMeasurements(Data, Data.Fit.curveType);

                    // The date comes from the first list in Daten, not necessarily the list of the
                    // analysed channel.
                    DateTime testdate = Daten[0][0].WRHeaderRow.HeaderId;
                    strHeaderRow = testdate.ToString();
                }
                catch
                {
                }
                {
					// Flattens the parameter text into one comma-separated field. For example "a =
					// 5 °\nb = ∞" becomes "a=5,b=inv": newlines turn into commas, spaces are
					// dropped, ∞ becomes "inv" and ° is removed.
					string strApp = HrtParameter.MakeString(Data).Replace("\n", ",").Replace(" ", "").Replace("∞", "inv").Replace("°", "");
                    // Output shape: date, channel, curve type name, then the flattened parameters.
                    return string.Format("{0},{1},{2},{3}", strHeaderRow, _ActCh, Data.Fit.curveType.ToString(), strApp);
                }
            }
        }
            
        private static void AnalyzeMeasurements(HRTCalc.MeasurementData _Data, CurveType ct)
        {
            // Tap data is never fitted, and Approx keeps its previous content.
            if (_Data.ParaType == ParameterType.Tap)
            {
                return;
            }
            // With no time points there is nothing to fit; the user is told and Approx is left as
            // it was.
            if (_Data.Time.Length == 0)
            {
                MessageBox1.Show(ResWR.MainRes.HRT_NoDetails, ResWR.MainRes.HRT_NoDetailsTitle);
                return;
            }

            // The oil curve for this model; Find yields null when no curve has this type, and that
            // null is passed on to Calc_TempOil.
            CurveOil oil = CurveOilGroup.AllCurves.Find(c => c.curveType == ct); 
            LevenbergMarquardt LM = new LevenbergMarquardt();

            // The first switch only picks the curve class. None clears the approximation and
            // returns before any temperature is computed; an unknown type throws.
            switch (ct)
            {
            case CurveType.None:
                LM.curve        = new LevenbergMarquardt.CurveLinear();
                NoSolution(_Data, LM, true);

                _Data.TempWind_Approx       = null;
                _Data.TempWind_Approx_mm    = new MinMax();
                _Data.TempOil_mm            = new MinMax();
                return;

            case CurveType.Linear_:
                LM.curve        = new LevenbergMarquardt.CurveLinear();
                break;

            case CurveType.Exp_:
                LM.curve        = new LevenbergMarquardt.Curve();
                break;

            case CurveType.W_Exp__O_const:
            case CurveType.W_Exp__O_lin:
            case CurveType.W_Exp__O_exp:
            case CurveType.T_meas_T1:
            case CurveType.T_meas_T2:
            case CurveType.T_meas_T1_T2:
                LM.curve        = new LevenbergMarquardt.Curve();
                break;

            default:
                throw new NotImplementedException("HRT");
            }

            // Order matters: the oil temperature and the measured winding temperature feed
            // deltaTempWind, which is the series that gets fitted.
            HrtProfil2Calc.Calc_TempOil(_Data, oil);
            HrtProfil2Calc.Calc_TempWindigMeas(_Data);
            HrtProfil2Calc.Calc_deltaTempWind(_Data);

            // A progress callback that keeps the UI pumping messages while lm_minimize_der
            // iterates.
            LM.Print = new PrintOutSleep();

            // Die 'SkipPoints' dürfen nicht zur Analyse herangezogen werden.
            for (int i = 0; i < _Data.SkipPoints; i++)
            {
                // Index 0 is never marked; with SkipPoints = 2, indexes 1 and 2 become NaN.
                _Data.deltaTempWind[i + 1] = float.NaN;
            }

            // Kopiert ausschliesslich die deltaTempWind aus dem Array (ohne Null), Achse ist time; für flt
            LineareRegression_flt.CpyWithoutZero(_Data.Time, _Data.deltaTempWind, out LM.curve.t_n, out LM.curve.y_n);

            switch (ct)
            {
            // A plain regression supplies the parameters; Levenberg-Marquardt is not run and
            // LM.info is not checked.
            case CurveType.Linear_:
                    LineareRegression r = new LineareRegression(LM.curve.t_n, LM.curve.y_n);
                    LM.curve.Para[0]    = r.a;
                    LM.curve.Para[1]    = r.b;
                    SolutionAppR(_Data, LM);
                break;

            case CurveType.Exp_:
                    // Start values come from the first kept point; with y_n[0] = 50 they are 10,
                    // -0.01 and 45. An empty y_n throws here.
                    LM.curve.Para[0]    = LM.curve.y_n[0] * 0.2;
                    LM.curve.Para[1]    = -0.01;
                    LM.curve.Para[2]    = LM.curve.y_n[0] * 0.9;
                    LM.curve.m_dat      = LM.curve.t_n.Length;
                    LM.curve.n_par      = LM.curve.Ordnung;
                    LM.lm_minimize_der();
                    StandardSolution(_Data, LM, new delSol(SolutionAppR));
                break;

            case CurveType.W_Exp__O_const:
            case CurveType.W_Exp__O_lin:
            case CurveType.W_Exp__O_exp:
            case CurveType.T_meas_T1:
            case CurveType.T_meas_T2:
            case CurveType.T_meas_T1_T2:
                    // -0.0033333333333333335 equals -1/300, so b below starts at 300.
                    LM.curve.Para[0]= 5;
                    LM.curve.Para[1]= -0.0033333333333333335;
                    LM.curve.m_dat  = LM.curve.t_n.Length;
                    LM.curve.n_par  = LM.curve.Ordnung;
                    LM.lm_minimize_der();
					{ 
						// b = -1/Para[1]: Para[1] = -0.001 gives b = 1000, which is accepted,
						// while -0.0002 gives 5000 and any positive Para[1] gives a negative b,
						// both rejected. a must stay within 0..120.
						double a= LM.curve.Para[0];
						double b= -1.0 / LM.curve.Para[1];
						bool invalid = false;
						invalid |= a > 120 || a < 0;
						invalid |= b < 0 || b > 3600;
						// Info 0 passes this check, but StandardSolution still rejects it.
						invalid |= LM.info < 0 || LM.info > 4;
						// When the fit is rejected, a linear regression over the same points
						// replaces it; info is forced to 1 so that StandardSolution accepts the
						// fallback.
						if (invalid)
						{
							double[] x = LM.curve.t_n;
							double[] y = LM.curve.y_n;

							LineareRegression r2= new LineareRegression(x, y);
							LM.curve		= new LevenbergMarquardt.CurveLinear();
							LM.curve.Para[0]= r2.a;
							LM.curve.Para[1]= r2.b;
							LM.curve.t_n	= x;
							LM.curve.y_n	= y;
							LM.curve.m_dat	= LM.curve.t_n.Length;
							LM.curve.n_par	= 2;
							LM.info	= 1;
						}
					}
               StandardSolution(_Data, LM, new delSol(SolutionAppT));
				break;

			default:
				throw new NotImplementedException("Model ?");
			}
        }
        
		/// <summary>
        /// Korrigiert erneut die Stützpunkte falls zu stark abweichen und berechnet erneut die Lösung.
        /// </summary>
        /// <param name="_Data">Messdaten mit dem die Beispiele auch korrigiert werden.</param>.
        /// <param name="LM">Ein Lösungsvorschlag</param>.
        private static void Ausreiser(HRTCalc.MeasurementData _Data, LevenbergMarquardt LM, CurveType ct)
        {
            bool bChange = false;
            // Prüfen, ob die Messdaten innerhalb einer zulätigen Abweichung zwischen den ausgewerteten Temperaturen TwindApp und TwindMeas liegen.
            for (int i = 0; i < _Data.deltaTempWind.Length - 1; i++)
            {
                float afunc = (float)LM.curve.Fx(_Data.Time[i]);
                float v = afunc - _Data.deltaTempWind[i];
                if (Math.Abs(v) >= 0.4f)
                {
                    _Data.deltaTempWind[i] = float.NaN;
                    bChange = true;
                }
            }

            if (bChange)
            {
                // LM-Solution erneut berechnen.
                // Kopiert ausschliesslich die deltaTempWind aus dem Array (ohne Null), Achse ist time; für flt
                LineareRegression_flt.CpyWithoutZero(_Data.Time, _Data.deltaTempWind, out LM.curve.t_n, out LM.curve.y_n);
                LM.curve.m_dat = LM.curve.t_n.Length;
                LM.lm_minimize_der();
            }
        }

        /// <summary>
        /// LM.info values 1 to 4 count as a converged fit; any other value leads to NoSolution with
        /// the no-solution text.
        /// </summary>
        private static void StandardSolution(HRTCalc.MeasurementData _Data, LevenbergMarquardt LM, delSol Solution) 
        {
            if (LM.info >= 1 && LM.info <= 4)
            {
                Solution.Invoke(_Data, LM);
            }
            else
            { 
                NoSolution(_Data, LM, false);
            }
        }

        /// <summary>
        /// Shared signature of SolutionAppR and SolutionAppT, so that StandardSolution can call
        /// either.
        /// </summary>
        private delegate void delSol(HRTCalc.MeasurementData _Data, LevenbergMarquardt LM);

        private static void SolutionAppR(HRTCalc.MeasurementData _Data, LevenbergMarquardt LM)
        {
            float v0            = (float)LM.curve.Fx(0);
            float v1            = _Data.deltaTempWind[0]; // kein Fx
		    // Plausibility check against the first measured value. Fx(0) = 12 against 10 gives
		    // 1.2, which is accepted; 120 against 10 gives 12, which is rejected. Negative ratios
		    // also fail, and a zero measured value with a nonzero Fx(0) gives an infinite ratio,
		    // which is rejected.
		    float diff_faktor   = v0 / v1;
            if (diff_faktor > 10 || diff_faktor < 0.1)
            {
                NoSolution(_Data, LM, false);
                return;
                
            }
            _Data.Approx.curve  = LM.curve;
            _Data.Approx.Valid  = true;
            _Data.Approx.Y_t0   = v0;
            // Also stores the unit and scale factor that the R chart uses to convert values.
            _Data.Approx.strY_t0= FormatYNumbers(_Data, (float)_Data.Approx.Y_t0, out _Data.Approx.cUnit, out _Data.Approx.dFactor);

            // Widens the measured resistance range to include the extrapolated start value, so the
            // R axis also shows Fx(0).
            _Data.Approx.mmRapp.MinVal = Math.Min(_Data.Approx.mmR.MinVal, v0);
            _Data.Approx.mmRapp.MaxVal = Math.Max(_Data.Approx.mmR.MaxVal, v0);

            double[] appR  = new double[LM.curve.t_n.Length];

            for (int i = 0; i < appR.Length; i++)
            {
                appR[i] = LM.curve.Fx(LM.curve.t_n[i]);
            }

            // Correlation between fitted and measured values at the fitted points only.
            _Data.Approx.Cor  = Statistics.Kor(appR, _Data.Approx.curve.y_n);
        }

        /// <summary>
        /// Unlike SolutionAppR there is no plausibility check and no start value text.
        /// </summary>
        private static void SolutionAppT(HRTCalc.MeasurementData _Data, LevenbergMarquardt LM)
        {
			_Data.Approx.curve		= LM.curve;
            _Data.Approx.Valid		= true;
			_Data.Approx.strY_t0	= "";
            double[] appT			= new double[LM.curve.t_n.Length];

            for (int i = 0; i < appT.Length; i++)
            {
                appT[i] = LM.curve.Fx(LM.curve.t_n[i]);
            }

            _Data.Approx.Cor		= Statistics.Kor(appT, _Data.Approx.curve.y_n);

			// Start uses the first delta plus the last oil temperature; end uses the last delta
			// plus the oil curve evaluated at 0.
			float t_start_app	= _Data.deltaTempWind[0] + (float)_Data.TempOil[_Data.TempOil.Length - 1];
			float t_end_app		= _Data.deltaTempWind[_Data.deltaTempWind.Length - 1] + (float)_Data.Fit.Oil.CalcTemp(0);

            _Data.Approx.mmTemp = new MinMax(t_start_app, t_end_app);
            // Max and Min are assigned by position (time 0 and last fitted time) and not compared
            // with each other.
            _Data.Approx.mmTempApp.MaxVal = (float)(LM.curve.Fx(0) + _Data.TempOil[0]);
            _Data.Approx.mmTempApp.MinVal = (float)(LM.curve.Fx(LM.curve.t_n[LM.curve.t_n.Length - 1]) + _Data.TempOil[_Data.TempOil.Length - 1]);
        }

        /// <summary>
        /// Approx.curve is the same object as LM.curve, so zeroing the parameters here also zeroes
        /// LM's. NoModel = true leaves the status text empty, false shows the no-solution text.
        /// </summary>
        private static void NoSolution(HRTCalc.MeasurementData _Data, LevenbergMarquardt LM, bool NoModel)
        {
            _Data.Approx.curve					= LM.curve;
 
            _Data.Approx.Valid					= false;
            _Data.Approx.cUnit					= ' ';
            _Data.Approx.dFactor				= 1;
            _Data.Approx.Y_t0					= 0;
            _Data.Approx.strY_t0				= NoModel ? "" : ResWR.MainRes.HRT_NoSolutionFound;
 
            _Data.Approx.curve.Para[0]          = 0;
            _Data.Approx.curve.Para[1]          = 0;
            _Data.Approx.curve.Para[2]          = 0;

            // The unit and factor are still derived from the first measured resistance, so the R
            // chart can be scaled without a fit.
            FormatYNumbers(_Data, (float)_Data.RWindMeas[0], out _Data.Approx.cUnit, out _Data.Approx.dFactor);

            // Without a fit, the plotted range falls back to the measured resistance range.
            _Data.Approx.mmRapp = new MinMax(_Data.Approx.mmR);
            _Data.Approx.strFormula				= "";
        }

        private static string FormatYNumbers(HRTCalc.MeasurementData _Data, float Val, out char Unit, out float Fak)
        {
            Config cfg = Config.GetInstance;
            // Unit and factor are read from the shared formatter after formatting Val for fRange.
            // Callers plot values times 1/Fak, so with Fak = 1000 a value of 2500 is shown as 2.5.
            string strY = cfg.Format.FormatResult(1, Val, _Data.fRange).Trim();
            Unit = cfg.Format.GetUnit();
            Fak = cfg.Format.GetFactor();
            return strY;
        }

        /// <summary>
        /// Normalises the span into 10..100 by powers of ten, picks 2, 5 or 10 from that, and
        /// scales back. Example: 20.1..23.7 has span 3.6, normalised to 36 with factor 0.1, so step
        /// 5 becomes 0.5 and the precision is 2. A zero span stays 0, gives step 0.02, and then
        /// hits the max == min case.
        /// </summary>
        private void ScaleYAxis(float Max, float Min, float MinStep)
        { 
            float span, max, min, factor;
            float step;
            float stepMax = Math.Abs(Max - Min);

            span = Max - Min;
            max = Max;
            min = Min;
            factor = 1;

            for (int i = 0; i < 2; i++)
            {
                if (stepMax < 10)
                {
                    stepMax *= 10;
                    factor *= 0.1f;
                }
            }
            for (int i = 0; i < 5; i++)
            {
                if (stepMax > 100)
                {
                    stepMax *= 0.1f;
                    factor *= 10;
                }
            }
            if (stepMax <= 20)
            {
                step = 2;
            }
            else if (stepMax <= 50)
            {
                step = 5;
            }
            else
            {
                step = 10;
            }
            step *= factor;
            // Keeps the grid at least 50 times the smallest step; a resolution of 0.001 allows no
            // step below 0.05.
            step = Math.Max(step, MinStep * 50);

            max = Misc.RoundUp(Max, step);
            min = Misc.RoundDn(Min, step);

            // Flat data rounds to equal limits; moving min down by one step keeps the range
            // nonzero.
            if (max == min)
            {
                min -= step;
            }

            if (step < 0.01)
            {
                Chart.YAxisPrecision = 4;
            }
            else if (step < 0.1)
            {
                Chart.YAxisPrecision = 3;
            }
            else if (step < 1)
            {
                Chart.YAxisPrecision = 2;
            }
            else if (step < 10)
            {
                Chart.YAxisPrecision = 1;
            }
            else
            {
                Chart.YAxisPrecision = 0;
            }

            Chart.YAxisMax = max;
            Chart.YAxisMin = min;
            Chart.YAxisMax = max;
            Chart.YAxisMin = min;

            Chart.YScaleIntervals = step;
        }

        /// <summary>
        /// The base result is discarded: Yes means at least one analysis succeeded, otherwise OK.
        /// This applies only when the call is made through an HrtProfil2 reference.
        /// </summary>
        public DialogResult ShowDialog()
        {
            base.ShowDialog();

            if (bDataChanged)
                return DialogResult.Yes;
            else
                return DialogResult.OK;
        }

        private string PathUSBExportReport { get { return Path.Combine(BaseBoards.ActualBoard.GetBoard.PathUSBKey, @"Peldetix\Reports"); } }

        private void btnSaveUSB_Click(object sender, EventArgs e)
        {
            if (ActDataRow == null) return;
            // Every row's full formula is joined into the selected row's header Remarks, which
            // PrepareData reads back per channel.
            StringBuilder sb = new StringBuilder();
            foreach (HRTCalc.MeasurementData d in DataRows)
            {
                sb.Append(d.Approx.strFormula);
            }
            ActDataRow.WRHeaderRow.Remarks = sb.ToString();

            CurveOil c = CurveOilGroup.AllCurves.Find(x => x.curveType == ActDataRow.Fit.curveType);
            string strOil = "x";
            if (c != null)
                strOil = c.FileNameAbb;

            string strFilename = ActTrafo.GetMeasurementFileSRC(ActDataRow.WRHeaderRow).Replace(".xml", "_");
            // Example: channel 1 in Rx mode with no matching oil curve gives the measurement file
            // name with ".xml" replaced by "_", followed by "1Rx.gif".
            strFilename += string.Format("{0}{1}{2}.gif", ActDataRow.Ch, ActDataRow.Fit.ShowMode == HRTMode.Rx ? "R" : "T", strOil);

            // The buttons are hidden and the background turned white so that the screen capture
            // shows only the form content; DoEvents repaints before capturing.
            pnlCmdButtons.Enabled = false;
            pnlCmdButtons.Visible = false;
            BackColor = Color.White;
            Application.DoEvents();

            try
            {
                try
                {
                    // Delete old Files
                    if (File.Exists(strFilename))
                        FileSystem.FileDelete(strFilename);

                    // Up to three capture attempts. The first capture that does not throw returns,
                    // even if the USB copy then failed; the finally block restores the buttons in
                    // every case.
                    for (int i = 0; i < 3; i++)
                    {
                        try
                        {
                            SnapScreen snap = new SnapScreen();
                            snap.SnapScreenFile(strFilename, System.Drawing.Imaging.ImageFormat.Gif);
                            if (Directory.Exists(BaseBoards.ActualBoard.GetBoard.PathUSBKey))
                            {
                                try
                                {
                                    string path_Data = Path.Combine(BaseBoards.ActualBoard.GetBoard.PathUSBKey, @"Peldetix\Data");
                                    // Target folder: the USB key's Data folder, plus a subfolder
                                    // named after the directory that holds the GIF.
                                    path_Data = Path.Combine(path_Data, Path.GetFileName(Path.GetDirectoryName(strFilename)));

                                    if (FileSystem.CheckAndCreateTransformerFolder(path_Data))
                                    {
                                        string trgFile = Path.Combine(path_Data, Path.GetFileName(strFilename));
                                        // The copy is skipped when the GIF was already written
                                        // straight into the target folder.
                                        if (strFilename != trgFile)
                                        {
                                            FileSystem.CopyFileIfNewer(strFilename, trgFile);
                                        }
                                        StringSaver.ShowMessageSuccessfullToUSB(trgFile);
                                    }
                                }
                                catch
                                {
                                    MessageBox1.Show("Could not store the Bitmap to disk");
                                }
                            }
                            return;
                        }
                        catch
                        { 
                        }
                    }
                MessageBox1.Show("Could not store the Bitmap to disk");
                }
                catch
                {
                }
            }
            finally
            {
                pnlCmdButtons.Enabled = true;
                pnlCmdButtons.Visible = true;
            }
        }


        private void ShowSplashScreen()
        {
            ShowSplashScreen(string.Empty);
        }

        /// <summary>
        /// An empty text keeps the current label; only the panel's position and size change here,
        /// and its visibility is not touched.
        /// </summary>
        private void ShowSplashScreen(string strText)
        {
            if (strText.Length > 0)
            {
                lblSplash.Text = strText;
            }
            pnlSplash.Location = new Point(0, 0);
            pnlSplash.Size = new Size(WinCE.ScreenWidth, WinCE.ScreenHeight);
            Application.DoEvents();
        }

        private void HideSplashScreen()
        {
        }

        private void PrintToPDFFile(Transformer Transformer, TrafoProfilStructure.WRHeaderRow Header, string strHeader, string[] strInfo, TrafoProfilStructure.SetupTapsRow SetupTapRow, Bitmap Bmp1)
        {
            if (Directory.Exists(BaseBoards.ActualBoard.GetBoard.PathUSBKey))
            {
                Config cfg = Config.GetInstance;
                // The current emulation value is saved so it can be restored after the PDF print.
                int iOldUsb = cfg.Printer_USB_Emulation.Value;

                // The emulation is switched to 9 only for this print; the PDF name includes the
                // current time.
                cfg.Printer_USB_Emulation.Value = 9;
                cfg.Printer_PDF_OutFileName.Value = Path.Combine(PathUSBExportReport, "TestReport_WR_" + DateTime.Now.ToString("ddMMyy HHmmss") + ".pdf");
                FileSystem.CheckAndCreateTransformerFolder(PathUSBExportReport);

                PrinterUSB.GetInstance.Print_ProfilHeader_Diagrams(Transformer, Header, strHeader, strInfo, SetupTapRow, Bmp1, null);

                cfg.Printer_USB_Emulation.Value = iOldUsb;               
            }
            else
            {
                MessageBox2.Show(ResWR.MainRes.Result_USBDriveNotAvailableTitle, ResWR.MainRes.Result_USBDriveNotAvailable);
            }
        }

        private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Moves focus off the combo box, then redraws the chart for the newly selected row.
            btnOK.Focus();
            DrawChart(ActDataRow);
        }

        private void PrepareData()
        {
            ShowSplashScreen();

            DataRows = new List<HRTCalc.MeasurementData>();
            // An empty input leaves DataRows empty and the combo box unbound, so ActDataRow is
            // null and no chart is drawn.
            if (DataDetail.Count == 0)
            {
                comboBox1.DataSource = null;
                return;
            }

            foreach (HrtProfil.BezWRResultRow bw in DataDetail)
            {
                HRTCalc.MeasurementData d = new HRTCalc.MeasurementData();
                d.Bez = bw.Bez;
                d.Fill(bw.Daten, ParaType);                
                if (ParaType == ParameterType.Tap)
                {
                    TrafoProfilStructure.SetupTapsRow[] Taps;
                    // In Tap mode the first and last tap IDs of the winding system set the x range
                    // of DrawChartTap; an empty tap array throws.
                    Taps = ActTrafo.GetTaps(bw.Daten[0].SetupTapsRow.WindingSystemRow);

                    d.iMinTap = Taps[0].SetupTapsId;
                    d.iMaxTap = Taps[Taps.Length - 1].SetupTapsId;
                }
                DataRows.Add(d);
                // Every row starts with the curve type from Config and in resistance mode.
                d.Fit.curveType = (CurveType)_cfg.HRTCurveType.Value;
                d.Fit.ShowMode = HRTMode.Rx;

                {
					// Restores the formula that btnSaveUSB stored in the header Remarks for this
					// channel.
					d.Approx.strFormula = HrtRemarks.GetApproxStringN(d.WRHeaderRow.Remarks, d.Ch);
                    d.Approx.strFormulaShort = d.Approx.strFormula;
                }
            }
            comboBox1.DataSource = DataRows;
            // Selecting index 0 makes the first row the ActDataRow that is drawn next.
            comboBox1.SelectedIndex = 0;

            DrawChart(ActDataRow);
            HideSplashScreen();
        }

        private void DrawChart(HRTCalc.MeasurementData d)
        {
            // Any parameter type other than Time is drawn as a tap chart.
            if (ParaType == ParameterType.Time)
                DrawChartTime(d);
            else
                DrawChartTap(d);
        }

        private void DrawChartTap(HRTCalc.MeasurementData d)
        {
            if (d == null)
                return;
            // A factor of 0 means no unit has been chosen yet, so unit and factor are taken from
            // the first measured resistance.
            if (d.Approx.dFactor == 0)
                FormatYNumbers(d, d.RWindMeas[0], out d.Approx.cUnit, out d.Approx.dFactor);

            const int step= 1;
            float mul = 1 / d.Approx.dFactor;
            Chart.ClearAll();
            Series S;

            // A label-only series: one point per tap at y = 0, with no line or marker. With
            // iMinTap 3 and iMaxTap 7 there are 5 labels at x = 1..5, and XAxisMax is 6.
            S                       = new Series("", ChartType.Line);
            S.ShowXLabel            = true;
            S.SeriesScatterShape    = ScatterShape.None;
            S.ShowSeriesLine        = false;
            int count    = d.iMaxTap - d.iMinTap + 1;
            for (int i = 0; i < count; i++)
            {
                S.AddTYY(i + 1, 0, ActTrafo.GetTap(i + d.iMinTap).Bezeichnung);   
            }
            Chart.XAxisMax          = count + 1;
            Chart.AddSeries(S);


            S = new Series(d.Bez, ChartType.Line);
            S.SeriesColor = HrtProfil2Calc.GetDefaultColor(HrtProfil2Calc.CurveColor.Rmeas);

            // Points are placed at tap - iMinTap + 1, so tap 5 with iMinTap 3 lands at x = 3; NaN
            // and zero readings are skipped.
            for (int i = 0; i < d.RWindMeas.Length; i += step)
            {
                float y = d.RWindMeas[i];
                if (!float.IsNaN(y) && y != 0)
                {
                    S.AddTY(d.iTap[i] + 1 - d.iMinTap, y * mul);
                }
            }

            S.SeriesScatterShape    = ScatterShape.Circle;
            S.ScatterShapeSize      = d.RWindMeas.Length > 100 ? 2 : 4;
            S.ShowSeriesLine        = false;
            S.ShowXLabel            = false;
            Chart.AddSeries(S);

            float appMin = (float)d.Approx.mmRapp.MinVal * mul;
            float appMax = (float)d.Approx.mmRapp.MaxVal * mul;

            Chart.YAxisMax       = appMax;
            Chart.YAxisMin       = appMin;
            Chart.YAxisMax       = appMax;
            Chart.YAxisMin       = appMin;

            // The smallest allowed grid step follows the formatter's resolution, converted into
            // the display unit.
            ScaleYAxis((float)Chart.YAxisMax, (float)Chart.YAxisMin, _cfg.Format.GetResolution(d.fRange) * mul);

            // "{{0}}" stays as the chart's value placeholder and the unit character is appended
            // after a space.
            Chart.YScaleFormatString = string.Format("{{0}} {0}", d.Approx.cUnit);
            Chart.Refresh();
        }

        private void DrawChartTime(HRTCalc.MeasurementData d)
        {
            // The chart is cleared before the null check, so an empty selection leaves an empty
            // chart.
            Chart.ClearAll();

            if (d == null)
                return;


            HrtProfil2Calc.GetSeriesTimeAxis("t", d, Chart);

            HrtProfil2Calc.AddSerie(Chart, "t", d);

            if (d.Fit.ShowMode == HRTMode.Rx)
            {
                     
                // Unlike the tap chart, the unit here comes from RWindMeas[1].
                if (d.Approx.dFactor == 0)
                    FormatYNumbers(d, d.RWindMeas[1], out d.Approx.cUnit, out d.Approx.dFactor);

                HrtProfil2Calc.AddSeriesRx("Rx", d);
                HrtProfil2Calc.AddSerie(Chart, "Rx", d);

                float mul = 1 / d.Approx.dFactor;

                float appMin = (float)d.Approx.mmRapp.MinVal * mul;
                float appMax = (float)d.Approx.mmRapp.MaxVal * mul;

                Chart.YAxisMax       = appMax;
                Chart.YAxisMin       = appMin;
                Chart.YAxisMax       = appMax;
                Chart.YAxisMin       = appMin;

                ScaleYAxis((float)Chart.YAxisMax, (float)Chart.YAxisMin, _cfg.Format.GetResolution(d.fRange) * mul);

                Chart.YScaleFormatString = string.Format("{{0}} {0}", d.Approx.cUnit);
            }
            else if (d.Rcold.isInValid == false)
            {
                HrtProfil2Calc.Calc_TempWindigApprox(d);
                HrtProfil2Calc.AddSeriesTwindApprox("Twa", d);

                HrtProfil2Calc.AddSeriesOilTemp("Toil", d);

                HrtProfil2Calc.Calc_TempWindigMeas(d);
                HrtProfil2Calc.AddSeriesTempWindingMeasured("Tw", d, d.SkipPoints);
                HrtProfil2Calc.AddSeriesTempWindingMeasuredSkipped("Tws", d, d.SkipPoints);
                // The measured range is rebuilt from the measured winding temperatures on each
                // redraw, replacing the range set by SolutionAppT.
                d.Approx.mmTemp = new MinMax(d.TempWindMeas);

                HrtProfil2Calc.AddSerie(Chart, "Toil", d);
                HrtProfil2Calc.AddSerie(Chart, "Tw", d);
                HrtProfil2Calc.AddSerie(Chart, "Tws", d);
                HrtProfil2Calc.AddSerie(Chart, "Twa", d);
                MinMax minmax = new MinMax(d.Approx.mmTemp, d.Approx.mmTempApp, d.TempOil_mm);

                // Adds a 2 degree margin and clamps to -50..250; a combined range of 35..78
                // becomes 33..80.
                float Max       = Misc.LimitNumber((float)minmax.MaxVal + 2, -50, 250);
                float Min       = Misc.LimitNumber((float)minmax.MinVal - 2, -50, 250);

                Chart.YAxisMax       = Max;
                Chart.YAxisMin       = Min;
                Chart.YAxisMax       = Max;
                Chart.YAxisMin       = Min;

                ScaleYAxis(Max, Min, 0.02f);
                Chart.YScaleFormatString = string.Format("{{0}} °");
            }
            Chart.Refresh();

            // The analysis label and the print info are refreshed in every mode, from the short
            // formula.
            lblAnalysis.Text    = HrtParameter.FormatApproxStringOneLine(d.Approx.strFormulaShort);
            HRTPrtInfo          = HrtParameter.FormatApproxStringAsArray(d.Approx.strFormulaShort);
        }

        private void btnShowR_Click(object sender, EventArgs e)
        {
            ModeShowR = true;

			if (ActDataRow != null)
			{
				ActDataRow.Fit.ShowMode = HRTMode.Rx;
				DrawChart(ActDataRow);
			}
		}

        private void btnShowT_Click(object sender, EventArgs e)
        {
            ModeShowR = false;
			
			if (ActDataRow != null)
			{
				// A zero cold resistance means no setup has been done, so the setup dialog opens
				// first; Tx is set even if the dialog is cancelled.
				if (ActDataRow.Rcold.Rcold == 0)
				{
					btnAnalyze_Click(sender, e);
				}
				ActDataRow.Fit.ShowMode = HRTMode.Tx;
				DrawChart(ActDataRow);
			}
        }

        /// <summary>
        /// The mode lives only in button visibility: true while btnShowR is hidden. The setter also
        /// shows btnHRT again.
        /// </summary>
        private bool ModeShowR
        {
            get { return !btnShowR.Visible; }
            set
            {
                btnShowR.Visible = !value;
                btnShowT.Visible = value;
                btnHRT.Visible = true;
            }
        }

        private void btnPrint_Click(object sender, EventArgs e)
        {
            ShowSplashScreen(ResWR.MainRes.HRT_Printing);

            btnPrint.Enabled = false;
            {
                Bitmap Bmp = Chart.GetBitmap();
                if (Bmp != null && ActDataRow != null)
                {
                    UniversalPrinter Prt = UniversalPrinter.GetInstance;

                    // Returns the chosen index: 0 prints, 1 exports a PDF, and any other value
                    // does nothing.
                    switch (PopUpButtons.ShowForm(_cfg, ResWR.MainRes2.Status_PleaseSelect, new string[] { "Print", "Export PDF" }))
                    {
                    case 0: // Print
                        // Only time data prints the header and the analysis lines; tap data passes
                        // null for both.
                        if (ActDataRow.ParaType == ParameterType.Time)
                            Prt.PrintDiagrams(ActTrafo, ActDataRow.WRHeaderRow, ActDataRow.Bez, HRTPrtInfo, ActDataRow.Tap, Bmp, null);
                        else
                            Prt.PrintDiagrams(ActTrafo, null,                   ActDataRow.Bez, null,        ActDataRow.Tap, Bmp, null);
                        break;

                    case 1: // Export PDF
                        PrintToPDFFile(ActTrafo, ActDataRow.WRHeaderRow, ActDataRow.Bez, HRTPrtInfo, ActDataRow.Tap, Bmp);
                        break;
                    }
                }
            }
            btnPrint.Enabled = true;
            HideSplashScreen();
        }

        private void btnHRT_Click(object sender, EventArgs e)
        {
            btnAnalyze_Click(sender, e);
        }

        /*-------------------------------------------------*/

        private void btnAnalyze_Click(object sender, EventArgs e)
        {
            HRTCalc.MeasurementData Data = ActDataRow;
            if (Data == null)
                return;

            using (HrtProfilSetup3 frmsetup = new HrtProfilSetup3(Data))
            {
                // btnShowR stays disabled while the dialog is open and during the analysis that
                // follows it.
                btnShowR.Enabled = false;
                frmsetup.ShowDialog();
                if (frmsetup.DialogResult == DialogResult.Cancel)
                {
                    Data.Approx.Valid   = false;
                    Data.Approx.strY_t0 = "";
                    Data.Approx.Y_t0    = 0;
                }
                else if (frmsetup.DialogResult == DialogResult.No)
                {
                }
                else if (frmsetup.DialogResult == DialogResult.OK)
                {
                    Cursor.Current = Cursors.WaitCursor;

                    try
                    {
                        AnalyzeMeasurements(Data, Data.Fit.curveType);

                        // The full formula goes into the export and the info box; the short one
                        // feeds the label and the printout.
                        Data.Approx.strFormula = HrtParameter.MakeString(Data, true, Data.Fit.ShowMode == HRTMode.Tx);
                        Data.Approx.strFormulaShort = HrtParameter.MakeString(Data);
                        bDataChanged = true;
                    }
                    catch
                    {
                        HideSplashScreen();
                        Cursor.Current = Cursors.Default;
                        MessageBox1.Show(ResWR.MainRes.HRT_NoResultsFound, ResWR.MainRes.HRT_Analyze, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                    }
                }
            }
            Cursor.Current = Cursors.Default;
            DrawChart(Data);

            // ShowInfo is set by the setup dialog; the formula box appears only for a valid fit.
            if (Data.Fit.ShowInfo && Data.Approx.Valid)
            {
                MessageBox1.Show(HrtParameter.FormatApproxStringMultiLine(Data.Approx.strFormula), ResWR.MainRes.HRT_HRTApproximation);
            }

			btnShowR.Enabled = true;
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout of a 322 by 240 full-screen form; the constructor later replaces the
        /// button texts, header colours and title set here, and the chart is added by
        /// InitializeChart.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnOK = new System.Windows.Forms.Button();
            this.pnlHRTExtrap = new System.Windows.Forms.Panel();
            this.lblSelect = new System.Windows.Forms.Label();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.btnSaveUSB = new System.Windows.Forms.Button();
            this.btnShowR = new System.Windows.Forms.Button();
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
            this.btnShowT = new System.Windows.Forms.Button();
            this.btnHRT = new System.Windows.Forms.Button();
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
            this.btnSaveUSB.Location = new System.Drawing.Point(127, 3);
            this.btnSaveUSB.Name = "btnSaveUSB";
            this.btnSaveUSB.Size = new System.Drawing.Size(56, 20);
            this.btnSaveUSB.TabIndex = 10;
            this.btnSaveUSB.Text = "Save";
            this.btnSaveUSB.Click += new System.EventHandler(this.btnSaveUSB_Click);
            // 
            // btnShowR
            // 
            this.btnShowR.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
            this.btnShowR.Location = new System.Drawing.Point(3, 3);
            this.btnShowR.Name = "btnShowR";
            this.btnShowR.Size = new System.Drawing.Size(56, 20);
            this.btnShowR.TabIndex = 9;
            this.btnShowR.Text = "Show R";
            this.btnShowR.Click += new System.EventHandler(this.btnShowR_Click);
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
            this.pnlCmdButtons.Controls.Add(this.btnShowT);
            this.pnlCmdButtons.Controls.Add(this.btnHRT);
            this.pnlCmdButtons.Controls.Add(this.btnOK);
            this.pnlCmdButtons.Controls.Add(this.btnShowR);
            this.pnlCmdButtons.Controls.Add(this.btnSaveUSB);
            this.pnlCmdButtons.Controls.Add(this.btnPrint);
            this.pnlCmdButtons.Location = new System.Drawing.Point(0, 209);
            this.pnlCmdButtons.Name = "pnlCmdButtons";
            this.pnlCmdButtons.Size = new System.Drawing.Size(320, 31);
            // 
            // btnShowT
            // 
            this.btnShowT.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
            this.btnShowT.Location = new System.Drawing.Point(4, 11);
            this.btnShowT.Name = "btnShowT";
            this.btnShowT.Size = new System.Drawing.Size(56, 20);
            this.btnShowT.TabIndex = 10;
            this.btnShowT.Text = "Show T";
            this.btnShowT.Click += new System.EventHandler(this.btnShowT_Click);
            // 
            // btnHRT
            // 
            this.btnHRT.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
            this.btnHRT.Location = new System.Drawing.Point(66, 3);
            this.btnHRT.Name = "btnHRT";
            this.btnHRT.Size = new System.Drawing.Size(56, 20);
            this.btnHRT.TabIndex = 11;
            this.btnHRT.Text = "HRT Setup";
            this.btnHRT.Click += new System.EventHandler(this.btnHRT_Click);
            // 
            // HrtProfil2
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
            this.Name = "HrtProfil2";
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


        /// <summary>
        /// A Levenberg-Marquardt progress callback that only processes pending window messages on
        /// each report.
        /// </summary>
        public class PrintOutSleep : LevenbergMarquardt.PrintOutNull
        {
            public override void Print(double[] fvec, LevenbergMarquardt.Curve curve, int iflag, int iter, int nfev)
            {
                Application.DoEvents();
            }
        }
        private Panel pnlChart;
        private Panel pnlAnalysis;
        private Label lblAnalysis;
        private Button btnSaveUSB;
        private Panel pnlCmdButtons;
    }
}
