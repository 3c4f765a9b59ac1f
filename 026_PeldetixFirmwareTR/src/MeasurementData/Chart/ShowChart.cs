/*
 * Shows a transformer's ratio measurements for one vector group as two charts, the measured ratio
 * per tap and its percent deviation, and can save both charts as PNG files or send them to the
 * printer. The constructor builds the controls, loads the vector groups into the selector and then
 * runs the selection handler directly. That handler picks the tap-changer winding system and a
 * fixed reference tap and hands them to SetTCRef, which stores the pair, lays out the tabs and
 * redraws both charts through PaintDiagrams. The Taps and TapChangerSide properties read
 * TapChangerWS, so they are valid only after SetTCRef has run once.
 */
#region using

using System;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Drawing.Imaging;

using Resco.Controls.OutlookControls;

using IBoard = Peldetix.Firmware.BaseBoards.IBoard;

using Peldetix.Library.CE.Controls;
using Peldetix.Firmware.TR.Res;
using Peldetix.Firmware.TR.Controls;
using Peldetix.Library.CE.Forms;
using Peldetix.Library.CE.Controls.ChartControl;
using Peldetix.Library.CE.Mathematics;
using Peldetix.Firmware.Drivers.Prt;
using Peldetix.DataAdapter;
using DataAdapterKey = Peldetix.Firmware.TR.DataAdapters.DataAdapterKey;
using SetupTapsRow = Peldetix.DataAdapter.TrafoProfilStructure.SetupTapsRow;
using TRHeaderRow = Peldetix.DataAdapter.TrafoProfilStructure.TRHeaderRow;
using TRResultsRow = Peldetix.DataAdapter.TrafoProfilStructure.TRResultsRow;
using VectorGroupsRow = Peldetix.DataAdapter.TrafoProfilStructure.VectorGroupsRow;

#endregion


namespace Peldetix.Firmware.TR.MeasurementData.Chart
{
	public partial class ShowChart : ExtendedForm
	{
		#region Components

		private System.ComponentModel.IContainer components;
		private Peldetix.Library.CE.Controls.ChartControl.Chart ChartRatio;
		private TabControl TCCharts;
		private TabPage tpgRatio;
		private TabPage tpgDev;
		private Peldetix.Library.CE.Controls.ChartControl.Chart ChartDeviation;
		private SelectVector cBVectors;
		private Button btnClose;
		private Button btnPrint;
		private Button btnSave;
		private Panel pnlCmdButtons;
		private VistaButton btnTCRef;

	  

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

		/// <summary>
		/// Lays out the 320 × 240 full-screen form with the vector selector and reference-tap
		/// button on the top row, the two chart tabs below and the button panel at the bottom. The
		/// tab titles, button texts and reference-tap text set here are replaced at run time by the
		/// constructor and SetTCRef.
		/// </summary>
		private void InitializeComponent()
		{
			this.ChartRatio = new Peldetix.Library.CE.Controls.ChartControl.Chart();
			this.TCCharts = new TabControl();
			this.tpgRatio = new TabPage();
			this.tpgDev = new TabPage();
			this.ChartDeviation = new Peldetix.Library.CE.Controls.ChartControl.Chart();
			this.cBVectors = new SelectVector();
			this.btnClose = new Button();
			this.btnPrint = new Button();
			this.btnSave = new Button();
			this.btnTCRef = new VistaButton();
			this.pnlCmdButtons = new Panel();
			this.TCCharts.SuspendLayout();
			this.tpgRatio.SuspendLayout();
			this.tpgDev.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.cBVectors)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.btnTCRef)).BeginInit();
			this.pnlCmdButtons.SuspendLayout();
			this.SuspendLayout();
			// 
			// ChartRatio
			// 
			this.ChartRatio.Dock = DockStyle.Fill;
			this.ChartRatio.Location = new Point(0, 0);
			this.ChartRatio.Name = "ChartRatio";
			this.ChartRatio.Size = new Size(310, 148);
			this.ChartRatio.TabIndex = 2;
			this.ChartRatio.Text = "chart1";
			// 
			// TCCharts
			// 
			this.TCCharts.Controls.Add(this.tpgRatio);
			this.TCCharts.Controls.Add(this.tpgDev);
			this.TCCharts.Location = new Point(1, 28);
			this.TCCharts.Name = "TCCharts";
			this.TCCharts.SelectedIndex = 0;
			this.TCCharts.Size = new Size(318, 177);
			this.TCCharts.TabIndex = 3;
			// 
			// tpgRatio
			// 
			this.tpgRatio.Controls.Add(this.ChartRatio);
			this.tpgRatio.Location = new Point(4, 25);
			this.tpgRatio.Name = "tpgRatio";
			this.tpgRatio.Size = new Size(310, 148);
			this.tpgRatio.Text = "Ratio";
			// 
			// tpgDev
			// 
			this.tpgDev.Controls.Add(this.ChartDeviation);
			this.tpgDev.Location = new Point(4, 25);
			this.tpgDev.Name = "tpgDev";
			this.tpgDev.Size = new Size(310, 148);
			this.tpgDev.Text = "Deviation [%]";
			// 
			// ChartDeviation
			// 
			this.ChartDeviation.Dock = DockStyle.Fill;
			this.ChartDeviation.Location = new Point(0, 0);
			this.ChartDeviation.Name = "ChartDeviation";
			this.ChartDeviation.Size = new Size(310, 148);
			this.ChartDeviation.TabIndex = 3;
			this.ChartDeviation.Text = "chart1";
			// 
			// cBVectors
			// 
			this.cBVectors.BackColor = Color.Yellow;
			this.cBVectors.BorderColor = Color.FromArgb(((int)(((byte)(211)))), ((int)(((byte)(105)))), ((int)(((byte)(211)))));
			this.cBVectors.ButtonStyle = ImageButton.ButtonType.Standard;
			this.cBVectors.Font = new Font("Tahoma", 8F, FontStyle.Bold);
			this.cBVectors.GradientColors = new GradientColor(Color.LightGray, Color.LightGray, FillDirection.Vertical);
			this.cBVectors.GradientColorsPressed = new GradientColor(Color.LightGreen, Color.LightGreen, FillDirection.Vertical);
			this.cBVectors.Location = new Point(1, 1);
			this.cBVectors.Name = "cBVectors";
			this.cBVectors.Selected = false;
			this.cBVectors.Size = new Size(100, 25);
			this.cBVectors.TabIndex = 4;
			this.cBVectors.TextDefault = "2: D:Yn-5";
			this.cBVectors.UseDefaultFont = true;
			this.cBVectors.VistaButtonInflate = new Size(-2, -2);
			// 
			// btnClose
			// 
			this.btnClose.Font = new Font("Tahoma", 9F, FontStyle.Regular);
			this.btnClose.Location = new Point(258, 1);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new Size(58, 25);
			this.btnClose.TabIndex = 6;
			this.btnClose.Text = "Close";
			this.btnClose.Click += new EventHandler(btnClose_Click);
			// 
			// btnPrint
			// 
			this.btnPrint.Font = new Font("Tahoma", 9F, FontStyle.Regular);
			this.btnPrint.Location = new Point(2, 1);
			this.btnPrint.Name = "btnPrint";
			this.btnPrint.Size = new Size(58, 25);
			this.btnPrint.TabIndex = 8;
			this.btnPrint.Text = "Print";
			this.btnPrint.Click += new EventHandler(btnPrint_Click);
			// 
			// btnSave
			// 
			this.btnSave.Font = new Font("Tahoma", 9F, FontStyle.Regular);
			this.btnSave.Location = new Point(66, 1);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new Size(58, 25);
			this.btnSave.TabIndex = 9;
			this.btnSave.Text = "Save";
			this.btnSave.Click += new EventHandler(btnSave_Click);
			// 
			// btnTCRef
			// 
			this.btnTCRef.BackColor = Color.Yellow;
			this.btnTCRef.BorderColor = Color.FromArgb(((int)(((byte)(211)))), ((int)(((byte)(105)))), ((int)(((byte)(211)))));
			this.btnTCRef.ButtonStyle = ImageButton.ButtonType.Standard;
			this.btnTCRef.Font = new Font("Tahoma", 14F, FontStyle.Bold);
			this.btnTCRef.GradientColors = new GradientColor(Color.LightGray, Color.LightGray, FillDirection.Vertical);
			this.btnTCRef.GradientColorsPressed = new GradientColor(Color.LightGreen, Color.LightGreen, FillDirection.Vertical);
			this.btnTCRef.Location = new Point(204, 1);
			this.btnTCRef.Name = "btnTCRef";
			this.btnTCRef.Selected = false;
			this.btnTCRef.Size = new Size(114, 25);
			this.btnTCRef.TabIndex = 0;
			this.btnTCRef.TextDefault = "Ref Tap : {0} {1}";
			this.btnTCRef.UseDefaultFont = true;
			this.btnTCRef.VistaButtonInflate = new Size(-2, -2);
			this.btnTCRef.Click += new EventHandler(lblTCRef_Click);
			// 
			// pnlCmdButtons
			// 
			this.pnlCmdButtons.Controls.Add(this.btnSave);
			this.pnlCmdButtons.Controls.Add(this.btnPrint);
			this.pnlCmdButtons.Controls.Add(this.btnClose);
			this.pnlCmdButtons.Location = new Point(0, 209);
			this.pnlCmdButtons.Name = "pnlCmdButtons";
			this.pnlCmdButtons.Size = new Size(320, 31);
			// 
			// ShowChart
			// 
			this.AutoScaleDimensions = new SizeF(96F, 96F);
			this.AutoScaleMode = AutoScaleMode.Dpi;
			this.ClientSize = new Size(320, 240);
			this.Controls.Add(this.pnlCmdButtons);
			this.Controls.Add(this.btnTCRef);
			this.Controls.Add(this.TCCharts);
			this.Controls.Add(this.cBVectors);
			this.FullScreen = true;
			this.Name = "ShowChart";
			this.Load += new EventHandler(ShowChart_Load);
			this.TCCharts.ResumeLayout(false);
			this.tpgRatio.ResumeLayout(false);
			this.tpgDev.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.cBVectors)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.btnTCRef)).EndInit();
			this.pnlCmdButtons.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion


		#region Structures

		/// <summary>
		/// Wraps a vector group row; ToString gives the short names of its primary and secondary
		/// winding systems joined by a hyphen.
		/// </summary>
		public struct VectorComboStruct
		{
			public VectorGroupsRow Vector;

			public VectorComboStruct(VectorGroupsRow Vector)
			{
				this.Vector = Vector;
			}

			public override string ToString()
			{
				return string.Format("{0}-{1}", Vector.WSPrimary.WindingSystemShort, Vector.WSSecondary.WindingSystemShort);
			}
		}
		#endregion



		#region Properties

		/// <summary>
		/// The vector group currently chosen in the selector; result queries, expected-ratio
		/// calculations, saving and printing all read it.
		/// </summary>
		private VectorGroupsRow Vector { get { return cBVectors.CurrentVector; } }

		/// <summary>
		/// Reduces the tap-changer winding system to Primary or Secondary, so any value other than
		/// Primary is reported as Secondary; used in the saved file name and for printing.
		/// </summary>
		private DataAdapter.DataAdapter.WS TapChangerSide {
			get
			{
				DataAdapter.DataAdapter.WS side = TapChangerWS.WindingSystem;
				return side == DataAdapter.DataAdapter.WS.Primary ? DataAdapter.DataAdapter.WS.Primary : DataAdapter.DataAdapter.WS.Secondary;
			}
		}
		/// <summary>
		/// Taps of the tap-changer winding system, re-read from the transformer on each access;
		/// their order sets the x positions in both charts.
		/// </summary>
		private SetupTapsRow[] Taps { get { return Transformer.GetTaps(TapChangerWS); } }


		#endregion


		#region Members

		private Config _config;

		/// <summary>
		/// Winding system whose taps form the x axis; set only in SetTCRef.
		/// </summary>
		private TrafoProfilStructure.WindingSystemRow TapChangerWS;
		/// <summary>
		/// Fixed tap on the other winding system that every result query is paired with.
		/// </summary>
		private SetupTapsRow TapSec;
		private TRHeaderRow Header;
		private Peldetix.DataAdapter.Transformer Transformer;
		/// <summary>
		/// Recorded visibility of the vector selector and the reference-tap button; SetTCRef reads
		/// these to decide whether the tabs must leave room for the top row.
		/// </summary>
		private bool FlagCBVisible = false, FlagTCRefVisible = false;
		/// <summary>
		/// Dialog for choosing another reference tap; rebuilt on every vector selection so that it
		/// matches the current vector.
		/// </summary>
		private TCRefChanger TCRefChanger;
		#endregion


		#region Ctor & Dtor

		/// <summary>
		/// With a null header the constructor returns before InitializeComponent and builds no
		/// controls; ShowDialog then returns Cancel without showing the form. Otherwise a status
		/// form stays open while the controls are built and the first pair of charts is drawn.
		/// </summary>
		public ShowChart(Transformer Transformer, TRHeaderRow Header)
		{
			_config = Config.GetInstance;
			if (Header == null)
			{
				this.Header = null;
				this.Transformer = null;
				return;
			}

			using (StatusForm dlg = new StatusForm())
			{
				dlg.Show(MainRes.ShowChart_LoadChart_Title, MainRes.ShowChart_LoadChart_Init, false);

				this.InitializeComponent();

				// Slot layout for the button panel: Print and Save take the first two slots and
				// Close the last, with the two middle slots left empty.
				CmdButton.SetCmdButtons(pnlCmdButtons, new Button [] { btnPrint, btnSave, null, null, btnClose }, new string[] { MainRes.MB_btnPrint, MainRes.MB_btnSave, null, null, MainRes.MB_btnCancel });

				tpgDev.Text = MainRes.Printing_ChartTitleDeviation;
				tpgRatio.Text = MainRes.Printing_ChartTitleRatio;

				this.Header = Header;
				this.Transformer = Transformer;

				BackColor = tpgDev.BackColor = tpgRatio.BackColor = cBVectors.BackColor = btnTCRef.BackColor = ChartDeviation.BackColor = ChartRatio.BackColor = _config.ColorBackground.Value;

				cBVectors.Visible = FlagCBVisible = Transformer.VectorGroups.Length > 1;
				cBVectors.SelectedValueChanged += new EventHandler(cBVectors_SelectedValueChanged);
				cBVectors.SetVectors(Transformer.VectorGroups);
				cBVectors.UpdateVectorLabel(0);
				// Draws the charts for vector index 0 while the status form is still shown; the
				// handler does not use its arguments.
				cBVectors_SelectedValueChanged(null, null);
			}
		}

		#endregion

		#region Methods

		#region Draw total chart

		/// <summary>
		/// Picks a tick step p from the value range and sets the y axis from it. nr is the range
		/// scaled by powers of ten toward 10..100, with at most two ×10 steps and at most five ×0.1
		/// steps, and fak records the inverse scaling. nr up to 20 gives step 2, up to 50 gives
		/// step 5, otherwise 10, and fak scales that back. Example: Max 10.5 and Min 9.5 give nr
		/// 10, fak 0.1 and p 0.2.
		/// </summary>
		private static void ScaleYAxis(Peldetix.Library.CE.Controls.ChartControl.Chart tmpChart, float Max, float Min, float MinStep)
		{
			float r = Max - Min;
			float ymax = Max;
			float ymin = Min;
			float fak = 1;

			float p;
			float nr = Math.Abs(r);
			for (int i = 0; i < 2; i++)
			{
				if (nr < 10)
				{
					nr *= 10;
					fak *= 0.1f;
				}
			}

			for (int i = 0; i < 5; i++)
			{
				if (nr > 100)
				{
					nr *= 0.1f;
					fak *= 10;
				}
			}

			if (nr <= 20.0f)
			{
				p = 2;
			}
			else if (nr <= 50.0f)
			{
				p = 5;
			}
			else
			{
				p = 10;
			}

			p *= fak;
			// The step is never smaller than MinStep × 50, which is 0.005 for the 0.0001 both
			// charts pass.
			p = Math.Max(p, MinStep * 50f);

			ymax = Misc.RoundUp(Max, p);
			ymin = Misc.RoundDn(Min, p);

			// When rounding leaves no range, for example because all values are equal, ymin moves
			// down one step so the axis is at least one interval tall.
			if (ymax == ymin)
			{
				ymin -= p;
			}

			// Steps below 0.1 need two decimals on the labels. For example, a zero range leaves nr
			// at 0 and fak at 0.01, giving p 0.02. Otherwise the precision of 1 set by the
			// Initialize methods stays.
			if (p < 0.1)
			{
				tmpChart.YAxisPrecision = 2;
			}

			tmpChart.YAxisMax = ymax;
			tmpChart.YAxisMin = ymin;
			tmpChart.YAxisMax = ymax;
			tmpChart.YAxisMin = ymin;
			tmpChart.YScaleIntervals = p;
		}

		/// <summary>
		/// Builds a series with no line, no markers and no legend entry. Its one point per tap
		/// index carries that tap's designation as the x label. The method also sets the x axis to
		/// end at the last tap index. Both charts add this series first.
		/// </summary>
		private Series ScaleXAxisT(Peldetix.Library.CE.Controls.ChartControl.Chart tmpChart, float Max, float Min)
		{
			Series TempSeriesInvis = new Series("", ChartType.Common);
			TempSeriesInvis.ShowXLabel = true;
			TempSeriesInvis.SeriesScatterShape = ScatterShape.Empty;
			TempSeriesInvis.ShowSeriesLine = false;

			TempSeriesInvis.ShowLegend = false;

			for (int ii = 0; ii < Taps.Length; ii++)
			{
				TempSeriesInvis.AddXY(0, ii, Taps[ii].Bezeichnung);
			}

			tmpChart.XAxisMax = Taps.Length - 1;

			return (TempSeriesInvis);
		}

		#endregion

		#region Ratio Diagramm

		/// <summary>
		/// Resets the look and y-axis defaults of the ratio chart; PaintDiagrams runs it before
		/// every redraw.
		/// </summary>
		private void InitializeChartRatio()
		{
			Peldetix.Library.CE.Controls.ChartControl.Chart TempChart;
			TempChart = ChartRatio;

			TempChart.AxisLineColor = Color.Black;
			TempChart.BackColor = Color.White;
			TempChart.BorderColor = Color.Black;
			TempChart.ChartBackColor = Color.White;
			TempChart.DrawScatterLine = true;
			TempChart.Filled = false;
			TempChart.LegendBackColor = Color.White;
			TempChart.LegendFont = new Font("Tahoma", 7, FontStyle.Bold);
			TempChart.LegendItemWidth = 0;
			TempChart.LegendPosition = Position.Bottom;
			TempChart.Location = new Point(8, 8);

			TempChart.ScaleLineColor = Color.Gray;
			TempChart.ShowBorder = false;
			TempChart.ShowLegend = true;
			TempChart.ShowPopUp = false;
			TempChart.ShowXYAxis = true;
			TempChart.XAxisFont = new Font("Tahoma", 7, FontStyle.Regular);
			TempChart.YAxisFont = new Font("Tahoma", 7, FontStyle.Regular);
			TempChart.YAxisMax = 0;
			TempChart.YAxisMin = 0;
			TempChart.YAxisPrecision = 1;
			TempChart.YScaleIntervals = 10;
		}

		/// <summary>
		/// Plots the measured ratio of up to three phases per tap as series A, B and C, then an
		/// upper and a lower limit line, and finally scales the y axis. Each tap's results are
		/// queried with the fixed reference tap and the current vector. A zero measured value is
		/// added as an empty point, so that phase shows no marker at that tap.
		/// </summary>
		private void DrawChartRatio()
		{
			using (new StatusForm(MainRes.ShowChart_LoadChart_DrawRatio))
			{
				Peldetix.Library.CE.Controls.ChartControl.Chart TempChart;
				TempChart = ChartRatio;

				float ymaxlimit = float.MaxValue;
				float yminlimit = 0;
				float ymax = 0;
				float ymin = float.MaxValue;
				// Cleared when any tap lacks an expected ratio; in that case neither limit line is
				// added to the chart.
				bool DrawLimits = true;

				//global define:
				TempChart.ClearAll();

				Series Seriesx = ScaleXAxisT(TempChart, Taps.Length - 1, 0);
				TempChart.AddSeries(Seriesx);

				Series[] Series =
											{
											new Series("A", Color.Blue, ChartType.Common, ScatterShape.Circle) { ShowSeriesLine=false, ShowXLabel=false },
											new Series("B", Color.Black, ChartType.Common, ScatterShape.Square) { ShowSeriesLine=false, ShowXLabel=false },
											new Series("C", Color.Green, ChartType.Common, ScatterShape.Triangle) { ShowSeriesLine=false, ShowXLabel=false },
											new Series("Limits", Color.Red, ChartType.Common, ScatterShape.Empty) { ShowSeriesLine=true, ShowXLabel=false, ShowLegend = true},
											new Series("", Color.Red, ChartType.Common, ScatterShape.Empty) { ShowSeriesLine=true, ShowXLabel=false, ShowLegend=false }
                                            };
				for (int ii = 0; ii < Taps.Length; ii++)
				{
					SetupTapsRow Tap = Taps[ii];
					TRResultsRow[] Results = Transformer.GetResultsTR(Header, Tap, TapSec, Vector);

					int jj;
					for (jj = 0; jj < Results.Length; jj++)
					{
						if (Results[jj].RatioMeasValue == 0.0f)
						{
							// Uebertragene Werte fuer Aenderungsprotokoll auf Null. Somit gehen sie nicht in die Berechnung des max/min Wertes ein.
							Series[jj].Add(null);
						}
						else
						{
							Series[jj].AddXY(ii, Results[jj].RatioMeasValue);
						}

						if (Results[jj].RatioMeasValue > ymax)
							ymax = Results[jj].RatioMeasValue;
						if (Results[jj].RatioMeasValue < ymin)
							ymin = Results[jj].RatioMeasValue;
					}

					// The expected ratio uses the nominal voltages of the first result's taps and
					// that result's phase, and the band is that ratio ± MaxRatioDev percent.
					// Example: an expected ratio of 20 with MaxRatioDev 0.5 gives dev 0.1 and
					// lines at 20.1 and 19.9.
					float defaultValue = ProfilTypes.CalcTR(Vector.TrafoCombi, Results[0].SetupTapPrim.Unom, Results[0].SetupTapSec.Unom, Vector.Kennzahl.i, Results[0].Phase);
					float dev = defaultValue * Vector.ProfilesRow.MaxRatioDev * 0.01f;
					float tmpyminlimit = defaultValue + dev;
					float tmpymaxlimit = defaultValue - dev;
					if (!float.IsNaN(dev))
					{
						// yminlimit tracks the highest upper line and ymaxlimit the lowest lower
						// line across all taps.
						if (tmpyminlimit > yminlimit)
							yminlimit = tmpyminlimit;
						if (tmpymaxlimit < ymaxlimit)
							ymaxlimit = tmpymaxlimit;
						Series[3].AddXY(ii, tmpyminlimit);
						Series[4].AddXY(ii, tmpymaxlimit);
					}
					else
					{
						Series[3].AddXY(ii, 0);
						Series[4].AddXY(ii, 0);
						DrawLimits = false;
					}
				}

				TempChart.AddSeries(Series[0]);
				TempChart.AddSeries(Series[1]);
				TempChart.AddSeries(Series[2]);
				if (DrawLimits)
				{
					TempChart.AddSeries(Series[3]);
					TempChart.AddSeries(Series[4]);
				}
				// The axis spans the limit band only when the lowest lower line is not above the
				// highest upper line. Otherwise it spans the measured values, including when no
				// tap produced limits and the start values 0 and float.MaxValue remain.
				if (float.IsNaN(yminlimit) || float.IsNaN(ymaxlimit) || (ymaxlimit > yminlimit))
					ScaleYAxis(TempChart, ymax, ymin, 0.0001f);
				else
					ScaleYAxis(TempChart, yminlimit, ymaxlimit, 0.0001f);

				ChartRatio.Refresh();
			}
		}
		#endregion


		#region Deviation Diagramm

		/// <summary>
		/// Resets the deviation chart to the same defaults as the ratio chart before each redraw.
		/// </summary>
		private void InitializeChartDeviation()
		{
			Peldetix.Library.CE.Controls.ChartControl.Chart TempChart;
			TempChart = ChartDeviation;

			TempChart.AxisLineColor = Color.Black;
			TempChart.BackColor = Color.White;
			TempChart.BorderColor = Color.Black;
			TempChart.ChartBackColor = Color.White;
			TempChart.DrawScatterLine = true;
			TempChart.Filled = false;
			TempChart.LegendBackColor = Color.White;
			TempChart.LegendFont = new Font("Tahoma", 7, FontStyle.Bold);
			TempChart.LegendItemWidth = 0;
			TempChart.LegendPosition = Position.Bottom;
			TempChart.Location = new Point(8, 8);

			TempChart.ScaleLineColor = Color.Gray;
			TempChart.ShowBorder = false;
			TempChart.ShowLegend = true;
			TempChart.ShowPopUp = false;
			TempChart.ShowXYAxis = true;
			TempChart.XAxisFont = new Font("Tahoma", 7, FontStyle.Regular);
			TempChart.YAxisFont = new Font("Tahoma", 7, FontStyle.Regular);
			TempChart.YAxisMax = 0;
			TempChart.YAxisMin = 0;
			TempChart.YAxisPrecision = 1;
			TempChart.YScaleIntervals = 10;
		}

		/// <summary>
		/// Plots each phase's deviation from its expected ratio per tap, with fixed red lines at
		/// plus and minus the profile's MaxRatioDev. Points with a zero measured value or a NaN
		/// deviation are added empty.
		/// </summary>
		private void DrawChartDeviation()
		{
			using (new StatusForm(MainRes.ShowChart_LoadChart_DrawDeviation))
			{
				Peldetix.Library.CE.Controls.ChartControl.Chart TempChart = ChartDeviation;

				//global define:
				TempChart.ClearAll();

				Series Seriesx = ScaleXAxisT(TempChart, Taps.Length - 1, 0);
				TempChart.AddSeries(Seriesx);


				Series[] Series =
											{
											new Series("A", Color.Blue, ChartType.Common, ScatterShape.Circle) { ShowSeriesLine=false, ShowXLabel=false },
											new Series("B", Color.Black, ChartType.Common, ScatterShape.Square) { ShowSeriesLine=false, ShowXLabel=false },
											new Series("C", Color.Green, ChartType.Common, ScatterShape.Triangle) { ShowSeriesLine=false, ShowXLabel=false },
											new Series("Limits", Color.Red, ChartType.Common, ScatterShape.Empty) { ShowSeriesLine=true, ShowXLabel=false, ShowLegend = true},
											new Series("", Color.Red, ChartType.Common, ScatterShape.Empty) { ShowSeriesLine=true, ShowXLabel=false, ShowLegend=false }
                                            };

				float yDevMax = Transformer.Profil.MaxRatioDev;
				float yDevMin = -1 * Transformer.Profil.MaxRatioDev;
				for (int ii = 0; ii < Taps.Length; ii++)
				{
					SetupTapsRow Tap = Taps[ii];
					TRResultsRow[] Results = Transformer.GetResultsTR(Header, Tap, TapSec, Vector);

					for (int jj = 0; jj < Results.Length; jj++)
					{
						// Use external value if possible
						float tc = ProfilTypes.CalcTR(Vector.TrafoCombi, Results[0].SetupTapPrim.Unom, Results[0].SetupTapSec.Unom, Vector.Kennzahl.i, Results[jj].Phase);
						// When no expected ratio can be calculated, the first result's measured
						// ratio becomes the reference passed to CalcDev.
						if (float.IsNaN(tc))
							tc = (Results[0].RatioMeasValue);

						float dev = Transformer.CalcDev(tc, Results[jj].RatioMeasValue);
						if (Results[jj].RatioMeasValue == 0f || float.IsNaN(dev))
						{
							// Uebertragene Werte fuer Aenderungsprotokoll auf Null. Somit gehen sie nicht in die Berechnung des max/min Wertes ein.
							Series[jj].Add(null);
						}
						else
						{
							Series[jj].AddXY(ii, dev);
						}
					}
					Series[3].AddXY(ii, yDevMax);
					Series[4].AddXY(ii, yDevMin);
				}
				TempChart.AddSeries(Series[0]);
				TempChart.AddSeries(Series[1]);
				TempChart.AddSeries(Series[2]);
				TempChart.AddSeries(Series[3]);
				TempChart.AddSeries(Series[4]);

				// The axis request is the limit band widened by half, independent of the measured
				// deviations. Example: MaxRatioDev 0.5 draws limits at ±0.5 and requests an axis
				// from −0.75 to 0.75.
				ScaleYAxis(TempChart, yDevMax * 1.5f, yDevMin * 1.5f, 0.0001f);
				ChartDeviation.Refresh();
			}
		}
		#endregion

		#region Overrides of Form

		/// <summary>
		/// Hides the base ShowDialog, so a form built with a null header, which has no controls,
		/// returns Cancel instead of being shown. Because this hides rather than overrides, the
		/// check applies only to calls made through a ShowChart reference.
		/// </summary>
		new public DialogResult ShowDialog()
		{
			if (Header == null)
				return DialogResult.Cancel;
			else
				return base.ShowDialog();
		}
		#endregion

		#region Controlsereignis'

		/// <summary>
		/// The winding system with more taps becomes the tap changer, with ties going to the
		/// primary, and the first tap of the other side is the reference. Example: one primary tap
		/// and 17 secondary taps put the secondary taps on the x axis, use the primary tap as
		/// reference and hide the button. The button appears only when both sides have more than
		/// one tap.
		/// </summary>
		private void cBVectors_SelectedValueChanged(object sender, EventArgs e)
		{
			SetupTapsRow[] primaryTaps = Transformer.GetTaps(Vector.WSPrimary);
			SetupTapsRow[] secondaryTaps = Transformer.GetTaps(Vector.WSSecondary);

			btnTCRef.Visible = FlagTCRefVisible = primaryTaps.Length > 1 && secondaryTaps.Length > 1;

			TrafoProfilStructure.WindingSystemRow TC = secondaryTaps.Length > primaryTaps.Length ? Vector.WSSecondary : Vector.WSPrimary;
			TrafoProfilStructure.WindingSystemRow Other = (Vector.WSPrimary == TC ? Vector.WSSecondary : Vector.WSPrimary);

			SetTCRef(TC, Transformer.GetTaps(Other)[0]);
			// Built after SetTCRef because it reads TapChangerWS, which SetTCRef has just set.
			this.TCRefChanger = new TCRefChanger(Transformer, Vector, TapChangerWS.WindingSystem, 0);
		}

		/// <summary>
		/// Both layouts end the tab control at y 208, just above the button panel at 209: 27 + 181
		/// when the top row is shown, 1 + 207 when it is not.
		/// </summary>
		private void SetTCRef(TrafoProfilStructure.WindingSystemRow TC, SetupTapsRow TapSec)
		{
			this.TapChangerWS = TC;
			this.TapSec = TapSec;
			this.btnTCRef.TextDefault = String.Format("Ref Tap: {0} {1}", TapSec.WindingSystemRow.WindingSystemShort, TapSec.Bezeichnung);

			try
			{
				if (FlagCBVisible || FlagTCRefVisible)
				{
					TCCharts.Top = 27;
					TCCharts.Height = 181;
				}
				else
				{
					TCCharts.Top = 1;
					TCCharts.Height = 207;
				}
			}
			catch (Exception)
			{ // .NET CF Fehler: Burneye (Set_Top)
			}

			PaintDiagrams();
		}

		/// <summary>
		/// Draws the ratio chart before the deviation chart; any exception ends the sequence
		/// silently and leaves the charts as far as they got.
		/// </summary>
		private void PaintDiagrams()
		{
			try
			{
				InitializeChartRatio();
				DrawChartRatio();
				InitializeChartDeviation();
				DrawChartDeviation();
			}
			catch { }
		}

		/// <summary>
		/// After the dialog closes, the tap-changer winding system becomes the side opposite to the
		/// one the dialog reports, and its RefTap becomes the fixed reference. Both charts are then
		/// redrawn, whatever the dialog's result.
		/// </summary>
		private void lblTCRef_Click(object sender, EventArgs e)
		{
			this.TCRefChanger.ShowDialog();
			SetTCRef(this.TCRefChanger.TC == DataAdapter.DataAdapter.WS.Primary ? Vector.WSSecondary : Vector.WSPrimary, this.TCRefChanger.RefTap);
		}

		private void btnClose_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void btnSave_Click(object sender, EventArgs e)
		{
			IBoard board = Firmware.BaseBoards.ActualBoard.GetBoard;
			// Repeats the prompt until the key path exists and the configuration reports the USB
			// disk, or the user cancels.
			while (!Directory.Exists(board.PathUSBKey) || !_config.DiskUSBAvaiable)
			{
				if (MessageBox2.Show(MainRes.Status_Warning, string.Format(MainRes.USBKey_NotAvaiable, DataAdapterKey.GetInstance.DataBaseFolderRootUser), MessageBoxButtons.OKCancel) == DialogResult.Cancel)
					return;
			}

			StatusForm dlg = new StatusForm();
			dlg.Show(MainRes.ShowChart_SaveChart_State_Title, "", false);

			try
			{
				string neworder = @"PELDETIX\DIAGRAMS\" + Transformer.Profil.Name + @"\";
				string saveDir = board.PathUSBKey + neworder;
				// The name is built from the header id formatted "MMddyy", the vector caption with
				// spaces and question marks removed, the tap-changer side and the reference tap
				// designation. The ratio and deviation files then add their own suffixes.
				string filename = saveDir + Header.HeaderId.ToString("MMddyy") +
													"_" + Vector.Caption.Replace(" ", "").Replace("?", "") +
													"_" + TapChangerSide.ToString() +
													"_" + TapSec.Bezeichnung;
				string filenameRatio = filename + "_ChartRatio.png";
				string filenameDev = filename + "_ChartDeviation.png";
				if (!Directory.Exists(saveDir))
					Directory.CreateDirectory(saveDir);

				dlg.UpdateShow(MainRes.ShowChart_SaveChart_State_Ratio);
				dlg.Show();
				// The charts are saved as currently drawn, so the files match the on-screen vector
				// and reference tap. They are written through a file stream, which opens the device
				// path as the directory above was made.
				using (FileStream fs = File.Create(filenameRatio))
					this.ChartRatio.GetBitmap().Save(fs, ImageFormat.Png);
				dlg.UpdateShow(MainRes.ShowChart_SaveChart_State_Deviation);
				dlg.Show();
				using (FileStream fs = File.Create(filenameDev))
					this.ChartDeviation.GetBitmap().Save(fs, ImageFormat.Png);
				dlg.Hide();

				MessageBox2.Show(MainRes.Status_OK, String.Format(MainRes.ShowChart_SuccessSave, neworder), MessageBoxButtons.OK);
				dlg.Close();
			}
			catch (Exception ex)
			{
				// On any failure the status form is closed before the error is shown; it is
				// disposed on both paths.
				dlg.Close();
				ExceptionHandler.ShowException(ex.Message, ex.StackTrace);
			}
			dlg.Dispose();
		}

		/// <summary>
		/// Shows actual chart-diagram on printer
		/// </summary>
		private void btnPrint_Click(object sender, EventArgs e)
		{
			// Passes the charts' current bitmaps with the header, vector, side and reference tap,
			// so the printout matches the screen.
			UniversalPrinter.GetInstance.PrintDiagrammWithMenu(Transformer, Header, Vector, TapChangerSide, TapSec, ChartRatio.GetBitmap(), ChartDeviation.GetBitmap());
		}

		private void ShowChart_Load(object sender, EventArgs e)
		{
		}
		#endregion

		#endregion
	}
}
