/*
 * Shows a sweep measurement as two side-by-side charts on a 320×240 full-screen form, each plotted
 * against frequency or test voltage. The left chart shows capacitance in pF or inductance in H,
 * and the right one shows tan delta or power factor in percent. The constructor builds the
 * controls and fills both charts once from the header's result rows. The axis descriptions set
 * during filling stay public, and Print passes them to the USB printer together with both chart
 * bitmaps.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Peldetix.DataAdapter;
using Peldetix.Library.CE.Controls;
using Peldetix.Library.CE.Forms;
using Peldetix.Library.CTD.DeviceControl;
using Peldetix.Firmware.Drivers.Prt.CAPO;
using Peldetix.Firmware.Res;
using CAPOHeaderRow = Peldetix.DataAdapter.TrafoProfilStructure.CAPOHeaderRow;
using CAPOResultRow = Peldetix.DataAdapter.TrafoProfilStructure.CAPOResultRow;
using ChartCtrl = Peldetix.Library.CE.Controls.ChartControl.Chart;
using Series = Peldetix.Library.CE.Controls.ChartControl.Series;

namespace Peldetix.Firmware.Capo.MeasurementData.Chart
{
    /// <summary>
    /// Diagram of one frequency or voltage sweep: capacitance (or inductance, see ChartHelper) and
    /// tan delta / power factor over the test frequency or test voltage; Print hands both pictures
    /// to the USB printer.
    /// </summary>
    public class ShowChart : ExtendedForm
    {
        /// <summary>
        /// Chooses whether the result rows are plotted against Freq or Utest.
        /// </summary>
        public enum UnitXAxis
        {
            freq,
            volt
        }

        /// <summary>
        /// Name and unit of one chart axis (used in the captions and on the printout).
        /// </summary>
        public class FormatAxis
        {
            public string Name;
            public string Unit;
            /// <summary>
            /// Min and Max come from ChartHelper only for the Cx/Lx axis; the other axes keep 0.
            /// </summary>
            public float Min;
            public float Max;

            public FormatAxis(string Name, string Unit, float Min, float Max)
            {
                this.Name = Name;
                this.Unit = Unit;
                this.Min = Min;
                this.Max = Max;
            }

            /// <summary>
            /// Caption text: Name "Cx" with Unit "pF" gives "Cx [pF]", which the labels insert into
            /// MainRes.ShowChart_ChartX.
            /// </summary>
            public override string ToString()
            {
                return string.Format("{0} [{1}]", Name, Unit);
            }
        }

        private ChartCtrl ChartCx;
        private ChartCtrl ChartPF;
        private Label lblCx;
        private Label lblPF;
        private Panel pnlCmdButtons;
        private Button btnPrint;
        private Button btnClose;

        /// <summary>
        /// Used only for printing; the charts are built from Header.
        /// </summary>
        private readonly Transformer Trafo;
        private readonly CAPOHeaderRow Header;
        public FormatAxis XAxis;
        public FormatAxis YAxisCx;
        public FormatAxis YAxisPF;

        public ShowChart(UnitXAxis Unit, Transformer Trafo, CAPOHeaderRow Header)
        {
            this.Trafo = Trafo;
            this.Header = Header;
            InitializeComponent();
            CmdButton.SetCmdButtons(pnlCmdButtons, new Button[] { btnPrint, btnClose },
                new string[] { MainRes.MB_btnPrint, MainRes.MB_btnOK });
            this.BackColor = Config.GetInstance.ColorBackground.Value;
            // Must follow InitializeComponent because it adds series to the chart controls and
            // sets label text created there.
            FillCharts(Unit);
        }

        private void InitializeComponent()
        {
            this.lblCx = new Label();
            this.lblPF = new Label();
            this.ChartCx = new ChartCtrl();
            this.ChartPF = new ChartCtrl();
            this.pnlCmdButtons = new Panel();
            this.btnPrint = new Button();
            this.btnClose = new Button();
            this.pnlCmdButtons.SuspendLayout();
            this.SuspendLayout();
            this.lblCx.Location = new Point(2, 2);
            this.lblCx.Size = new Size(156, 16);
            this.lblPF.Location = new Point(162, 2);
            this.lblPF.Size = new Size(156, 16);
            this.ChartCx.Location = new Point(2, 20);
            this.ChartCx.Size = new Size(156, 186);
            this.ChartCx.ShowLegend = false;
            this.ChartPF.Location = new Point(162, 20);
            this.ChartPF.Size = new Size(156, 186);
            this.ChartPF.ShowLegend = false;
            this.btnPrint.Location = new Point(198, 3);
            this.btnPrint.Size = new Size(58, 25);
            this.btnPrint.Text = "Print";
            this.btnPrint.Click += new EventHandler(this.btnPrint_Click);
            this.btnClose.Location = new Point(262, 3);
            this.btnClose.Size = new Size(58, 25);
            this.btnClose.Text = "OK";
            this.btnClose.Click += delegate(object s, EventArgs e) { this.Close(); };
            this.pnlCmdButtons.Controls.Add(this.btnPrint);
            this.pnlCmdButtons.Controls.Add(this.btnClose);
            this.pnlCmdButtons.Location = new Point(0, 209);
            this.pnlCmdButtons.Size = new Size(320, 31);
            this.ClientSize = new Size(320, 240);
            this.ControlBox = false;
            this.Controls.Add(this.lblCx);
            this.Controls.Add(this.lblPF);
            this.Controls.Add(this.ChartCx);
            this.Controls.Add(this.ChartPF);
            this.Controls.Add(this.pnlCmdButtons);
            this.FullScreen = true;
            this.Name = "ShowChart";
            this.pnlCmdButtons.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// One point per result row, in the order of the rows. The left chart shows Cx (or Lx when
        /// the first result is inductive), the right one tan delta or PF as configured.
        /// </summary>
        private void FillCharts(UnitXAxis Unit)
        {
            CAPOResultRow[] rows = Header.GetCAPOResultRows();
            bool showPF = Config.GetInstance.bShow_PF;
            XAxis = Unit == UnitXAxis.freq ? new FormatAxis("f", "Hz", 0, 0) : new FormatAxis("U", "V", 0, 0);
            YAxisPF = showPF ? new FormatAxis("PF", "%", 0, 0) : new FormatAxis("tan d", "%", 0, 0);
            // With no rows the Cx axis still gets a default description, so printing has all three
            // axes, but no series is added and both labels stay empty.
            if (rows.Length == 0)
            {
                YAxisCx = new FormatAxis("Cx", "pF", 0, 0);
                return;
            }
            ChartHelper.ChartType type = ChartHelper.FindChartType(rows);
            // ChartHelper decides from the rows whether to show inductance. For capacitance the
            // limits are scaled by 1e12 like the values, so 2.2e-9 becomes 2200 pF.
            bool ind = type.IndCap == ChartHelper.ShowIndCap.L;
            YAxisCx = ind ? new FormatAxis("Lx", "H", type.MinYValue, type.MaxYValue)
                          : new FormatAxis("Cx", "pF", type.MinYValue * 1e12f, type.MaxYValue * 1e12f);

            Series sCx = new Series(YAxisCx.Name, Color.Blue, Peldetix.Library.CE.Controls.ChartControl.ChartType.Scatter_with_line, Peldetix.Library.CE.Controls.ChartControl.ScatterShape.Circle);
            Series sPF = new Series(YAxisPF.Name, Color.Red, Peldetix.Library.CE.Controls.ChartControl.ChartType.Scatter_with_line, Peldetix.Library.CE.Controls.ChartControl.ScatterShape.Circle);
            foreach (CAPOResultRow r in rows)
            {
                double x = Unit == UnitXAxis.freq ? r.Freq : r.Utest;
                // Lx comes from Calc_Lp, and Cx is scaled to pF. Tan delta or PF is multiplied by
                // 100 for percent, so 0.0035 plots as 0.35.
                double y = ind ? GotResultEventArgs.Calc_Lp(r) : r.fCx * 1e12;
                double t = showPF ? GotResultEventArgs.Calc_PF(r) * 100 : r.ftand * 100;
                // Points are added in row order and labelled with x rounded to a whole number, so
                // 1000.4 Hz becomes "1000".
                sCx.AddXY(y, x, x.ToString("F0"));
                sPF.AddXY(t, x, x.ToString("F0"));
            }
            ChartCx.AddSeries(sCx);
            ChartPF.AddSeries(sPF);
            lblCx.Text = string.Format(MainRes.ShowChart_ChartX, YAxisCx);
            lblPF.Text = string.Format(MainRes.ShowChart_ChartX, YAxisPF);
        }

        private void btnPrint_Click(object sender, EventArgs e)
        {
            // Prints the charts as currently rendered, via their bitmaps, together with the axis
            // descriptions set in FillCharts.
            PrinterUSB.GetInstance.PrintDiagrams(Trafo, Header, ChartCx.GetBitmap(), ChartPF.GetBitmap(), XAxis, YAxisCx, YAxisPF);
        }
    }
}
