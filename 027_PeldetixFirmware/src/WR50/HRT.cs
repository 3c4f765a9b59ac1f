/*
 * Shows a recorded heat run test as a chart per channel and fits a linear or exponential curve
 * over time to the selected channel. On load, PrepareData fills _Data from the tables, takes cold
 * resistances and fallback coefficients from Config, and draws channel 0. The Analyze button edits
 * settings in HRTSetup, reruns AnalyzeMeasurements and redraws. DrawChart shows resistance, or
 * temperature converted by Calc_Rx_to_Tx. Closing writes the settings back to Config, and the
 * static AnalyzeData runs the same fit without the form and returns one CSV line.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Drawing;
using System.IO;
using System.Drawing.Imaging;

using Peldetix.Library.CE;
using Peldetix.Library.CE.Controls.ChartControl;
using Peldetix.Library.CE.Mathematics;
using Peldetix.Library.CE.Forms;
using Peldetix.Firmware.WR50.Drivers;

namespace Peldetix.Firmware.WR50
{
	public partial class HRT : ExtendedForm
	{
		/// <summary>
		/// InitializeComponent must run before the colors and texts are set. InitializeForm sizes
		/// the chart from pnlChart, so it comes last.
		/// </summary>
		public HRT(
			System.Data.DataTable dtHeader, 
			System.Data.DataTable dtDetail, 
			string strCurrentDBF)
		{
			this.DataTableHeader = dtHeader;
			this.DataTableDetail = dtDetail;
			this.CurrentDBF = strCurrentDBF;

			Config cfg = Config.GetInstance();
			InitializeComponent();
			
			this.pnlAnalysis.BackColor = cfg.ColorHeader;
			this.pnlHrtTitle.BackColor = cfg.ColorHeader;
			this.lblHrtTitle.BackColor = cfg.ColorHeader;
			this.lblAnalysis.BackColor = cfg.ColorHeader;
			this.lblAnalysis.ForeColor = cfg.ColorHeaderText;
			this.lblHrtTitle.ForeColor = cfg.ColorHeaderText;
			this.pnlChart.BackColor = Color.White;
            this.btnOK.Text = MainRes.HRT_Form_btnOK_Text;
            this.btnPrint.Text = MainRes.HRT_Form_btnPrint_Text;
            this.btnSaveUSB.Text = MainRes.HRT_Form_btnSaveUSB_Text;
            this.lblAnalysis.Text = MainRes.HRT_Form_lblAnalysis_Text;
            this.lblHrtTitle.Text = MainRes.HRT_Form_lblHrtTitle_Text;
            this.lblSplash.Text = MainRes.HRT_Form_lblSplash_Text;
            this.lblWait.Text = MainRes.HRT_Form_lblWait_Text;

            this.InitializeForm();
		}

		private void InitializeForm()
		{
			InitializeChart();
		}

		private void InitializeChart()
		{
			// The chart is created here, not in InitializeComponent, and is inset 8 pixels on each
			// side of pnlChart; DrawChart replaces the zero Y limits.
			Chart = new Chart();

			Chart.AxisLineColor = Color.Black;
			Chart.BackColor = Color.White;
			Chart.BorderColor = Color.Black;
			Chart.ChartBackColor = Color.White;
			Chart.DrawScatterLine = true;
			Chart.Filled = false;
			Chart.LegendBackColor = Color.White;
			Chart.LegendFont = new Font("Arial", 7.0F, FontStyle.Bold);
			Chart.LegendItemWidth = 0;
			Chart.LegendPosition = Position.Left;
			Chart.Location = new Point(8, 8);
			Chart.ScaleLineColor = Color.Gray;
			Chart.ShowBorder = false;
			Chart.ShowLegend = false;
			Chart.ShowPopUp = false;
			Chart.ShowXYAxis = true;
			Chart.Size = new Size(this.pnlChart.Width-16, this.pnlChart.Height-16);
			Chart.XAxisFont = new Font("Arial", 7.0F, FontStyle.Regular);
			Chart.YAxisFont = new Font("Arial", 7.0F, FontStyle.Regular);
			Chart.YAxisMax = 0.0;
			Chart.YAxisMin = 0.0;
			Chart.YAxisPrecision = 1;
			Chart.YScaleIntervals = 10.0;

			pnlChart.Controls.Add(Chart);
		}

		/// <summary>
		/// Per-form data. Static helpers receive copies of this struct, but because Approx is an
		/// array their per-channel results land here too.
		/// </summary>
		private MeasurementData _Data;
		private void HRT_Load(object sender, EventArgs e)
		{
			try
			{
				PrepareData();
			}
			catch
			{
				// Any failure while loading leaves _Data possibly half filled, so the form is
				// closed.
				MessageBox1.Show("Error in HRT");
				Close();
			}
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			Config cfg = Config.GetInstance();
			// Only the first three channels have Config slots. The Tk, Tref, curve type and show
			// mode from this session are saved as well.
			if (_Data.Tx.Rcold.Length > 0) {
                cfg.HRTRCold1 = _Data.Tx.Rcold[0];
            }
			if(_Data.Tx.Rcold.Length >1) {
                cfg.HRTRCold2 = _Data.Tx.Rcold[1];
            }
			if(_Data.Tx.Rcold.Length > 2) {
                cfg.HRTRCold3 = _Data.Tx.Rcold[2];
            }
			cfg.HRTTempCoeff = _Data.Tx.Tk;
			cfg.HRTTempRef = _Data.Tx.Tref;
			cfg.HRTCurveType = (int)_Data.Fit.Type;
			cfg.HRTShowMode = (int)_Data.Fit.ShowMode;

			Close();
		}

		#region AnalyzeData to CSV (called from BatchAnalysis)
		/// <summary>
		/// Batch variant. It returns "?" for channel indexes 3 and up. Otherwise it fills a fresh
		/// MeasurementData, sets the given R0, Tk, Tref and curve settings, fits, and formats the
		/// result. Fit exceptions are swallowed, so the line then carries the no-solution text.
		/// Example: channel index 1 with an exponential fit gives a line starting
		/// "&lt;DBF&gt;,2,Exp,".
		/// </summary>
		public static string AnalyzeData(DataTable _dtHeader, DataTable _dtDetail, string _strCurrentDBF, int _ActCh, CurveType _ctype, HRTMode _rxtx, float _R0, float _TCMat, float _Tref)
		{
			if (_ActCh >= 3) {
                return "?";
            }
			MeasurementData _Data = new MeasurementData();
			_Data.Fill(_dtHeader, _dtDetail, _strCurrentDBF);
			Config cfg = Config.GetInstance();
			if (_Data.Tx.Tk == 0) {
				_Data.Tx.Tk = cfg.HRTTempCoeff;
				_Data.Tx.Tref = cfg.HRTTempRef;
			}
			_Data.Tx.Rcold[_ActCh] = _R0;
			_Data.Tx.Tk = _TCMat;
			_Data.Tx.Tref = _Tref;			

			_Data.Fit.Type = _ctype;
			_Data.Fit.ShowMode = _rxtx;
			_Data.Fit.ShowInfo = false;
			try
			{
				AnalyzeMeasurements(_Data, _Data.Fit.Type, _ActCh);
			}
			catch { /*NOP*/ }
			// The formula lines become comma-separated fields: line breaks turn into commas,
			// spaces are removed, ∞ becomes "inv" and the degree sign is dropped, e.g. "tau=
			// 1.67min" becomes "tau=1.67min".
			string txt = ShowFormula(_Data, _ActCh).Replace("\n", ",").Replace(" ","").Replace("∞", "inv").Replace("°", "");
			return string.Format("{0},{1},{2},{3}",
								_strCurrentDBF,
								_ActCh + 1,
								_Data.Fit.Type.ToString(),
								txt);
		}
		#endregion

		private void btnAnalyze_Click(object sender, EventArgs e)
		{
			int ch = this.GetSelectedChannel();

            // The dialog's Tx and Fit values are taken back whichever button closed it.
            var frmHRTSetup = new HRTSetup(_Data.Tx, _Data.Fit);
			frmHRTSetup.ShowDialog();
			_Data.Tx = frmHRTSetup.GetDataTx();
			_Data.Fit = frmHRTSetup.GetDataCF();
			if (frmHRTSetup.DialogResult == DialogResult.Cancel)
			{   // aktuelle Analyse ungültig machen (erzwingt eine neue Analyse, falls die Form wieder geöffnet wird)
				_Data.Approx[ch].Valid = false;
				_Data.Approx[ch].dRMinA = _Data.Approx[ch].dRMin;
				_Data.Approx[ch].dRMaxA = _Data.Approx[ch].dRMax;
				_Data.Approx[ch].strRt0 = "";
				_Data.Approx[ch].dRt0 = 0.0;
			}
			// The button stays disabled until the redraw and any info box are done.
			this.btnAnalyze.Enabled = false;
			// No skips the calculation but still redraws with the new settings; only OK refits.
			if (frmHRTSetup.DialogResult != DialogResult.No)
			{
				if (frmHRTSetup.DialogResult == DialogResult.OK)
				{   // OK => neu berechnen
					Cursor.Current = Cursors.WaitCursor;
					try
					{
						AnalyzeMeasurements(_Data, _Data.Fit.Type, (byte)ch);
					}
					catch  // im Gefolge der Parameteränderung hat keine sinnvolle Berechnung stattfinden können
					{
						// ein sinnvoller Funktionswert konnte nicht berechnet werden 
						HideSplashScreen();
						Cursor.Current = Cursors.Default;
						MessageBox1.Show(
							MainRes.Hrt_NoResultsFound, 
							MainRes.Hrt_Analyze,
							MessageBoxButtons.OK,
							MessageBoxIcon.Exclamation,
							MessageBoxDefaultButton.Button1);
					}
				}
			}
			Cursor.Current = Cursors.Default;
			// Chart aktualisieren
			DrawChart(ch);
			// The formula box appears only if HRTSetup asked for it and the channel has a valid
			// fit.
			if (_Data.Fit.ShowInfo && _Data.Approx[ch].Valid)
			{
				string infotext = ShowFormula((byte)ch);
				MessageBox1.Show(infotext, MainRes.Hrt_HRTApproximation);
			}
			this.btnAnalyze.Enabled = true;
		}


		private void btnSetup_Click(object sender, EventArgs e)
		{
		}
		private void btnPrint_Click(object sender, EventArgs e)
		{
			ShowSplashScreen(MainRes.Hrt_Printing);
			this.btnPrint.Enabled = false;
			// The printout uses the chart bitmap and the selected radio button's text, which
			// DrawChart has set to the channel's result line.
			Bitmap bmp = Chart.GetBitmap();
			if (bmp != null)
			{
				UniversalPrinter up = UniversalPrinter.getInstance();
				string strChannel = string.Empty;
				switch (GetSelectedChannel())
				{
					case 0: strChannel = this.optR1.Text; break;
					case 1: strChannel = this.optR2.Text; break;
					case 2: strChannel = this.optR3.Text; break;
					default: break;
				}
				up.PrintHRT(bmp, strChannel, this.CurrentDBF);
			}
			this.btnPrint.Enabled = true;
			HideSplashScreen();
		}

		private void optRx_CheckedChanged(object sender, EventArgs e)
		{
			// CheckedChanged fires for the button losing the check and for the one gaining it;
			// each call redraws whichever channel GetSelectedChannel reports.
			this.btnOK.Focus();
			DrawChart(GetSelectedChannel());
		}



		public DataTable DataTableHeader
		{
			get { return _DataTableHeader; }
			set { _DataTableHeader = value; }
		}
		public DataTable DataTableDetail
		{
			get { return _DataTableDetail; }
			set { _DataTableDetail = value; }
		}
		public string CurrentDBF
		{
			get { return _strCurrentDBF; }
			set { _strCurrentDBF = value; }
		}
		#region private
		private DataTable _DataTableHeader;
		private DataTable _DataTableDetail;
		private string _strCurrentDBF;

		private void ShowSplashScreen()
		{
			ShowSplashScreen(string.Empty);
		}
		/// <summary>
		/// An empty text keeps the current label. The panel is stretched over the whole screen, and
		/// DoEvents lets it paint before the work starts.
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
		/// <summary>
		/// Maps R2 to 1 and R3 to 2; R1, and the case where no button is checked, both give 0.
		/// </summary>
		public int GetSelectedChannel()
		{
			if(this.optR2.Checked)
			{
				return 1;
			}
			else if (this.optR3.Checked)
			{
				return 2;
			}
			return 0;
		}
		private void PrepareData()
		{
			ShowSplashScreen();
			// With no detail rows Fill leaves Rcold and the other arrays null, so the steps below
			// throw and HRT_Load closes the form.
			_Data = new MeasurementData();
		    _Data.Fill(DataTableHeader, DataTableDetail, CurrentDBF);

			Config cfg = Config.GetInstance();
			// Cold resistances always come from Config and override anything in the header. Tk and
			// Tref from the header are kept unless Tk is 0.
			if (_Data.byChannels > 0)
			{
				_Data.Tx.Rcold[0] = cfg.HRTRCold1;
			}
			if (_Data.byChannels > 1)
			{
				_Data.Tx.Rcold[1] = cfg.HRTRCold2;
			}
			if (_Data.byChannels > 2)
			{
				_Data.Tx.Rcold[2] = cfg.HRTRCold3;
			}
			if (_Data.Tx.Tk == 0)
			{
				_Data.Tx.Tk = cfg.HRTTempCoeff;
				_Data.Tx.Tref = cfg.HRTTempRef;
			}
			this._Data.Fit.Type = (CurveType)cfg.HRTCurveType;
			// Each opening starts in the resistance view, while the curve type is the one last
			// saved in Config.
			this._Data.Fit.ShowMode = HRTMode.Rx;
			
			this.optR1.Visible = (_Data.byChannels >= 1);
			this.optR2.Visible = (_Data.byChannels >= 2);
			this.optR3.Visible = (_Data.byChannels >= 3);
			
			this.DrawChart(0);
			HideSplashScreen();
		}
		private Color GetDefaultColor(int Channel)
		{
			switch (Channel)
			{
				case 0: return Color.Blue;
				case 1: return Color.Green;
				case 2: return Color.Brown;
				default: return Color.Black;
			}
		}

		/// <summary>
		/// Draws channel nIndex: an axis-scaling series, the fitted curve when valid, and the
		/// samples, in resistance or temperature depending on ShowMode. It then updates the
		/// analysis label and the channel's radio text. Approx, fR and fT must already be filled
		/// for the channel.
		/// </summary>
		private void DrawChart(int nIndex)
		{
			// dFactor 0 means no display unit has been chosen yet, so one is taken from the
			// channel's first sample.
			if (_Data.Approx[nIndex].dFactor == 0)
            {
                FormatYNumbers(_Data, _Data.fR[nIndex][0], out _Data.Approx[nIndex].cUnit, out _Data.Approx[nIndex].dFactor);
            }

            // Plots about 200 raw points at most: 1000 samples give a step of 5, and fewer than
            // 400 samples give a step of 1.
            int step = Math.Max(_Data.nDataCount / 200, 1);
			// Multiplying by Factor converts resistance values into the unit shown by cUnit.
			double Factor = 1.0 / _Data.Approx[nIndex].dFactor;
			
			// get series information
			Series seriesHRT;

            Calc_Rx_to_Tx calc = new Calc_Rx_to_Tx(nIndex, _Data.Tx);
			Chart.ClearAll();
			// The X axis is scaled to the last sample time; this series supplies the time ticks
			// and labels.
			seriesHRT = ScaleXAxisT(_Data.fT[_Data.fT.Length-1], 0);
			Chart.AddSeries(seriesHRT);  // to make scaling

			if (_Data.Approx[nIndex].Valid) {
				seriesHRT = new Series("", ChartType.Scatter_with_line);

				// 60 curve points span 0 to TMax evenly. With TStep = TMax/59 the last one lands
				// on TMax, e.g. 590 s gives points every 10 s.
				double TMax = _Data.fT[_Data.fT.Length-1];
				double TStep = TMax / 59;
				if (_Data.Fit.ShowMode == HRTMode.Rx)  // Prim
                {
                    for (int i = 0; i < 60; i++)
                    {
                        double x = TStep * i;
                        double y = _Data.Approx[nIndex].curve.Fx(x);
                        seriesHRT.AddXY(y * Factor, x, 0.ToString());
                    }
                }
                else  // Sec
                {
                    for (int i = 0; i < 60; i++)
                    {
                        double x = TStep * i;
                        // The temperature view converts the fitted resistance and does not apply
                        // the unit Factor.
                        double y = calc.Calc(_Data.Approx[nIndex].curve.Fx(x));
                        seriesHRT.AddXY(y, x, 0.ToString());
                    }
                }
				seriesHRT.SeriesScatterShape = ScatterShape.Circle;
				seriesHRT.ShowSeriesLine = true;
				seriesHRT.SeriesColor = GetDefaultColor(nIndex);
				seriesHRT.ShowXLabel = false;

				Chart.AddSeries(seriesHRT);
			}

			seriesHRT = new Series(string.Format("R{0}", nIndex + 1), ChartType.Scatter_with_line);
			seriesHRT.SeriesColor = GetDefaultColor(nIndex);
			if (_Data.Fit.ShowMode == HRTMode.Rx)
			{
				for (int i = 0; i < _Data.fR[nIndex].Length; i += step)
				{
                    // Zero samples stand for missing values from Fill and are left out.
                    if (_Data.fR[nIndex][i] != 0.0)
                    {
                        seriesHRT.AddXY(_Data.fR[nIndex][i] * Factor, _Data.fT[i], _Data.fT[i].ToString());
                    }
				}
				seriesHRT.SeriesScatterShape = ScatterShape.None;
				if (_Data.fR[nIndex].Length > 100)
				{
					seriesHRT.ScatterShapeSize = 2;
				}
				else
				{
					seriesHRT.ScatterShapeSize = 4;
				}
				// Final marker size: 2 above 200 samples, otherwise 4.
				seriesHRT.ScatterShapeSize = (_Data.fR[nIndex].Length > 200) ? 2 : 4;
				seriesHRT.ShowSeriesLine = false;
				seriesHRT.ShowXLabel = false;
				Chart.AddSeries(seriesHRT);

				// The Y range covers the raw samples and the fitted start value. The minimum tick
				// step comes from the resolution of the recording's range, in display units.
				double RMin = _Data.Approx[nIndex].dRMinA * Factor;
				double RMax = _Data.Approx[nIndex].dRMaxA * Factor;
				Chart.YAxisMax = RMax;
				Chart.YAxisMin = RMin;

				Chart.YAxisMax = RMax;
				Chart.YAxisMin = RMin;
				ScaleYAxis(Chart.YAxisMax, Chart.YAxisMin, Format.GetResolution(_Data.fRange)*Factor);
				Chart.YScaleFormatString = string.Format("{{0}} {0}", _Data.Approx[nIndex].cUnit);
			}
			else if (_Data.Tx.Rcold[nIndex] != 0 && _Data.Tx.Tk != 0)
			{
				// The temperature view needs nonzero Rcold and Tk, otherwise no samples are drawn.
				// fTx is rebuilt on every draw from all samples, zeros included.
				_Data.fTx[nIndex] = new double[_Data.fR[nIndex].Length];
				for (int i = 0; i < _Data.fR[nIndex].Length; i++)
				{
					_Data.fTx[nIndex][i] = calc.Calc(_Data.fR[nIndex][i]);
				}

				for (int i = 0; i < _Data.fR[nIndex].Length; i += step)
                {
                    seriesHRT.AddXY(_Data.fTx[nIndex][i], _Data.fT[i], _Data.fT[i].ToString());
                }

				seriesHRT.SeriesScatterShape = ScatterShape.None;
				seriesHRT.ShowSeriesLine = false;
				seriesHRT.ShowXLabel = false;
				Chart.AddSeries(seriesHRT);

				// When (Tref+Tk)/Rcold is positive, the conversion rises with resistance, so the
				// largest resistance gives the top of the axis. Both ends are clamped to −50…250
				// degrees, and the 0.02 minimum step makes ticks at least 1 degree.
				double sec_x0 = calc.Calc(_Data.Approx[nIndex].dRMaxA);
				double sec_x1 = calc.Calc(_Data.Approx[nIndex].dRMinA);
				
				sec_x0 = Misc.LimitNumber(sec_x0, -50.0, 250.0);
				sec_x1 = Misc.LimitNumber(sec_x1, -50.0, 250.0);

				Chart.YAxisMax = sec_x0;
				Chart.YAxisMin = sec_x1;

				ScaleYAxis(sec_x0, sec_x1, 0.02);
				Chart.YScaleFormatString = string.Format("{{0}} °");
			}

			// show analysis
			string strAnalysis = MainRes.Hrt_Analysis;
			if (_Data.Approx[nIndex].Valid)
            {
                // Cor is appended with four decimals.
                strAnalysis += " " + MainRes.Hrt_Correction + string.Format("{0:0.0000}", _Data.Approx[nIndex].Cor) + "  ";
            }
            this.lblAnalysis.Text = strAnalysis;

			Chart.Refresh();

			string strSel;
			// In the resistance view both branches show strRt0, which holds the formatted start
			// value or the no-solution text. In the temperature view a valid fit shows the
			// converted start value instead.
			if (_Data.Fit.ShowMode == HRTMode.Rx)  // Prim
			{
				if (_Data.Approx[nIndex].Valid)  // analysis was successful
                {
                    strSel = string.Format(MainRes.Hrt_RFormat, (nIndex + 1), _Data.Approx[nIndex].strRt0);
                }
                else
                {
                    strSel = string.Format(MainRes.Hrt_RFormat, (nIndex + 1), _Data.Approx[nIndex].strRt0);
                }
			}
			else  // Secondary temp
			{
				if (_Data.Approx[nIndex].Valid)  // analysis was successful
                {
                    strSel = string.Format(MainRes.Hrt_TFormat1, (nIndex + 1), 
                                       calc.Calc(_Data.Approx[nIndex].dRt0));
                }
                else
                {
                    strSel = string.Format(MainRes.Hrt_TFormat2, (nIndex + 1), _Data.Approx[nIndex].strRt0);
                }
			}
			
			// The chosen text goes to this channel's radio button, which is made visible.
			switch (nIndex)
			{
				case 0: optR1.Text = strSel; optR1.Visible = true; break;
				case 1: optR2.Text = strSel; optR2.Visible = true; break;
				case 2: optR3.Text = strSel; optR3.Visible = true; break;
				default: break;
			}
		}

		/// <summary>
		/// Builds the multi-line result text for a channel and also stores it in
		/// Approx[ActCh].strFormula, which reaches the caller's data through the shared array.
		/// Linear fits give the start value, slope and correction; exponential fits add the end
		/// value.
		/// </summary>
		private static string ShowFormula(MeasurementData _Data, int ActCh)
		{
            string strAt0, strm, strT0, strRinf;

			if (_Data.Approx[ActCh].Valid)
			{
				
				// get correction value
				string strotcst = MainRes.Hrt_Correction + string.Format("{0:0.0000}", _Data.Approx[ActCh].Cor);

				if (_Data.Fit.Type == CurveType.Linear)
				{
					double A0 = (float)_Data.Approx[ActCh].curve.Fx(0);
					// Slope relative to the start value, per second; multiplying by 6000 gives
					// percent per minute, e.g. A0 100 and Para[1] −0.05 give 3.00%/min. Values of
					// 100 or more show "+++".
					double m = -((float)_Data.Approx[ActCh].curve.Para[1]) / A0;
                    if (_Data.Fit.ShowMode == HRTMode.Rx)		 // Primary
					{
						strAt0 = "R0= " + Format.FormatResult(1.0F, (float)A0, (float)_Data.fRange);
                        strm = "m = " + ((m < 100) ? string.Format("{0:0.00}%/min", (m * 6000)) : 
                            "+++");
					}
					else  // Secondary
					{
						Calc_Rx_to_Tx calc = new Calc_Rx_to_Tx(ActCh, _Data.Tx);
						strAt0 = "T0= " + string.Format("{0:0.00}°", calc.Calc(A0));
						// Temperature slope per minute from the converted fit at 0 s and 100 s:
						// 80° and 70° give −6.00°/min.
						m = -(calc.Calc(_Data.Approx[ActCh].curve.Fx(0))-calc.Calc(_Data.Approx[ActCh].curve.Fx(100)))/100*60;
						strm = "m = " + string.Format("{0:0.00}°/min", m);
					}
					_Data.Approx[ActCh].strFormula = 
                        string.Format("{0}\n{1}\n{2}", strAt0, strm, strotcst);
				}
				else
				{
					double A0 = _Data.Approx[ActCh].curve.Fx(0);
					// Time constant in minutes from Para[1], e.g. −0.01 gives 1.67 min. A value of
					// 10000 or more shows "+++", and a negative value hides the end value.
					double T = -1.0 / 60 / _Data.Approx[ActCh].curve.Para[1];
					double Ainf = _Data.Approx[ActCh].curve.Para[2];
                    if (_Data.Fit.ShowMode == HRTMode.Rx)
					{
						strAt0 = "R0 = " + Format.FormatResult(1.0F, (float)A0, (float)_Data.fRange);
						strm = "tau= " + ((T < 10000) ? string.Format("{0:0.00}min", T) : "+++");
						strRinf = "R∞ = " + ((T >= 0) ? Format.FormatResult(1.0F, (float)Ainf, (float)_Data.fRange) : "+++");
					}
					else  // Secondary
					{
						Calc_Rx_to_Tx calc = 
                            new Calc_Rx_to_Tx(ActCh, _Data.Tx);
						strAt0 = "T0=  " + string.Format("{0:0.00}°", calc.Calc(A0));
						strm = "tau= " + ((T < 10000) ? string.Format("{0:0.00} min", T) : "+++");
						strRinf =
                            "T∞=  " + ((T >= 0) ? string.Format("{0:0.00}°", calc.Calc(Ainf)) : "+++");

					}
					_Data.Approx[ActCh].strFormula =
                        string.Format("{0}\n{1}\n{2}\n{3}", strAt0, strm, strRinf, strotcst);
				}
			}
			else
            {
                _Data.Approx[ActCh].strFormula = " " + MainRes.Hrt_NoSolutionFound;
            }
			return (_Data.Approx[ActCh].strFormula);
		}
		public string ShowFormula(byte ActCh)
		{
			return ShowFormula(_Data, ActCh);
		}

		public class PrintOutSleep : LevenbergMarquardt.PrintOutNull
		{
			/// <summary>
			/// LevenbergMarquardt calls this during the fit; DoEvents keeps the form's message
			/// queue served.
			/// </summary>
			public override void Print(double[] fvec, LevenbergMarquardt.Curve curve, int iflag, int iter, int nfev)
			{
				Application.DoEvents();
			}
		}

		/// <summary>
		/// Fits the selected curve to channel ActCh and writes the outcome into
		/// _Data.Approx[ActCh]; the struct copy shares that array with the caller. With no detail
		/// rows it shows a message and leaves Approx as it was.
		/// </summary>
		private static void AnalyzeMeasurements(MeasurementData _Data, CurveType ct, int ActCh)
		{
			if (_Data.nDataCount == 0)
			{ // no details - no analysis
				MessageBox1.Show(MainRes.Hrt_NoDetails, MainRes.Hrt_NoDetailsTitle);
				return;
			}
			LevenbergMarquardt lm = new LevenbergMarquardt();

			if (ct == CurveType.Linear)
			{
				lm.curve = new LevenbergMarquardt.CurveLinear();
			}
			else
			{
				lm.curve = new LevenbergMarquardt.Curve();
			}
			lm.Print = new PrintOutSleep();

			// t_n and y_n receive the time and resistance pairs that CpyWithoutZero passes on; the
			// fit runs on these, not on fT and fR.
			LineareRegression.CpyWithoutZero(_Data.fT, _Data.fR[ActCh], out lm.curve.t_n, out lm.curve.y_n);

            if (ct == CurveType.Linear)
			{
			    // The linear case uses a closed-form regression. Both info 1 and info 4 reach the
			    // accepting cases below, where the start-value check decides.
			    LineareRegression lr = new LineareRegression(lm.curve.t_n, lm.curve.y_n);
			    lm.curve.Para[0] = lr.a;
			    lm.curve.Para[1] = lr.b;
			    if (Math.Abs(lr.r) > 0.9) lm.info = 1;
			    else lm.info = 4;
			}
			else
			{
			    // The exponential start guesses scale with the first filtered value: y_n[0] of 100
			    // gives Para[0] 20, Para[1] −0.01 and Para[2] 90.
			    lm.curve.Para[0] = lm.curve.y_n[0] * 0.2;
			    lm.curve.Para[1] = -0.01;
			    lm.curve.Para[2] = lm.curve.y_n[0] * 0.9;

			    // m_dat is the filtered sample count, the length of t_n and y_n.
			    lm.curve.m_dat = lm.curve.y_n.Length;
			    lm.curve.n_par = lm.curve.Ordnung;
			    lm.lm_minimize_der();
			}
			switch (lm.info)
			{
				case 1:
				case 2:
				case 3:
				case 4:
					// A fit is kept only if its value at t = 0 lies within 0.1 to 10 times the
					// first raw sample: 118 against 120 passes, 5 against 120 fails.
					double x = lm.curve.Fx(0);
					double y = _Data.fR[ActCh][0];
					double q = x / y;
					if (q > 10 || q < 0.1)
					{   // Apply only reasonable solutions
						goto default;
					}
					_Data.Approx[ActCh].curve = lm.curve;
					_Data.Approx[ActCh].Valid = true;
					_Data.Approx[ActCh].dRt0 = x;					
					// FormatYNumbers also sets the channel's unit and factor, so the chart
					// rescales to the fitted start value.
					_Data.Approx[ActCh].strRt0 = 
                        FormatYNumbers(_Data, _Data.Approx[ActCh].dRt0, 
                        out _Data.Approx[ActCh].cUnit, out _Data.Approx[ActCh].dFactor);
					// Widening the range to include the fitted start keeps that point inside the Y
					// axis.
					_Data.Approx[ActCh].dRMinA = Math.Min(_Data.Approx[ActCh].dRMin, x);
					_Data.Approx[ActCh].dRMaxA = Math.Max(_Data.Approx[ActCh].dRMax, x);

					double[] approx = new double[lm.curve.t_n.Length];
					for (int i = 0; i < approx.Length; i++)
                    {
                        approx[i] = lm.curve.Fx(lm.curve.t_n[i]);
                    }
					// Cor compares the fitted value at each filtered time with y_n.
					_Data.Approx[ActCh].Cor = Statistics.Kor(approx, _Data.Approx[ActCh].curve.y_n);
					break;
				case 0:
				default:
					// Rejected or failed fits keep the curve object but zero its first three
					// parameters. They fall back to the raw range and to a unit taken from the
					// first sample.
					_Data.Approx[ActCh].curve = lm.curve;
					_Data.Approx[ActCh].Valid = false;
					_Data.Approx[ActCh].dRt0 = 0;
					_Data.Approx[ActCh].strRt0 = MainRes.Hrt_NoSolutionFound;
					_Data.Approx[ActCh].curve.Para[0] = 0;
					_Data.Approx[ActCh].curve.Para[1] = 0;
					_Data.Approx[ActCh].curve.Para[2] = 0;
					FormatYNumbers(_Data, (float)_Data.fR[ActCh][0], 
                        out _Data.Approx[ActCh].cUnit, out _Data.Approx[ActCh].dFactor);
					_Data.Approx[ActCh].dRMinA = _Data.Approx[ActCh].dRMin;
					_Data.Approx[ActCh].dRMaxA = _Data.Approx[ActCh].dRMax;
					_Data.Approx[ActCh].strFormula = "";
					break;
			}
		}
		/// <summary>
		/// Returns the trimmed formatted value. GetUnit and GetFactor take no argument and are read
		/// right after FormatResult for this value.
		/// </summary>
		private static string FormatYNumbers(MeasurementData _Data, double Val, out char Unit, out double Fak)
		{
			string str = Format.FormatResult(1.0F, (float)Val, _Data.fRange).Trim();
			Unit = Format.GetUnit();
			Fak = Format.GetFactor();
			return str;
		}

		/// <summary>
		/// Builds a series of zero-valued points that carries the time-axis ticks, and sets
		/// XAxisMax. The tick step grows with the span, e.g. 250 s picks 30 s. Labels read "Ns" up
		/// to 120 s and "m:ss" beyond, e.g. 90 becomes "1:30". The axis reaches at least 30 s.
		/// </summary>
		private Series ScaleXAxisT(double Max, double Min)
		{
			Series sip;
			int range = (int)(Max - Min);
			int step;
			if (range < 30)
            {
                step = 10;
            }
            else if (range <= 120)
            {
                step = 15;
            }
            else if (range <= 300)
            {
                step = 30;
            }
            else if (range <= 600)
            {
                step = 60;
            }
            else if (range <= 3600)
            {
                step = 300;
            }
            else
            {
                step = 600;
            }
			int xmax = Misc.RoundUp(range, step);
			xmax = Math.Max(30, xmax);
			sip = new Series("", ChartType.Scatter_with_line);
			sip.ShowXLabel = true;
			sip.SeriesScatterShape = ScatterShape.Circle;
			sip.ShowSeriesLine = false;
			for (int i = (int)Misc.RoundDn(Min, step); i <= xmax; i += step)
			{
				if (xmax <= 120)
                {
                    sip.AddXY(0, i, String.Format("{0}s", i));
                }
                else
                {
                    sip.AddXY(0, i, String.Format("{0}:{1:00}", i / 60, i % 60));
                }
			}
			Chart.XAxisMax = xmax;
			return sip;
		}
		private Series ScaleXAxisT(double Max)
		{
			return ScaleXAxisT(Max, 0);
		}
		/// <summary>
		/// Picks a tick step. The span is brought into 10…100 by factors of ten (at most two up,
		/// five down), then 2, 5 or 10 units are chosen and scaled back, never below 50 × MinStep.
		/// E.g. with a small MinStep, span 0.37 becomes 37 with scale 0.01, giving step 0.05 and
		/// two decimals.
		/// </summary>
		private void ScaleYAxis(double Max, double Min, double MinStep)
		{
			double Range = Max - Min;
			double rMax = Max;
			double rMin = Min;
			double Mugl = 1;
			double rStep;

			double range = Math.Abs(Range);
			for (int i = 0; i < 2; i++)
            {
                if (range < 10)
				{
					range *= 10;
					Mugl *= 0.1;
				}
            }
			for (int i = 0; i < 5; i++)
            {
                if (range > 100)
				{
					range *= 0.1;
					Mugl *= 10;
				}
            }
			if (range <= 20)
            {
                rStep = 2;
            }
            else if (range <= 50)
            {
                rStep = 5;
            }
            else
            {
                rStep = 10;
            }
			rStep *= Mugl;
			rStep = Math.Max(rStep, MinStep * 50);

			rMax = Misc.RoundUp(Max, rStep);
			rMin = Misc.RoundDn(Min, rStep);
			// Equal rounded ends, as with a flat signal, are pulled apart by one step so the axis
			// has height.
			if (rMax == rMin)
            {
                rMin -= rStep;
            }
			if (rStep < 0.1)
            {
                Chart.YAxisPrecision = 2;
            }
			Chart.YAxisMax = rMax;
			Chart.YAxisMin = rMin;
			Chart.YAxisMax = rMax;
			Chart.YAxisMin = rMin;
			Chart.YScaleIntervals = rStep;
		}
		/// <summary>
		/// Hides or shows the buttons around the screen capture.
		/// </summary>
		private void ButtonsVisible(bool vis)
		{
			this.btnAnalyze.Visible = vis;
			this.btnOK.Visible = vis;
			this.btnPrint.Visible = vis;
			this.btnSaveUSB.Visible = vis;
		}
		private void btnSaveUSB_Click(object sender, EventArgs e)
		{
			// The screenshot goes to the first unused name DBF_000.gif to DBF_998.gif in the
			// database folder; if all of them exist nothing is saved. The buttons are hidden and
			// DoEvents repaints first, so the buttons are not in the capture.
			string dbf = this.CurrentDBF.Replace(".xml", "").Replace(".csv", "");
			string gif = "\\FFSDISK\\WR50_FIRMWARE\\DATABASE\\";
			ButtonsVisible(false);
			System.Windows.Forms.Application.DoEvents();
			try
			{
				for (int i = 0; i < 999; i++)
				{
					string fileName = gif + dbf + "_" + i.ToString("D3") + ".gif";
					if (System.IO.File.Exists(fileName) != true)
					{
						SnapScreen s = new SnapScreen();
						s.SnapScreenFile(fileName, ImageFormat.Gif);
						break;
					}
				}
			}
			catch
			{
				MessageBox1.Show("Could not store the Bitmap to disk");
			}
			finally
			{
				ButtonsVisible(true);
			}
		}

		/// <summary>
		/// Designer layout. The constructor replaces the button and label texts with resource
		/// strings and the header colors with Config values.
		/// </summary>
		private void InitializeComponent()
        {
            var resources = new Peldetix.Library.CE.Resources.ComponentResourceManager(typeof(HRT));
            this.btnOK = new System.Windows.Forms.Button();
            this.pnlHRTExtrap = new System.Windows.Forms.Panel();
            this.btnSaveUSB = new System.Windows.Forms.Button();
            this.btnAnalyze = new System.Windows.Forms.Button();
            this.optR3 = new System.Windows.Forms.RadioButton();
            this.optR2 = new System.Windows.Forms.RadioButton();
            this.optR1 = new System.Windows.Forms.RadioButton();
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
            this.pnlHRTExtrap.SuspendLayout();
            this.pnlHrtTitle.SuspendLayout();
            this.pnlSplash.SuspendLayout();
            this.pnlChart.SuspendLayout();
            this.pnlAnalysis.SuspendLayout();
            this.SuspendLayout();
			// 
			// btnOK
			// 
			this.btnOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
			this.btnOK.Location = new System.Drawing.Point(256, 6);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(56, 20);
			this.btnOK.TabIndex = 5;
			this.btnOK.Text = "Close";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// pnlHRTExtrap
			// 
			this.pnlHRTExtrap.BackColor = System.Drawing.Color.White;
			this.pnlHRTExtrap.Controls.Add(this.btnSaveUSB);
			this.pnlHRTExtrap.Controls.Add(this.btnAnalyze);
			this.pnlHRTExtrap.Controls.Add(this.optR3);
			this.pnlHRTExtrap.Controls.Add(this.optR2);
			this.pnlHRTExtrap.Controls.Add(this.optR1);
			this.pnlHRTExtrap.Controls.Add(this.btnOK);
			this.pnlHRTExtrap.Controls.Add(this.btnPrint);
			this.pnlHRTExtrap.Location = new System.Drawing.Point(0, 16);
			this.pnlHRTExtrap.Name = "pnlHRTExtrap";
			this.pnlHRTExtrap.Size = new System.Drawing.Size(322, 61);
			// 
			// btnSaveUSB
			// 
			this.btnSaveUSB.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
			this.btnSaveUSB.Location = new System.Drawing.Point(194, 30);
			this.btnSaveUSB.Name = "btnSaveUSB";
			this.btnSaveUSB.Size = new System.Drawing.Size(56, 20);
			this.btnSaveUSB.TabIndex = 10;
			this.btnSaveUSB.Text = "Save";
			this.btnSaveUSB.Click += new System.EventHandler(this.btnSaveUSB_Click);
			// 
			// btnAnalyze
			// 
			this.btnAnalyze.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
			this.btnAnalyze.Location = new System.Drawing.Point(194, 6);
			this.btnAnalyze.Name = "btnAnalyze";
			this.btnAnalyze.Size = new System.Drawing.Size(56, 20);
			this.btnAnalyze.TabIndex = 9;
			this.btnAnalyze.Text = "Analyze";
			this.btnAnalyze.Click += new System.EventHandler(this.btnAnalyze_Click);
			// 
			// optR3
			// 
			this.optR3.ForeColor = System.Drawing.Color.Red;
			this.optR3.Location = new System.Drawing.Point(6, 39);
			this.optR3.Name = "optR3";
			this.optR3.Size = new System.Drawing.Size(182, 18);
			this.optR3.TabIndex = 8;
			this.optR3.TabStop = false;
			this.optR3.Text = "R3";
			this.optR3.CheckedChanged += new System.EventHandler(this.optRx_CheckedChanged);
			// 
			// optR2
			// 
			this.optR2.ForeColor = System.Drawing.Color.Green;
			this.optR2.Location = new System.Drawing.Point(6, 21);
			this.optR2.Name = "optR2";
			this.optR2.Size = new System.Drawing.Size(182, 18);
			this.optR2.TabIndex = 7;
			this.optR2.TabStop = false;
			this.optR2.Text = "R2";
			this.optR2.CheckedChanged += new System.EventHandler(this.optRx_CheckedChanged);
			// 
			// optR1
			// 
			this.optR1.Checked = true;
			this.optR1.ForeColor = System.Drawing.Color.Blue;
			this.optR1.Location = new System.Drawing.Point(6, 3);
			this.optR1.Name = "optR1";
			this.optR1.Size = new System.Drawing.Size(182, 18);
			this.optR1.TabIndex = 5;
			this.optR1.TabStop = false;
			this.optR1.Text = "R1";
			this.optR1.CheckedChanged += new System.EventHandler(this.optRx_CheckedChanged);
			// 
			// btnPrint
			// 
			this.btnPrint.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
			this.btnPrint.Location = new System.Drawing.Point(256, 30);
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
			this.pnlSplash.Location = new System.Drawing.Point(239, 27);
			this.pnlSplash.Name = "pnlSplash";
			this.pnlSplash.Size = new System.Drawing.Size(80, 40);
			this.pnlSplash.Visible = false;
			// 
			// lblWait
			// 
			this.lblWait.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
			this.lblWait.Location = new System.Drawing.Point(136, 112);
			this.lblWait.Name = "lblWait";
			this.lblWait.Size = new System.Drawing.Size(120, 20);
			this.lblWait.Text = "Please wait";
			// 
			// picSplash
			// 
			this.picSplash.Image = ((System.Drawing.Image)(resources.GetObject("picSplash.Image")));
			this.picSplash.Location = new System.Drawing.Point(72, 84);
			this.picSplash.Name = "picSplash";
			this.picSplash.Size = new System.Drawing.Size(56, 50);
			// 
			// lblSplash
			// 
			this.lblSplash.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
			this.lblSplash.Location = new System.Drawing.Point(136, 88);
			this.lblSplash.Name = "lblSplash";
			this.lblSplash.Size = new System.Drawing.Size(120, 20);
			this.lblSplash.Text = "Calculation ...";
			// 
			// pnlChart
			// 
			this.pnlChart.BackColor = System.Drawing.Color.White;
			this.pnlChart.Controls.Add(this.pnlSplash);
			this.pnlChart.Location = new System.Drawing.Point(0, 93);
			this.pnlChart.Name = "pnlChart";
			this.pnlChart.Size = new System.Drawing.Size(322, 147);
			// 
			// pnlAnalysis
			// 
			this.pnlAnalysis.BackColor = System.Drawing.Color.Blue;
			this.pnlAnalysis.Controls.Add(this.lblAnalysis);
			this.pnlAnalysis.Location = new System.Drawing.Point(0, 77);
			this.pnlAnalysis.Name = "pnlAnalysis";
			this.pnlAnalysis.Size = new System.Drawing.Size(322, 16);
			// 
			// lblAnalysis
			// 
			this.lblAnalysis.BackColor = System.Drawing.Color.Blue;
			this.lblAnalysis.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold);
			this.lblAnalysis.ForeColor = System.Drawing.Color.White;
			this.lblAnalysis.Location = new System.Drawing.Point(2, 0);
			this.lblAnalysis.Name = "lblAnalysis";
			this.lblAnalysis.Size = new System.Drawing.Size(316, 16);
			this.lblAnalysis.Text = "Analysis";
			// 
			// HRT
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.ClientSize = new System.Drawing.Size(322, 240);
			this.Controls.Add(this.pnlChart);
			this.Controls.Add(this.pnlAnalysis);
			this.Controls.Add(this.pnlHrtTitle);
			this.Controls.Add(this.pnlHRTExtrap);
			this.Font = new System.Drawing.Font("Arial", 8F, System.Drawing.FontStyle.Regular);
			this.FullScreen = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "HRT";
			this.Text = "Heat Run Test";
			this.Load += new System.EventHandler(this.HRT_Load);
			this.pnlHRTExtrap.ResumeLayout(false);
			this.pnlHrtTitle.ResumeLayout(false);
			this.pnlSplash.ResumeLayout(false);
			this.pnlChart.ResumeLayout(false);
			this.pnlAnalysis.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		private System.Windows.Forms.Button btnOK;
		/// <summary>
		/// Created in InitializeChart, not in the designer code.
		/// </summary>
		private Chart Chart;
		private System.Windows.Forms.RadioButton optR3;
		private System.Windows.Forms.RadioButton optR2;
		private System.Windows.Forms.RadioButton optR1;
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

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}


		#endregion
	}
}
