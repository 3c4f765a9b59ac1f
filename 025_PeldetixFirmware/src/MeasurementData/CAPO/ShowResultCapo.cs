/*
 * Shows the measurements of one transformer check in two grids that share one panel: a header grid
 * with one row per measurement and a detail grid with the result rows of the selected headers.
 * Only one grid is visible at a time, and ShowButtons swaps the grids and their command buttons.
 * ShowDetails or ShowDetailsNoProfil loads the header rows, records each measurement file's size
 * and opens the form modally. Result files are read lazily by CacheResults under a 1 MB budget.
 * Deletions are only queued in DelHeaders, ModHeaders and DataStatus until SaveResults writes them
 * back, either from OnClosing after the user agrees or from mnuFileSave_Click.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Text;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using System.Linq;

using Resco.Controls.SmartGrid;

using Peldetix.Library.CE;
using Peldetix.Library.CE.Forms;
using Peldetix.Library.CE.Settings;
using Peldetix.Library.CE.Misc;

using Peldetix.Library.CTD.Devices;
using Peldetix.Library.CTD;

using Peldetix.Firmware.Capo.MeasurementData;
using Peldetix.Firmware.Capo.Drivers.Export;
using Peldetix.Firmware.BaseBoards;
using Peldetix.Firmware.Drivers.Prt.CAPO;
using Peldetix.Firmware.TR;
using Peldetix.Firmware.Res;
using Peldetix.Firmware.Drivers.Prt;

using Peldetix.Controls;
using Peldetix.Library.CE.Controls;

using Config = Peldetix.Firmware.Config;

using TP = Peldetix.DataAdapter.TrafoProfilStructure;
using Peldetix.DataAdapter;

namespace Peldetix.Firmware.MeasurementData.CAPO
{
	/// <summary>
	/// Modal, full-screen result browser for CAPO measurements; each instance serves one
	/// ShowDetails or ShowDetailsNoProfil call, because both dispose the grids once the dialog
	/// closes.
	/// </summary>
	public class ShowResultCapo : ExtendedForm
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.Button btnShowDetails;
		private Peldetix.Controls.AdvSmartGrid smgDetails;
		private Peldetix.Controls.AdvSmartGrid smgHeader;
		private System.Windows.Forms.Panel pnlCmdButtons;
		private System.Windows.Forms.Button btnHeaderDelete;
		private System.Windows.Forms.Button btnHeaderGraph;
		private System.Windows.Forms.Button btnDetailPrint;
		private System.Windows.Forms.Button btnHeaderPrint;
		private System.Windows.Forms.Button btnShowHeader;
		private System.Windows.Forms.Button btnDetailDelete;
		private System.Windows.Forms.Button btnDetailGraph;
		private System.Windows.Forms.Panel panel1;

		/// <summary>
		/// Change flags for the current call; both entry methods reset them, and ShowDetails
		/// returns a copy of them to its caller.
		/// </summary>
		private ResultShowResult DataStatus;
		public Transformer Trafo { get; set; }
		/// <summary>
		/// Set by btnHeaderDelete_Click once the structure holds no CAPOHeader rows, and cleared in
		/// OnClosing when the user declines to save.
		/// </summary>
		public bool DeleteTrafoCheck;
		private Config _cfg;

		/// <summary>
		/// Header-grid columns created in InitGridHeaderHeader; smgHeader_CustomizeCell compares
		/// against these references to pick each cell's text.
		/// </summary>
		private Column cHTime;
		private Column cHMode;
		private Column cHRange;
		private Column cHRem;


		/// <summary>
		/// Device-control singleton whose CapoDevice formatters turn the raw result values into
		/// detail-cell text.
		/// </summary>
		private Peldetix.Library.CTD.DeviceControlDev _dc;


		/// <summary>
		/// Detail-grid columns created in InitGridHeaderDetails and matched by reference in
		/// smgDetails_CustomizeCell.
		/// </summary>
		private Column cDTime;
		private Column cDConfig;
		private Column cDFreq;
		private Column cDCaption;
		private Column cDUtest;
		private Column cDCx;
		private Column cDtand;
		private Column cDtandcorr;
		private Column cDTemp;
		private Column cDItx;
		private Column cDPfe;

		/// <summary>
		/// True when opened through ShowDetails, false through ShowDetailsNoProfil; SaveResults
		/// deletes the transformer check after its last header is gone only when this is true.
		/// </summary>
		private bool boolWithProfile;

		/// <summary>
		/// Total size in bytes of all measurement files of the check; CacheResults compares it with
		/// MAXFILESIZES to decide whether to unload unselected headers. LoadResults keeps its own
		/// local count of the same name.
		/// </summary>
		long totalSize = 0;


		/// <summary>
		/// Headers shown in the header grid; the grid receives a ToArray copy, so the DataSource
		/// must be reassigned after this list changes.
		/// </summary>
		private List<TP.CAPOHeaderRow> AllHeaders = new List<TP.CAPOHeaderRow>();
		/// <summary>
		/// Headers that lost some, but not all, of their result rows and must be rewritten through
		/// Trafo.SaveMeasurement when saving.
		/// </summary>
		private List<TP.CAPOHeaderRow> ModHeaders = new List<TP.CAPOHeaderRow>();
		/// <summary>
		/// Full paths of measurement files that SaveResults deletes from disk.
		/// </summary>
		private List<string> DelHeaders = new List<string>();

		/// <summary>
		/// Scratch lists that CacheResults clears and refills on every call from the current header
		/// selection.
		/// </summary>
		private List<TP.CAPOHeaderRow> SelRows = new List<TP.CAPOHeaderRow>();
		private List<TP.CAPOHeaderRow> UnSelRows = new List<TP.CAPOHeaderRow>();
		/// <summary>
		/// Budget in bytes for result files held in memory at once.
		/// </summary>
		private const long MAXFILESIZES = 1000000; //1 MB

		/// <summary>
		/// InitGridHeaderHeader must run before InitGridHeaderDetails, because it assigns _cfg and
		/// the detail setup reads _cfg.bShow_PF.
		/// </summary>
		public ShowResultCapo()
		{
			InitializeComponent();
			_dc = Peldetix.Library.CTD.DeviceControlDev.GetInstance();
			InitGridHeaderHeader();
			InitGridHeaderDetails();

			this.btnClose.Text = MainResMB.MB_btnClose;
			// Centres the close button horizontally on the form while keeping its designer Y
			// position.
			this.btnClose.Location = new Point(this.Width / 2 - this.btnClose.Width / 2, this.btnClose.Location.Y);
			this.btnClose.BringToFront();

			// Both grids take panel1's exact bounds and overlay each other; visibility alone
			// decides which one the user sees.
			this.smgDetails.Location = this.smgHeader.Location = this.panel1.Location;
			this.smgDetails.Size = this.smgHeader.Size = this.panel1.Size;

			// Header-view and detail-view buttons go into the same command panel; ShowButtons then
			// shows only the set that belongs to the active view.
			CmdButton.SetCmdButtons(this.pnlCmdButtons,
				new Button[] { btnShowDetails, btnHeaderGraph, btnHeaderDelete, btnHeaderPrint, btnClose },
				new string[] { MainResMB.MB_btnDetail, MainRes.MB_btnDiagram, MainResMB.MB_btnDelete, MainResMB.MB_btnPrintMenu, MainRes.MB_btnEsc });
			CmdButton.SetCmdButtons(this.pnlCmdButtons,
				new Button[] { btnShowHeader, btnDetailGraph, btnDetailDelete, btnDetailPrint, null },
				new string[] { MainResMB.MB_btnHeader, MainRes.MB_btnDiagram, MainResMB.MB_btnDelete, MainResMB.MB_btnPrintMenu, null });
			ShowButtons(true);

			this.cHMode.HeaderText = MainRes.ColTitle_Mode;
			this.cHRange.HeaderText = MainRes.ColTitle_Range;
			this.cHRem.HeaderText = MainRes.ColTitle_Remarks;

			// Both print buttons open the same print and export menu.
			this.btnDetailPrint.Click += new EventHandler(btnHeaderPrint_Click);
			this.btnHeaderPrint.Click += new EventHandler(btnHeaderPrint_Click);
		}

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

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.btnClose = new System.Windows.Forms.Button();
            this.btnShowDetails = new System.Windows.Forms.Button();
            this.smgDetails = new Peldetix.Controls.AdvSmartGrid();
            this.smgHeader = new Peldetix.Controls.AdvSmartGrid();
            this.pnlCmdButtons = new System.Windows.Forms.Panel();
            this.btnDetailGraph = new System.Windows.Forms.Button();
            this.btnDetailDelete = new System.Windows.Forms.Button();
            this.btnShowHeader = new System.Windows.Forms.Button();
            this.btnHeaderPrint = new System.Windows.Forms.Button();
            this.btnHeaderDelete = new System.Windows.Forms.Button();
            this.btnHeaderGraph = new System.Windows.Forms.Button();
            this.btnDetailPrint = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.pnlCmdButtons.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(253, 4);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(64, 20);
            this.btnClose.TabIndex = 2;
            this.btnClose.Text = "Close";
            this.btnClose.Click += new System.EventHandler(this.btnShowClose_Click);
            // 
            // btnShowDetails
            // 
            this.btnShowDetails.Location = new System.Drawing.Point(3, 4);
            this.btnShowDetails.Name = "btnShowDetails";
            this.btnShowDetails.Size = new System.Drawing.Size(57, 20);
            this.btnShowDetails.TabIndex = 66;
            this.btnShowDetails.Text = "Details";
            this.btnShowDetails.Click += new System.EventHandler(this.btnShowDetails_Click);
            // 
            // smgDetails
            // 
            this.smgDetails.Location = new System.Drawing.Point(53, 3);
            this.smgDetails.Name = "smgDetails";
            this.smgDetails.Size = new System.Drawing.Size(167, 73);
            this.smgDetails.TabIndex = 67;
            this.smgDetails.TooltipBackColor = System.Drawing.Color.Empty;
            this.smgDetails.TooltipForeColor = System.Drawing.Color.Empty;
            // 
            // smgHeader
            // 
            this.smgHeader.Location = new System.Drawing.Point(16, 93);
            this.smgHeader.Multiselect = false;
            this.smgHeader.Name = "smgHeader";
            this.smgHeader.Size = new System.Drawing.Size(276, 73);
            this.smgHeader.TabIndex = 68;
            this.smgHeader.TooltipBackColor = System.Drawing.Color.Empty;
            this.smgHeader.TooltipForeColor = System.Drawing.Color.Empty;
            // 
            // pnlCmdButtons
            // 
            this.pnlCmdButtons.Controls.Add(this.btnDetailGraph);
            this.pnlCmdButtons.Controls.Add(this.btnDetailDelete);
            this.pnlCmdButtons.Controls.Add(this.btnShowHeader);
            this.pnlCmdButtons.Controls.Add(this.btnHeaderPrint);
            this.pnlCmdButtons.Controls.Add(this.btnHeaderDelete);
            this.pnlCmdButtons.Controls.Add(this.btnHeaderGraph);
            this.pnlCmdButtons.Controls.Add(this.btnDetailPrint);
            this.pnlCmdButtons.Controls.Add(this.btnShowDetails);
            this.pnlCmdButtons.Controls.Add(this.btnClose);
            this.pnlCmdButtons.Location = new System.Drawing.Point(0, 209);
            this.pnlCmdButtons.Name = "pnlCmdButtons";
            this.pnlCmdButtons.Size = new System.Drawing.Size(320, 31);
            // 
            // btnDetailGraph
            // 
            this.btnDetailGraph.Location = new System.Drawing.Point(66, 11);
            this.btnDetailGraph.Name = "btnDetailGraph";
            this.btnDetailGraph.Size = new System.Drawing.Size(57, 20);
            this.btnDetailGraph.TabIndex = 72;
            this.btnDetailGraph.Text = "Graph";
            this.btnDetailGraph.Click += new System.EventHandler(this.btnDetailGraph_Click);
            // 
            // btnDetailDelete
            // 
            this.btnDetailDelete.Location = new System.Drawing.Point(136, 11);
            this.btnDetailDelete.Name = "btnDetailDelete";
            this.btnDetailDelete.Size = new System.Drawing.Size(57, 20);
            this.btnDetailDelete.TabIndex = 71;
            this.btnDetailDelete.Text = "Delete";
            this.btnDetailDelete.Click += new System.EventHandler(this.btnDetailDelete_Click);
            // 
            // btnShowHeader
            // 
            this.btnShowHeader.Location = new System.Drawing.Point(3, 11);
            this.btnShowHeader.Name = "btnShowHeader";
            this.btnShowHeader.Size = new System.Drawing.Size(57, 20);
            this.btnShowHeader.TabIndex = 70;
            this.btnShowHeader.Text = "Header";
            this.btnShowHeader.Click += new System.EventHandler(this.btnShowHeader_Click);
            // 
            // btnHeaderPrint
            // 
            this.btnHeaderPrint.Location = new System.Drawing.Point(199, 11);
            this.btnHeaderPrint.Name = "btnHeaderPrint";
            this.btnHeaderPrint.Size = new System.Drawing.Size(57, 20);
            this.btnHeaderPrint.TabIndex = 69;
            this.btnHeaderPrint.Text = "Prt/Exp";
            // 
            // btnHeaderDelete
            // 
            this.btnHeaderDelete.Location = new System.Drawing.Point(129, 4);
            this.btnHeaderDelete.Name = "btnHeaderDelete";
            this.btnHeaderDelete.Size = new System.Drawing.Size(57, 20);
            this.btnHeaderDelete.TabIndex = 69;
            this.btnHeaderDelete.Text = "Delete";
            this.btnHeaderDelete.Click += new System.EventHandler(this.btnHeaderDelete_Click);
            // 
            // btnHeaderGraph
            // 
            this.btnHeaderGraph.Location = new System.Drawing.Point(66, 4);
            this.btnHeaderGraph.Name = "btnHeaderGraph";
            this.btnHeaderGraph.Size = new System.Drawing.Size(57, 20);
            this.btnHeaderGraph.TabIndex = 68;
            this.btnHeaderGraph.Text = "Graph";
            this.btnHeaderGraph.Click += new System.EventHandler(this.btnHeaderGraph_Click);
            // 
            // btnDetailPrint
            // 
            this.btnDetailPrint.Location = new System.Drawing.Point(164, 4);
            this.btnDetailPrint.Name = "btnDetailPrint";
            this.btnDetailPrint.Size = new System.Drawing.Size(57, 20);
            this.btnDetailPrint.TabIndex = 67;
            this.btnDetailPrint.Text = "Print";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.smgHeader);
            this.panel1.Controls.Add(this.smgDetails);
            this.panel1.Location = new System.Drawing.Point(1, 1);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(318, 207);
            // 
            // ShowResultCapo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(320, 240);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.pnlCmdButtons);
            this.FullScreen = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ShowResultCapo";
            this.Text = "Result Details";
            this.pnlCmdButtons.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Headerzeile im Grid
		/// </summary>
		private void InitGridHeaderHeader()
		{
			// First assignment of _cfg; the detail-grid setup and the cell formatters depend on
			// it.
			this._cfg = Config.GetInstance;
			this.smgHeader.Styles.Clear();
			this.smgHeader.Styles.Add(SmartGridHelper.NewStyle("NormalC", Resco.Controls.SmartGrid.Alignment.MiddleCenter));
			this.smgHeader.Styles.Add(SmartGridHelper.NewStyle("NormalR", Resco.Controls.SmartGrid.Alignment.MiddleRight));

			// The last argument of each column names one of the two styles added just above,
			// setting centred or right alignment.
			this.cHTime = SmartGridHelper.NewColumn("Time", "Date", 120, "NormalR");
			this.cHMode = SmartGridHelper.NewColumn("Mode", "Mode", 80, "NormalC");
			this.cHRange = SmartGridHelper.NewColumn("Range", "IRange", 85, "NormalC");
			this.cHRem = SmartGridHelper.NewColumn("Remarks", "Remarks", 45, "NormalC");

			this.smgHeader.Columns.Add(cHTime);
			this.smgHeader.Columns.Add(cHMode);
			this.smgHeader.Columns.Add(cHRange);

			this.smgHeader.AutoScroll = true;
			this.smgHeader.BackgroundColor = Color.Yellow;
			this.smgHeader.Font = new Font("Tahoma", 8.25F, FontStyle.Regular);
			this.smgHeader.HeaderBackColor = Color.Blue;
			this.smgHeader.HeaderFont = new Font("Tahoma", 8.25F, FontStyle.Bold);
			this.smgHeader.HeaderForeColor = SystemColors.ControlLightLight;
			this.smgHeader.RowHeight = 17;
			this.smgHeader.ScrollBars = ScrollBars.Vertical;
			this.smgHeader.ScrollHeight = 18;
			this.smgHeader.DoubleBuffered = false;
			this.smgHeader.ScrollWidth = 16;

			// Full-row multi-select; the selection feeds GetSelCAPOHeader, which every detail,
			// print, export and graph action reads.
			this.smgHeader.FullRowSelect = true;
			this.smgHeader.Multiselect = true;

			// Cell text is filled on demand by the handler, and selection changes refresh the
			// state of the Graph and Delete buttons.
			this.smgHeader.CustomizeCell += new CustomizeCellHandler(smgHeader_CustomizeCell);
			this.smgHeader.SelectionChangedAfter += new SelectionChangingHandler(smgHeader_SelectionChangedAfter);
			this.smgHeader.DoubleClick += new EventHandler(smgHeader_DoubleClick);

			this.smgHeader.SortAsc = false;
			this.smgHeader.SetDataMembers(new Peldetix.Controls.AdvSmartGrid.DataMemberColumn(cHTime, "Date"), new Peldetix.Controls.AdvSmartGrid.DataMemberColumn(cHMode, "Mode"));
		}


		private void InitGridHeaderDetails()
		{
			this.smgDetails.Styles.Clear();
			this.smgDetails.Styles.Add(SmartGridHelper.NewStyle("NormalC", Resco.Controls.SmartGrid.Alignment.MiddleCenter));
			this.smgDetails.Styles.Add(SmartGridHelper.NewStyle("NormalR", Resco.Controls.SmartGrid.Alignment.MiddleRight));

			// The fourth argument of each column names a style added just above.
			this.cDTime = SmartGridHelper.NewColumn("Time", "TimeRel", 40, "NormalC");
			this.cDConfig = SmartGridHelper.NewColumn("Config", "Config", 50, "NormalC");
			this.cDCaption = SmartGridHelper.NewColumn("Caption", "Caption", 50, "NormalC");
			this.cDFreq = SmartGridHelper.NewColumn("Freq", "Freq", 50, "NormalC");
			this.cDUtest = SmartGridHelper.NewColumn("Utest", "Utest", 45, "NormalC");
			this.cDCx = SmartGridHelper.NewColumn("Cxp", "Cx", 60, "NormalC");
            // Both tand columns get header text for either power factor or tand, depending on
            // bShow_PF; the cell text is chosen the same way in smgDetails_CustomizeCell.
            if (_cfg.bShow_PF){
                this.cDtand = SmartGridHelper.NewColumn("PF/Q", "tand", 50, "NormalC");
                this.cDtandcorr = SmartGridHelper.NewColumn("PF ϑ", "tand", 50, "NormalC");
            }
            else{
                this.cDtand = SmartGridHelper.NewColumn("Tand/Q", "tand", 50, "NormalC");
                this.cDtandcorr = SmartGridHelper.NewColumn("Tand ϑ", "tand", 50, "NormalC");
            }
			this.cDTemp = SmartGridHelper.NewColumn("Temp", "Temp", 45, "NormalC");
			this.cDItx = SmartGridHelper.NewColumn("Itx", "Ix", 60, "NormalC");
			this.cDPfe = SmartGridHelper.NewColumn("P/Pfe", "Pfe", 60, "NormalC");

			this.smgDetails.Columns.Add(cDConfig);
			this.smgDetails.Columns.Add(cDCaption);
			this.smgDetails.Columns.Add(cDCx);
			this.smgDetails.Columns.Add(cDtand);

            // The oil-temperature-corrected column appears only when that setting is on; its
            // position right after the plain tand column is fixed by this order of Add calls.
            if (Config.GetInstance.ShowOilCorrection.Value){
                this.smgDetails.Columns.Add(cDtandcorr);
            }
            
			this.smgDetails.Columns.Add(cDFreq);
			this.smgDetails.Columns.Add(cDUtest);
			this.smgDetails.Columns.Add(cDItx);
			this.smgDetails.Columns.Add(cDPfe);
			this.smgDetails.Columns.Add(cDTemp);
			this.smgDetails.Columns.Add(cDTime);


			// Single selection, because btnDetailDelete_Click acts on ActiveRowIndex only.
			this.smgDetails.Multiselect = false;

			this.smgDetails.AutoScroll = true;
			this.smgDetails.BackgroundColor = Color.Yellow;
			this.smgDetails.Font = new Font("Tahoma", 8.25F, FontStyle.Regular);
			this.smgDetails.HeaderBackColor = Color.Blue;
			this.smgDetails.HeaderFont = new Font("Tahoma", 8.25F, FontStyle.Bold);
			this.smgDetails.HeaderForeColor = SystemColors.ControlLightLight;
			this.smgDetails.RowHeight = 17;
			this.smgDetails.ScrollBars = ScrollBars.Both;
			this.smgDetails.ScrollHeight = 14;
			this.smgDetails.ScrollWidth = 14;
			this.smgDetails.DoubleBuffered = false;
			this.smgDetails.ScrollWidth = 16;

			this.smgDetails.FullRowSelect = true;


			this.smgDetails.SelectionChanged += new EventHandler(smgDetails_SelectionChanged);
			this.smgDetails.CustomizeCell += new CustomizeCellHandler(smgDetails_CustomizeCell);

		}


		/// <summary>
		/// Fills each data cell from the CAPOResultRow bound to its grid row, choosing a formatter
		/// by which column the cell belongs to; any exception is swallowed and the cell keeps
		/// whatever text it had.
		/// </summary>
		private void smgDetails_CustomizeCell(object sender, CustomizeCellEventArgs e)
		{
            try{
                if (e.Cell.Header)
				    return;
                TP.CAPOResultRow row = (TP.CAPOResultRow)e.Cell.Row.Data;

                // Reading fields of a deleted or detached DataRow throws, so these rows show a
                // placeholder instead of values.
                if (row.RowState == DataRowState.Deleted || row.RowState == DataRowState.Detached)
                {
                    e.Cell.Text = "**";
                    return;
                }

                if (e.Cell.Column == cDTemp)
                    e.Cell.Text = _dc.Device.CapoDevice.FormatTemp.Format(row.Temp);
                else if (e.Cell.Column == cDTime)
                {
                    // A relative time of zero is shown as an empty cell rather than as a formatted
                    // zero.
                    if (row.TimeRel != 0)
                        e.Cell.Text = _dc.Device.CapoDevice.FormatTime.Format(row.TimeRel);
                    else
                        e.Cell.Text = "";
                }
                else if (e.Cell.Column == cDUtest)
                    e.Cell.Text = _dc.Device.CapoDevice.FormatVolt.Format(row.Utest, "{0} {1}");
                else if (e.Cell.Column == cDCaption)
                    e.Cell.Text = row.Caption;
                else if (e.Cell.Column == cDFreq)
                    e.Cell.Text = row.FreqRange;
                else if (e.Cell.Column == cDItx)
                    e.Cell.Text = _dc.Device.CapoDevice.FormatIx.Format(row.Ix, "{0}{1}");
                else if (e.Cell.Column == cDPfe)
                    e.Cell.Text = _dc.Device.CapoDevice.FormatPwr.Format(Peldetix.Library.CTD.DeviceControl.GotResultEventArgs.Calc_P(row), "{0}{1}");
                else if (e.Cell.Column == cDCx)
                    e.Cell.Text = _dc.Device.CapoDevice.FormatCxLx_auto(row);
                else if (e.Cell.Column == cDtand)
                {
                    if (_cfg.bShow_PF)
                        e.Cell.Text = _dc.Device.CapoDevice.FormatPFQ_auto(row);
                    else
                        e.Cell.Text = _dc.Device.CapoDevice.FormatTandQ_auto(row);
                }
                else if (e.Cell.Column == cDtandcorr)
                {
                    // The corrected value is shown only for results that are not inductive at
                    // their frequency and that carry an oil-temperature correction flag; otherwise
                    // the cell stays blank.
                    if (Capo25.Calc_Is_Inductive((double)row.fCx, row.Freq) || !row.bOilTempCorr)
                    {
                        e.Cell.Text = "";
                        return;
                    }
                    if (_cfg.bShow_PF)
                        e.Cell.Text = _dc.Device.CapoDevice.FormatPF.Format(Peldetix.Library.CTD.DeviceControl.GotResultEventArgs.Calc_PFOitTempCorr(row.ftand, row.fOilCorrFactor), "{0}{1}");
                    else
                        e.Cell.Text = _dc.Device.CapoDevice.FormatTand_TandPercent.Format(Peldetix.Library.CTD.DeviceControl.GotResultEventArgs.Calc_TandOilTempCorr(row.ftand, row.fOilCorrFactor), "{0}");
                }
                else if (e.Cell.Column == cDConfig)
                    e.Cell.Text = row.Config.Replace("GSTg A+B", "GSTgA+B");
            }
            catch{
            }
        }




		/// <summary>
		/// Fills header-grid cells from the bound CAPOHeaderRow; exceptions are swallowed.
		/// </summary>
		private void smgHeader_CustomizeCell(object sender, Resco.Controls.SmartGrid.CustomizeCellEventArgs e)
		{
            try{
    			if (e.Cell.Header)
	    			return;

			    TP.CAPOHeaderRow row = (TP.CAPOHeaderRow)e.Cell.Row.Data;

			    if (e.Cell.Column == cHRem)
				    e.Cell.Text = row.Remarks;
			    else if (e.Cell.Column == cHTime)
				    e.Cell.Text = _cfg.UserDateTimeFormat.ToStringDateTime(row.Date);
			    else if (e.Cell.Column == cHMode)
			    {
                    // The typed-row accessor for a null column throws, so null Mode or Settings
                    // leaves the cell empty.
                    if (!row.IsModeNull())
                        e.Cell.Text = row.Mode;
			    }
			    else if (e.Cell.Column == cHRange)
			    {
                    if (!row.IsSettingsNull())
                        e.Cell.Text = row.Settings;
			    }
            }
            catch{
            }

		}


        private enum SweepType { no, freq, volt }

        /// <summary>
        /// Classifies a header selection by its sweep modes: one or more frequency sweeps alone
        /// give freq, one or more voltage sweeps alone give volt, and a mix, no sweep, or null
        /// gives no. For example, two SWEEPF rows give freq, while a SWEEPF row plus a SWEEPUA row
        /// give no. Other modes are not counted, so a SWEEPF row together with a non-sweep row
        /// still gives freq.
        /// </summary>
        private SweepType isSweepType(DataRow[] selRows){
            if (selRows == null)
                return SweepType.no;
            int numSweepFreq = 0;
            int numSweepVolt = 0;

            foreach (DataRow row in selRows){
                TP.CAPOHeaderRow headerrow = row as TP.CAPOHeaderRow;
                if (headerrow != null){
                    switch (CapoSweepMode.Parse(headerrow.Mode)){
                        case CapoSweepMode.eCapoSweepMode.SWEEPF: numSweepFreq++;break;
                        case CapoSweepMode.eCapoSweepMode.SWEEPU: numSweepVolt++;break;
                        case CapoSweepMode.eCapoSweepMode.SWEEPFA: numSweepFreq++;break;
                        case CapoSweepMode.eCapoSweepMode.SWEEPUA: numSweepVolt++;break;
                    }
                }
            }
            if (numSweepFreq == 0 && numSweepVolt > 0)
                return SweepType.volt;
            if (numSweepVolt == 0 && numSweepFreq > 0)
                return SweepType.freq;
            return SweepType.no;
        }



		private void smgHeader_SelectionChangedAfter(object sender, Resco.Controls.SmartGrid.SelectionChangingEventArgs e)
		{
			DataRow[] selRows = smgHeader.SelectedRows;
            // The graph needs exactly one selected header whose mode is a frequency or voltage
            // sweep.
            this.btnHeaderGraph.Enabled = (selRows != null && selRows.Count() == 1 && isSweepType(selRows) != SweepType.no);

			// Delete stays enabled with no selection, because btnHeaderDelete_Click then offers to
			// delete all headers.
			this.btnHeaderDelete.Enabled = smgHeader.Rows.Count > 0;
		}

		private void smgDetails_SelectionChanged(object sender, EventArgs e)
		{
			this.btnDetailDelete.Enabled = smgDetails.ActiveRowIndex != -1;
		}

		/// <summary>
		/// On a double-click on a header row that has remarks, opens a text viewer titled APPROX;
		/// the row is read from the bound array at the active index.
		/// </summary>
		private void smgHeader_DoubleClick(object sender, EventArgs e)
		{
			try{
				int ix = smgHeader.ActiveRowIndex;
				if (ix < 0)
					return;

				DataRow[] measurements = (DataRow[])smgHeader.DataSource;

				TP.CAPOHeaderRow r = (TP.CAPOHeaderRow)measurements[ix];
				if (r.Remarks != "")
				{

					StringBuilder sb = new StringBuilder();

					string str;

					for (int y=0; y < 4; y++)
					{
						str = "";
						if (str != "")
						{
							sb.Append("Ch= ");
							sb.Append(y.ToString ());
							sb.Append(str);
							sb.Append("\r\n");
						}
					}

					StringViewer2.ShowDialog("APPROX", "" + sb);
				}
			}
			catch { }
		}
		/// <summary>
		/// Change flags passed back to the caller; as a struct, the caller receives a snapshot
		/// taken when ShowDetails returns.
		/// </summary>
		public struct ResultShowResult
		{
			public bool DetailChanged;
			public bool DetailDeleted;
			public bool ShowHeader;

			public bool DataChanged
			{
				get
				{
					return DetailChanged || DetailDeleted;
				}
			}
		}

		public TP.TrafoCheckRow ActualRow { get; set; }
		/// <summary>
		/// Opens the form for a check with a profile, starting in the detail view of the first
		/// header unless ShowDetails is false, blocks until it closes, then releases both grids and
		/// returns the change flags.
		/// </summary>
		public ResultShowResult ShowDetails(Transformer Trafo, TP.TrafoCheckRow TCrow, bool ShowDetails)
		{
            ActualRow = TCrow;
            this.Trafo = Trafo;
            boolWithProfile = true;
            this.DataStatus = new ResultShowResult();

            // Commits pending row states in the check's table, so later RowState tests see only
            // deletions made in this form.
            ActualRow.Table.AcceptChanges();

            LoadMeasurementHeaders(TCrow);


            if (ActualRow != null)
                this.smgHeader.DataSource = AllHeaders.ToArray();

            ShowButtons(true);


            // Selecting the first header and opening the detail view loads its results into
            // memory; switching back to the header view keeps them loaded.
            this.smgHeader.SelectOne(0);
            btnShowDetails_Click(null, null);
            if (!ShowDetails)
                btnShowHeader_Click(null, null);

            ShowDialog();

            //Am Schluss
            this.smgDetails.DataSource = null;
            // The grids are disposed after the dialog closes, so this instance cannot be shown
            // again.
            this.smgDetails.Dispose();
            this.smgHeader.DataSource = null;
            this.smgHeader.Dispose();

            GC.Collect();
            return this.DataStatus;
		}


		/// <summary>
		/// Rebuilds AllHeaders from the check's header rows and stores each measurement file's size
		/// on its row. Marking every row with NumOfResultsLoaded = -1 makes LoadResults read each
		/// file on first use. A null check leaves AllHeaders untouched and totalSize at zero.
		/// </summary>
		private void LoadMeasurementHeaders(TP.TrafoCheckRow tc)
		{
			totalSize = 0;
			if (tc == null) return;

			this.AllHeaders.Clear();
			// Headers are read only when the shared structure holds any CAPOHeader rows at all.
			if (Trafo._structure.CAPOHeader.Count > 0) 
				this.AllHeaders.AddRange (tc.GetCAPOHeaderRows ());
			// Dateigröße bestimmen

			foreach (TP.CAPOHeaderRow row in AllHeaders)
			{
				int n = GetFileSize(row);
				row.FileSizeBytes = n;
				row.NumOfResultsLoaded = -1;
				totalSize += n;
			}
		}






		/// <summary>
		/// Opens the form for a check without a profile, always starting in the header view and
		/// without committing the table first; a status window is shown while the headers load. Any
		/// exception, database-related or not, is swallowed.
		/// </summary>
		public void ShowDetailsNoProfil(Transformer Trafo, TP.TrafoCheckRow TCrow)
		{
			try
			{
				using (StatusForm wolf = new StatusForm())
				{
					wolf.Show(MainRes.TransformerView_Load_LoadResults, "Wait", false);

					this.ActualRow = TCrow;
					this.Trafo = Trafo;
					this.boolWithProfile = false;
					this.DataStatus = new ResultShowResult();


					LoadMeasurementHeaders(TCrow);


					if (TCrow != null)
						this.smgHeader.DataSource = this.AllHeaders.ToArray();
					ShowButtons(true);

					wolf.Hide();
				}


				ShowDialog();

				//Am Schluss
				this.smgDetails.DataSource = null;
				this.smgDetails.Dispose();
				this.smgHeader.DataSource = null;
				this.smgHeader.Dispose();
				GC.Collect();
			}
			catch { // Es sollen auch nicht Datenbankspezifische Fehler abgefangen werden
			}
		}


		private void dataGrid1_Paint(object sender, PaintEventArgs e)
		{
		
		}
		/// <summary>
		/// Runs only when something was deleted. It deletes the queued files first, then rewrites
		/// every modified header that still has result rows, then commits both tables. Finally it
		/// deletes the whole check in profile mode once no headers remain.
		/// </summary>
		private void SaveResults()
		{
			if (DataStatus.DataChanged)
			{
				ShowWaitCursor.Show();
				foreach (string file in this.DelHeaders)
					FileSystem.FileDelete(file);

				foreach (TP.CAPOHeaderRow row in this.ModHeaders)
				{
					int n = 0;
					try
					{
						// If reading the result rows throws, n stays 0 and that header is not
						// rewritten.
						n = row.GetCAPOResultRows().Length;
					}
					catch { }
					if (n > 0)
						Trafo.SaveMeasurement(row);
				}
				// AcceptChanges removes rows marked Deleted from the tables, so the Count test
				// below sees only the remaining headers.
				Trafo._structure.CAPOResult.AcceptChanges();
				Trafo._structure.CAPOHeader.AcceptChanges();

				if (Trafo._structure.CAPOHeader.Count == 0 && boolWithProfile)
					Trafo.DeleteTrafoCheck(ActualRow);
				Cursor.Current = Cursors.Default;
			}
		}
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
		}
		/// <summary>
		/// Clearing the flags after saving keeps OnClosing from asking to save again.
		/// </summary>
		private void mnuFileSave_Click(object sender, EventArgs e)
		{
			SaveResults();
			DataStatus.DetailChanged = false;
			DataStatus.DetailDeleted = false;
		}
        private void mnuFileClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

		private void btnShowClose_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		private void mnuDataDelete_Click(object sender, EventArgs e)
		{
		}
		
		/// <summary>
		/// Splits the header rows into selected and unselected lists, where either list may be
		/// null. With no selection, every row counts as selected. For example, with three rows and
		/// only row 1 selected, Selected gets row 1 and Unselected gets rows 0 and 2. The data
		/// source must be a DataRow array.
		/// </summary>
		private void GetSelCAPOHeader(List<TP.CAPOHeaderRow> Selected, List<TP.CAPOHeaderRow> Unselected)
		{
            bool selected = (this.smgHeader.NumOfSelected == 0);
            DataRow[] rows = (DataRow[])smgHeader.DataSource;
            for (int i = 0; i < rows.Length; i++){
                if (selected || smgHeader.isSelected(i)){
                    if (Selected != null){
                        Selected.Add((TP.CAPOHeaderRow)rows[i]);
                    }
                }
                else if (Unselected != null)
                    Unselected.Add((TP.CAPOHeaderRow)rows[i]);
            }
		}

        private List<TP.CAPOHeaderRow> GetSelCAPOHeader()
        {
            List<TP.CAPOHeaderRow> sel = new List<TP.CAPOHeaderRow>();
            GetSelCAPOHeader(sel, null);
            return sel;
        }

		/// <summary>
		/// Returns the detail grid's data source when it is a List, and an empty list when the cast
		/// fails.
		/// </summary>
		private List<TP.CAPOResultRow> xGetAllCAPOResults()
		{
			try
			{
                return (List<TP.CAPOResultRow>)this.smgDetails.DataSource;
			}
			catch { }
            return new List<TP.CAPOResultRow>();
		}


		/// <summary>
		/// Sums the lengths of the given files; unlike GetFileSize(string), it does not check
		/// whether each file exists first.
		/// </summary>
		private long GetFileSizes(IEnumerable<string> rows)
		{
			long FileSize = 0;
			foreach (string row in rows)
			{
				FileInfo fi = new FileInfo(row);
				FileSize += fi.Length;
			}
			return FileSize;
		}
		/// <summary>
		/// Returns 0 for a file that does not exist.
		/// </summary>
		private long GetFileSize(string file)
		{
			if (File.Exists(file))
			{
				FileInfo fi = new FileInfo(file);
				return fi.Length;
			}
			return 0;
		}
		private int GetFileSize(TP.CAPOHeaderRow row)
		{
			string file = Trafo.GetMeasurementFileSRC(row);
			// The cast to int truncates in an unchecked context, so only sizes below 2 GB are kept
			// exactly.
			return (int)GetFileSize(file);
		}
		private int GetFileSizes(IEnumerable<TP.CAPOHeaderRow> rows)
		{
			int FileSize = 0;
			foreach (TP.CAPOHeaderRow row in rows)
			{
                FileSize += GetFileSize(row);
			}
			return FileSize;
		}



		/// <summary>
		/// For each header whose results are in memory, deletes its result rows and resets the
		/// loaded marker, so LoadResults reads the file again on next use.
		/// </summary>
		private void DeLoadResults(IEnumerable<TP.CAPOHeaderRow> sel)
		{
			foreach (TP.CAPOHeaderRow row in sel)
			{
				if (row.NumOfResultsLoaded > 0)
				{
					foreach(TP.CAPOResultRow res in row.GetCAPOResultRows())
						res.Delete();
					row.AcceptChanges();
					row.NumOfResultsLoaded = -1;
				}
			}
		}

		/// <summary>
		/// Collects the result rows of the given headers, reading each unloaded header's file only
		/// while the sum of newly read file sizes stays within MAXFILESIZES. Deleted headers are
		/// skipped. For example, with unloaded files of 400 KB, 500 KB and 300 KB, the first two
		/// are read (900 KB). The third would reach 1.2 MB, so the loop stops and no later header
		/// is added, even one already in memory. Headers loaded earlier do not count toward the
		/// budget.
		/// </summary>
		private List<TP.CAPOResultRow> LoadResults(IEnumerable<TP.CAPOHeaderRow> SelRows)
		{
			long totalSize = 0;
            List<TP.CAPOResultRow> res = new List<TP.CAPOResultRow>();
            foreach (TP.CAPOHeaderRow row in SelRows)
            {
                if (row.RowState == DataRowState.Deleted)
                    continue;

                if (row.NumOfResultsLoaded < 0)
                {
                    string file = Trafo.GetMeasurementFileSRC(row);
                    long FileSize = row.FileSizeBytes;
                    if (totalSize + FileSize > MAXFILESIZES)
                        break;
                    // Hands the file, the CAPOResults section name and the shared structure to
                    // XMLParser.LoadXML; the header's result rows are then reached through
                    // GetCAPOResultRows.
                    XMLParser.LoadXML(file, new string[] { "CAPOResults" }, Trafo._structure);
                    totalSize += FileSize;
                    row.NumOfResultsLoaded = 1;
                }
                foreach (TP.CAPOResultRow r in row.GetCAPOResultRows())
                {
                    res.Add(r);
                }
            }

			return res;
		}


		/// <summary>
		/// Refreshes SelRows and UnSelRows from the current selection and returns the results of
		/// the selected headers. Unselected headers are unloaded first only when all files together
		/// exceed the budget, so small checks stay fully cached.
		/// </summary>
		private List<TP.CAPOResultRow> CacheResults()
		{
			ShowWaitCursor.Show();

			SelRows.Clear();
			UnSelRows.Clear();
			GetSelCAPOHeader(SelRows, UnSelRows);

			if (totalSize > MAXFILESIZES)
			{
				DeLoadResults(UnSelRows);
			}

			List<TP.CAPOResultRow> result = LoadResults(SelRows);

			ShowWaitCursor.Hide();
			return result;
		}


		/// <summary>
		/// Result rows bound to the detail grid; btnDetailDelete_Click removes rows from it and
		/// rebinds the grid.
		/// </summary>
		List<TP.CAPOResultRow> DisplayedItems;


		private void SetTable_WS_Tap_Cap()
		{
			if (this.boolWithProfile)
			{
			}
			else
			{
			}
		}

		private void SetTable_Time_WS_Tap_Cap()
		{
			if (this.boolWithProfile)
			{
			}
			else
			{
			}
		}

        protected override void OnClosing(CancelEventArgs e)
		{

			// Asks only when something changed. Yes saves, No discards the change flags and the
			// pending check deletion, and Cancel keeps the form open.
			if (DataStatus.DataChanged)
			{
				switch (TR.MeasurementData.UserDialogs.AskUserSaveData())
				{
					case DialogResult.Yes:
						SaveResults();
						e.Cancel = false;
						break;
					case DialogResult.No:
						e.Cancel = false;
						DataStatus.DetailChanged = false;
						DataStatus.DetailDeleted = false;
						DeleteTrafoCheck = false;
						break;
					case DialogResult.Cancel:
						e.Cancel = true;
						break;
				}
			}
		}

		/// <summary>
		/// With no selection, deletes all headers after confirmation. Each selected header has its
		/// file path queued, is dropped from ModHeaders and AllHeaders, and is marked deleted. The
		/// grid is then rebound and the size total recomputed from the check's files.
		/// </summary>
		private void btnHeaderDelete_Click(object sender, EventArgs e)
		{
			if (smgHeader.NumOfSelected == 0)
			{
				if (MessageBox1.Show(string.Format(MainRes.SelectTrafo_DelSelResultsWarn, Trafo.Profil.Name), MainRes.Status_PleaseConfirm,
					MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.No)
					return;

				smgHeader.SelectAll();
			}
			if (smgHeader.NumOfSelected > 0)
			{
                foreach (DataRow r in smgHeader.SelectedRows){
                    TP.CAPOHeaderRow rh = (TP.CAPOHeaderRow)r;
                    this.DelHeaders.Add(Path.Combine(Trafo.TransformerFolder, Transformer.GetMeasurementFileName(ActualRow.TrafoCheckId, rh.CAPOHeaderId)));
                    if (ModHeaders.Contains(rh))
                        ModHeaders.Remove(rh);
                    AllHeaders.Remove(rh);
                    rh.Delete();
                }

                this.DataStatus.DetailDeleted = true;
                this.smgHeader.DataSource = null;
                // Select() leaves out rows marked deleted, so the check is flagged for deletion
                // once no live header remains.
                if (Trafo._structure.CAPOHeader.Select().Length == 0)
                    this.DeleteTrafoCheck = true;
				this.smgHeader.DataSource = AllHeaders.ToArray();
				this.ShowButtons(true);
				this.totalSize = GetFileSizes(Trafo.GetMeasurementFiles(ActualRow));
				this.btnHeaderDelete.Enabled = smgHeader.Rows.Count > 0;
				// With no header left, the form closes and OnClosing asks whether to save, because
				// DetailDeleted is set.
				if (smgHeader.Rows.Count == 0)
				{
					Close();
				}
			}
		}



		/// <summary>
		/// Deletes the active result row. If that empties its header, the header's file is queued
		/// for deletion and the header is removed; otherwise the header is queued for rewriting.
		/// The detail grid is unbound while its list changes and rebound afterwards.
		/// </summary>
		private void btnDetailDelete_Click(object sender, EventArgs e)
		{
			if (smgDetails.ActiveRowIndex != -1)
			{
                try{
				TP.CAPOResultRow row = (TP.CAPOResultRow)smgDetails.Rows[smgDetails.ActiveRowIndex].Data;
				TP.CAPOHeaderRow rowH = (TP.CAPOHeaderRow)row.CAPOHeaderRow;
				this.smgDetails.DataSource = null;
				this.DisplayedItems.Remove(row);
				row.Delete();

                if (rowH.GetCAPOResultRows().Length == 0)
                {
                    this.DelHeaders.Add(Path.Combine(Trafo.TransformerFolder, Transformer.GetMeasurementFileName(ActualRow.TrafoCheckId, rowH.CAPOHeaderId)));
                    if (ModHeaders.Contains(rowH))
                        ModHeaders.Remove(rowH);
                    rowH.Delete();

                    this.smgHeader.DataSource = null;
                    if (AllHeaders.Contains(rowH))
                        AllHeaders.Remove(rowH);
				    this.smgHeader.DataSource = this.AllHeaders.ToArray();
                }
                else if (!ModHeaders.Contains(rowH))
                        ModHeaders.Add(rowH);
				this.smgDetails.DataSource = DisplayedItems.ToArray();
				smgDetails.Refresh();
				DataStatus.DetailDeleted = true;
				this.btnDetailDelete.Enabled = smgDetails.ActiveRowIndex != -1;
				// When no result is left to show, the form returns to the header view.
				if (DisplayedItems.Count == 0)
					ShowButtons(true);
                }
                catch{
                }

			}
		}

		private void btnDetailPrint_Click(object sender, EventArgs e)
		{
            // Prints the selected headers, or all headers when none is selected.
            List<TP.CAPOHeaderRow> selRow = GetSelCAPOHeader();
            UniversalPrinter.GetInstance.PrintMeasurement(Trafo, selRow.ToArray(), false);
		}

        /// <summary>
        /// True shows the header grid and its buttons, false shows the detail grid and its buttons.
        /// The detail graph button is always hidden. With an empty header grid, Graph is disabled
        /// and Print and Details are hidden even in the header view.
        /// </summary>
        private void ShowButtons(bool ShowheaderButtons){
            this.btnDetailDelete.Visible = this.smgDetails.Visible = this.btnShowHeader.Visible = this.btnDetailPrint.Visible = !ShowheaderButtons;
            this.smgHeader.Visible = this.btnShowDetails.Visible = this.btnHeaderPrint.Visible = this.btnHeaderDelete.Visible = ShowheaderButtons;
            this.btnDetailGraph.Visible = false;


            if (ShowheaderButtons)
                this.btnHeaderDelete.Enabled = smgHeader.Rows.Count > 0;
            else
                this.btnDetailDelete.Enabled = smgDetails.ActiveRowIndex != -1;

            if (this.smgHeader.Rows.Count == 0){
                this.btnHeaderGraph.Enabled = false;
                this.btnHeaderPrint.Visible = btnShowDetails.Visible = false;
            }
        }



		private void btnShowHeader_Click(object sender, EventArgs e)
		{
			this.ShowButtons (true);
		}
		/// <summary>
		/// Switches to the detail view for the current header selection, loading the results
		/// through CacheResults; it returns early when the selected header row is already marked
		/// deleted.
		/// </summary>
		private void btnShowDetails_Click(object sender, EventArgs e)
		{
			Zeitmessung w = new Zeitmessung();
			w.Capture();
			if (smgHeader.SelectedRow != null && smgHeader.SelectedRow.RowState == DataRowState.Deleted)
				return;
			this.DisplayedItems = CacheResults();

			int n = smgHeader.NumOfSelected;
			if (n == 1)
			{
				this.SetTable_Time_WS_Tap_Cap();
            }
            else
            {
                SetTable_WS_Tap_Cap();
            }
			this.smgDetails.DataSource =(smgHeader.NumOfSelected == 1) ? DisplayedItems.ToArray() : DisplayedItems.ToArray();
			// Opening the detail view starts new change lists only when no edits are pending, so
			// edits queued before, but not yet saved, are still written back by SaveResults.
			if (!DataStatus.DataChanged)
			{
				this.ModHeaders = new List<TP.CAPOHeaderRow>();
				this.DelHeaders = new List<string>();
			}

			w.Capture();

			// The handler ignores its arguments; the call only refreshes the Graph and Delete
			// button states.
			this.smgHeader_SelectionChangedAfter(null, null);
			ShowButtons(false);
		}

        /// <summary>
        /// Builds the CSV export name. Without a profile (Guid 0), the name holds the serial number
        /// and the current time to the second, and N is not part of it. Otherwise it holds the
        /// serial number, the text after the last '_' of the transformer directory name, the check
        /// date to the minute, and N. For example, a directory named "X_12" contributes "12".
        /// </summary>
        private string ExportFileName(int N)
        {
            if (Trafo.Profil.Guid == 0)
                return string.Format("CAPO_{0}_Export_{2:yyMMdd-HHmmss}.csv", _cfg.SerialNumber, "", System.DateTime.Now, N);
            else
                return string.Format("CAPO_{0}_{1}_{2:yyMMdd-HHmm}_{3}.csv",   _cfg.SerialNumber, Transformer.GetTransformerDirectoryName(this.Trafo.Profil).Split('_').Last(), ActualRow.Date, N);
        }

		/// <summary>
		/// Shows the print and export menu for the selected headers, or all headers when none is
		/// selected. Result files are cached first so the printers and the exporter find result
		/// rows in memory. The menu index matches the order of strMenu.
		/// </summary>
		private void btnHeaderPrint_Click(object sender, EventArgs e)
		{
			string[] strMenu = new string[]{ 
                MainResMB.Menu_PrintInternal, MainResMB.Menu_PrintInternalCompact, MainResMB.Menu_PrintUSB, 
                MainResMB.Menu_PrintToPDF, MainResMB.Menu_ExportCSV};
            CacheResults();
			switch (PopUpButtons.ShowForm(_cfg, MainResMB.Status_PleaseSelect, strMenu))
			{
				case 0:
                    Printer.GetInstance.PrintMeasurementComp(Trafo, this.GetSelCAPOHeader().ToArray(), null, true, false);
					break;
				case 1:
                    Printer.GetInstance.PrintMeasurementComp(Trafo, this.GetSelCAPOHeader().ToArray(), null, true, true);
					break;
				case 2:
                    if (PrinterUSB.GetInstance.IsAvailable)
						PrinterUSB.GetInstance.PrintMeasurement(Trafo, this.GetSelCAPOHeader().ToArray());
					else
						MessageBox2.Show(MainResMB.Status_USBPrinterNotReady);
					break;
				case 3:
					this.PrintToPDFFile(this.Trafo);
					break;
				case 4:
					string sep = Config.GetInstance.CSVSep.Value;
					ExportCSVCAPO pr = new ExportCSVCAPO(sep);
                    CacheResults();
                    StringBuilder sb = pr.CSVExportMeasurement(this.Trafo, this.GetSelCAPOHeader().ToArray());
                    string file = "";
                    // Tries suffixes 0 to 998 and stops at the first name that does not exist yet;
                    // if every name exists, the name with suffix 998 is used.
                    for (int i = 0; i < 999; i++)
                    {
                        file = ExportFileName(i);
                        if (!File.Exists(Path.Combine(Archive.ExportPathCSV, file)))
                            break;
                    }
					Cursor.Current = Cursors.Default;
                    Archive.SaveCurrentTransformerAsCSV(Archive.ExportPathCSV, file, sb);
					break;
			}
		}

		/// <summary>
		/// Opens a chart for the selected sweep header, with a frequency or voltage x-axis
		/// depending on isSweepType; mixed or non-sweep selections open nothing.
		/// </summary>
		private void btnHeaderGraph_Click(object sender, EventArgs e)
        {
            if (ActualRow.Table.Rows.Count == 0)
				return;
		
 			// Loads the result rows so the chart finds the measurement data in memory.
 			CacheResults();

            switch (isSweepType(smgHeader.SelectedRows)){
                case SweepType.freq:
                    using (Peldetix.Firmware.Capo.MeasurementData.Chart.ShowChart dlg = new Peldetix.Firmware.Capo.MeasurementData.Chart.ShowChart(Peldetix.Firmware.Capo.MeasurementData.Chart.ShowChart.UnitXAxis.freq, Trafo, GetSelCAPOHeader().First()))
                        dlg.ShowDialog();
                    break;
                case SweepType.volt:
                    using (Peldetix.Firmware.Capo.MeasurementData.Chart.ShowChart dlg = new Peldetix.Firmware.Capo.MeasurementData.Chart.ShowChart(Peldetix.Firmware.Capo.MeasurementData.Chart.ShowChart.UnitXAxis.volt, Trafo, GetSelCAPOHeader().First()))
                        dlg.ShowDialog();
                    break;
                default:
                    return;
            }
        }

		private void btnDetailGraph_Click(object sender, EventArgs e)
		{
			btnHeaderGraph_Click(sender, e);
		}

        /// <summary>
        /// Writes the report as a PDF to the USB key. It temporarily switches the USB printer
        /// emulation to 9 and sets a time-stamped output file name, prints through the USB printer,
        /// then restores the previous emulation value.
        /// </summary>
        private void PrintToPDFFile(Transformer Trafo)
        {
            if (Directory.Exists(ActualBoard.GetBoard.PathUSBKey) == true)
            {
				FileSystem.CheckAndCreateTransformerFolder(ActualBoard.GetBoard.PathUSBExportReport);
                int em = this._cfg.Printer_USB_Emulation.Value;
                this._cfg.Printer_USB_Emulation.Value = 9;
                this._cfg.Printer_PDF_OutFileName.Value = Path.Combine(ActualBoard.GetBoard.PathUSBExportReport,
                        string.Format("TestReport_Capo_{0}.pdf", System.DateTime.Now.ToString("ddMMyy HHmmss")));
                PrinterUSB.GetInstance.PrintMeasurement(Trafo, this.GetSelCAPOHeader().ToArray());
                this._cfg.Printer_USB_Emulation.Value = em;
            }
            else
            {
                MessageBox2.Show(MainRes.Result_USBDriveNotAvailableTitle, MainRes.Result_USBDriveNotAvailable, MessageBoxButtons.OK);
            }
        }
    }
 }
