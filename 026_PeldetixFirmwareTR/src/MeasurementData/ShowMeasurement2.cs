/*
 * Shows the stored turns-ratio measurements of one transformer: a combo box lists the measurements
 * by date, and a grid shows the result rows of the selected one. The constructor builds the grid,
 * fills the combo box, preselects an entry and then loads that entry's results once by calling the
 * selection handler directly. Later selection changes swap the grid's DataSource. The grid
 * computes no text from bound fields: it raises CustomizeCell for every data cell, and that
 * handler works out the expected ratio, deviation and pass image from the row's vector group and
 * tap setup. Print passes the same selected measurement to the shared printer.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Peldetix.DataAdapter;
using static Peldetix.DataAdapter.TrafoProfilStructure;
using Peldetix.Controls;
using Peldetix.Library.CE.Forms;
using Peldetix.Library.CE.Controls;
using Peldetix.Library.TR.Devices;
using Peldetix.Firmware.Drivers.Prt;
using Peldetix.Firmware.TR.Res;

using Resco.Controls.SmartGrid;

namespace Peldetix.Firmware.TR.MeasurementData
{
    /// <summary>
    /// Zeigt die gespeicherten Übersetzungsmessungen eines Transformators: die Auswahl wählt eine
    /// Messung nach Datum, die Tabelle zeigt ihre Ergebnisse (Stufen, Phase, Übersetzung,
    /// Abweichung, Prüfstrom, Winkel, Bestanden); Print druckt die Messung.
    /// </summary>
    public class ShowMeasurement2 : ExtendedForm
    {
        /// <summary>
        /// These fonts are shared by all grid styles and the header; NewStyle uses FntNorm when no
        /// font is given.
        /// </summary>
        private Font FntNorm = new Font("Tahoma", 8.25f, FontStyle.Regular);
        private Font FntBold = new Font("Tahoma", 8.25f, FontStyle.Bold);

        private Transformer CurrentTransformer;
        /// <summary>
        /// Formats every measured value in the cells; it is taken from the main window's device at
        /// construction.
        /// </summary>
        private IDevice Device;
        private Config _config;

        private System.ComponentModel.IContainer components;
        private Button btnClose;
        private AdvSmartGrid sGResult;
        private ImageList iLChecked;
        private ArrowCombo cBMeasurements;
        private Button btnPrint;
        private Panel pnlCmdButtons;

        /// <summary>
        /// The columns are kept as fields because sGResult_CustomizeCell identifies the column of a
        /// cell by reference, comparing it against these objects.
        /// </summary>
        private Column cTapPrim;
        private Column cTapSec;
        private Column cPhase;
        private Column cRatio;
        private Column cDev;
        private Column cItest;
        private Column cAngle;
        private Column cPass;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            Peldetix.Library.CE.Resources.ComponentResourceManager resources = new Peldetix.Library.CE.Resources.ComponentResourceManager(typeof(Main));
            this.iLChecked = new ImageList();
            this.btnClose = new Button();
            this.btnPrint = new Button();
            this.pnlCmdButtons = new Panel();
            this.cBMeasurements = new ArrowCombo();
            this.sGResult = new AdvSmartGrid();
            this.pnlCmdButtons.SuspendLayout();
            this.SuspendLayout();
            // Bestanden/Nicht bestanden wie im Messfenster (Main).
            this.iLChecked.Images.Clear();
            this.iLChecked.Images.Add((Image)resources.GetObject("resource"));
            this.iLChecked.Images.Add((Image)resources.GetObject("resource1"));
            this.btnClose.Font = new Font("Tahoma", 9F, FontStyle.Regular);
            this.btnClose.Location = new Point(258, 4);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new Size(58, 25);
            this.btnClose.Text = "Close";
            this.btnClose.Click += new EventHandler(this.btnClose_Click);
            this.btnPrint.Font = new Font("Tahoma", 9F, FontStyle.Regular);
            this.btnPrint.Location = new Point(2, 4);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new Size(55, 25);
            this.btnPrint.Text = "Print";
            this.btnPrint.Click += new EventHandler(this.btnPrint_Click);
            this.pnlCmdButtons.Controls.Add(this.btnPrint);
            this.pnlCmdButtons.Controls.Add(this.cBMeasurements);
            this.pnlCmdButtons.Controls.Add(this.btnClose);
            this.pnlCmdButtons.Location = new Point(0, 208);
            this.pnlCmdButtons.Name = "pnlCmdButtons";
            this.pnlCmdButtons.Size = new Size(320, 32);
            this.cBMeasurements.BackColor = Color.DarkGray;
            this.cBMeasurements.Font = new Font("Tahoma", 10F, FontStyle.Regular);
            this.cBMeasurements.Location = new Point(62, 4);
            this.cBMeasurements.Name = "cBMeasurements";
            this.cBMeasurements.Size = new Size(192, 25);
            this.sGResult.Location = new Point(1, 1);
            this.sGResult.Name = "sGResult";
            this.sGResult.Size = new Size(318, 207);
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = Color.Yellow;
            this.ClientSize = new Size(320, 240);
            this.Controls.Add(this.pnlCmdButtons);
            this.Controls.Add(this.sGResult);
            this.FullScreen = true;
            this.Name = "ShowMeasurement2";
            this.pnlCmdButtons.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// InitGrid must run before any DataSource is set, so that the column fields exist when
        /// cells are customised. The handler is attached only after preselection and then called by
        /// hand, so the grid is loaded exactly once.
        /// </summary>
        public ShowMeasurement2(Transformer Transformer, TrafoCheckRow ActualResult)
        {
            InitializeComponent();

            cBMeasurements.UserFormat = FormatcBMeasurementItem;
            // Five button slots: Print goes in the first, Close in the last, and the three middle
            // slots stay empty.
            CmdButton.SetCmdButtons(pnlCmdButtons, new Button[] { btnPrint, null, null, null, btnClose }, new string[] { MainRes.MB_btnPrint, null, null, null, MainRes.MB_btnCancel });
            this.CurrentTransformer = Transformer;
            this._config = Config.GetInstance;
            this.Device = Main.GetInstance().DC.Device.TRDevice;

            InitGrid(sGResult);
            // The config colours overwrite the fixed yellow and blue set in InitGrid, so this must
            // come after InitGrid.
            BackColor = sGResult.BackgroundColor = _config.ColorBackground.Value;
            cBMeasurements.BackColor = pnlCmdButtons.BackColor;
            sGResult.HeaderBackColor = _config.ColorHeader.Value;
            sGResult.HeaderForeColor = _config.ColorHeaderText.Value;

            foreach (TRHeaderRow dr in CurrentTransformer.GetMeasurementsTR())
            {
                cBMeasurements.Items.Add(dr);
            }
            // Die Messung des gewählten Prüfdurchgangs ist vorgewählt, sonst die erste.
            if (cBMeasurements.Items.Count > 0)
            {
                // Looks up the measurement that belongs to ActualResult and selects the first
                // match. When ActualResult is null, or nothing matches, the empty array leads to
                // index 0, the first date in the list.
                TRHeaderRow[] rows = ActualResult != null ? CurrentTransformer.GetMeasurementsTR(ActualResult) : new TRHeaderRow[0];
                if (rows.Length > 0)
                    cBMeasurements.SelectedItem = rows[0];
                else
                    cBMeasurements.SelectedIndex = 0;
            }

            cBMeasurements.SelectedValueChanged += new EventHandler(cBMeasurements_SelectedValueChanged);
            // The handler ignores sender and e, so passing nulls is enough to load the preselected
            // measurement.
            cBMeasurements_SelectedValueChanged(null, null);
        }

        /// <summary>
        /// Combo items that are TRHeaderRows show their date in the user's configured format. Any
        /// other item falls back to its ToString.
        /// </summary>
        private string FormatcBMeasurementItem(object o)
        {
            TRHeaderRow Row = o as TRHeaderRow;
            if (Row != null)
                return _config.UserDateTimeFormat.ToStringDateTime(Row.Date);
            return o.ToString();
        }

        /// <summary>
        /// Ohne Messung wird das Fenster nicht gezeigt.
        /// </summary>
        public new DialogResult ShowDialog()
        {
            // CurrentMeasurement is null when the transformer has no measurements, and then the
            // form is never shown.
            if (CurrentMeasurement != null)
                return base.ShowDialog();
            return DialogResult.Cancel;
        }

        /// <summary>
        /// Every cell of a row recomputes the expected ratio and deviation, whichever column it
        /// belongs to. Any exception, for example a row without a vector group, is swallowed, so
        /// that cell stays uncustomised and drawing continues.
        /// </summary>
        private void sGResult_CustomizeCell(object sender, CustomizeCellEventArgs e)
        {
            try
            {
                if (e.Cell == null || e.Cell.Header)
                    return;

                TRResultsRow Row = (TRResultsRow)e.Cell.Row.Data;
                VectorGroupsRow Vector = Row.VectorGroupsRow;
                // A ratio of 0 or NaN means the row was not measured. Ratio, current and angle
                // then stay blank, and dev becomes NaN, which blanks Dev and Pass as well.
                bool measured = Row.RatioMeasValue != 0 && !float.IsNaN(Row.RatioMeasValue);
                // The expected ratio comes from the trafo combination, the nominal voltages of the
                // primary and secondary tap, the vector group index and the phase.
                float calc = ProfilTypes.CalcTR(Vector.TrafoCombi, Row.SetupTapPrim.Unom, Row.SetupTapSec.Unom, Vector.Kennzahl.i, Row.Phase);
                float dev = measured ? Transformer.CalcDev(calc, Row.RatioMeasValue) : float.NaN;

                if (e.Cell.Column == cTapPrim)
                    e.Cell.Text = Row.SetupTapPrim.Bezeichnung;
                else if (e.Cell.Column == cTapSec)
                    e.Cell.Text = Row.SetupTapSec.Bezeichnung;
                else if (e.Cell.Column == cPhase)
                    e.Cell.Text = Row.Phase.ToString();
                else if (e.Cell.Column == cRatio)
                    e.Cell.Text = measured ? Device.FormatTurnRatio(Row.RatioMeasValue, Row.Voltage) : "";
                else if (e.Cell.Column == cDev)
                    e.Cell.Text = float.IsNaN(dev) ? "" : Device.FormatDeviation(dev);
                else if (e.Cell.Column == cItest)
                    e.Cell.Text = measured ? Device.FormatCurrent(Row.CurrentValue) : "";
                else if (e.Cell.Column == cAngle)
                    e.Cell.Text = measured ? Device.FormatAngle(Row.AngleValue) : "";
                else if (e.Cell.Column == cPass)
                {
                    e.Cell.Text = "";
                    // CalcPassed gives a bool, and Convert.ToInt16 maps it to an image index:
                    // false to 0, true to 1. The text is cleared so that only the image shows.
                    e.Cell.Image = float.IsNaN(dev) ? null : iLChecked.Images[Convert.ToInt16(Transformer.CalcPassed(dev, Vector.ProfilesRow.MaxRatioDev))];
                }
            }
            catch
            { }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void btnPrint_Click(object sender, EventArgs e)
        {
            UniversalPrinter.GetInstance.PrintMeasurementWithMenu(CurrentTransformer, CurrentMeasurement);
        }

        /// <summary>
        /// Null when nothing is selected.
        /// </summary>
        private TRHeaderRow CurrentMeasurement
        {
            get { return cBMeasurements.SelectedItem as TRHeaderRow; }
        }

        /// <summary>
        /// When nothing is selected, the grid keeps its previous rows.
        /// </summary>
        private void cBMeasurements_SelectedValueChanged(object sender, EventArgs e)
        {
            if (CurrentMeasurement != null)
                sGResult.DataSource = CurrentTransformer.GetResultsTR(CurrentMeasurement);
        }

        /// <summary>
        /// The same style name is used for normal, alternating and selected rows, so selection does
        /// not change how a cell looks. CustomizeCells routes the column's cells through
        /// sGResult_CustomizeCell.
        /// </summary>
        private Column NewColumn(string HeaderText, string Name, int Width, string style)
        {
            Column col = new Column();
            col.AlternatingStyle = style;
            col.CustomizeCells = true;
            col.HeaderText = HeaderText;
            col.Name = Name;
            col.SelectionStyle = style;
            col.Style = style;
            col.Width = Width;
            return col;
        }

        private Resco.Controls.SmartGrid.Style NewStyle(string Name, Alignment align, Font fnt)
        {
            Resco.Controls.SmartGrid.Style style = new Resco.Controls.SmartGrid.Style();
            style.TextAlignment = align;
            style.Font = fnt == null ? FntNorm : fnt;
            style.Name = Name;
            return style;
        }

        /// <summary>
        /// The style names added here must match the strings passed to NewColumn. The column widths
        /// add up to 304 px.
        /// </summary>
        private void InitGrid(AdvSmartGrid grid)
        {
            grid.Styles.Clear();
            grid.Styles.Add(NewStyle("NormalC", Alignment.NearCenter, null));
            grid.Styles.Add(NewStyle("NormalR", Alignment.NearRight, null));
            grid.Styles.Add(NewStyle("Bold", Alignment.NearRight, FntBold));

            cTapPrim = NewColumn(MainRes.PrtRep_ColTitle_Tap + "1", "TapPrim", 32, "NormalC");
            cTapSec = NewColumn(MainRes.PrtRep_ColTitle_Tap + "2", "TapSec", 32, "NormalC");
            cPhase = NewColumn("P", "Phase", 16, "NormalC");
            cRatio = NewColumn(MainRes.Ratio_TurnRatioShort, "Ratio", 60, "Bold");
            cDev = NewColumn(MainRes.PrtRep_ColTitle_Dev, "Dev", 44, "NormalR");
            cItest = NewColumn(MainRes.PrtRep_ColTitle_Itest, "Itest", 44, "NormalR");
            cAngle = NewColumn(MainRes.PrtRep_ColTitle_Angle, "Angle", 46, "NormalR");
            cPass = NewColumn(MainRes.PrtRep_ColTitle_Pass, "Pass", 30, "NormalC");

            // These colours are defaults; the constructor replaces the background and header
            // colours with the config values afterwards.
            grid.BackgroundColor = Color.Yellow;
            grid.ColumnHeaderHeight = 17;
            grid.Columns.Clear();
            grid.Columns.Add(cTapPrim);
            grid.Columns.Add(cTapSec);
            grid.Columns.Add(cPhase);
            grid.Columns.Add(cRatio);
            grid.Columns.Add(cDev);
            grid.Columns.Add(cItest);
            grid.Columns.Add(cAngle);
            grid.Columns.Add(cPass);
            grid.Font = FntNorm;
            grid.FullRowSelect = true;
            grid.HeaderBackColor = Color.Blue;
            grid.HeaderFont = FntBold;
            grid.HeaderForeColor = SystemColors.ControlLightLight;
            grid.Multiselect = false;
            grid.RowHeight = 17;
            grid.ScrollBars = ScrollBars.Vertical;
            grid.ScrollHeight = 18;
            grid.ScrollWidth = 20;
            grid.CustomizeCell += new CustomizeCellHandler(sGResult_CustomizeCell);
        }
    }
}
