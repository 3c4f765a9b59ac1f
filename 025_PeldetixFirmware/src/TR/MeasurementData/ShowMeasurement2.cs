/*
 * Shows the stored measurements of one transformer. A combo box lists the header rows from
 * GetMeasurementsCAPO, and the selected header's results from GetCAPOResults fill a grid whose
 * cell texts come from a CustomizeCell handler. The constructor builds the grid, applies the
 * configured colours and picks the first entry, or the header matching the given result. It then
 * hooks the selection handler so that each later change refills the grid. Print sends the current
 * header to the shared printer, and the grid's sort hook keeps the previously sorted column as a
 * second key.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using Peldetix.DataAdapter;
using static Peldetix.DataAdapter.TrafoProfilStructure;
using Peldetix.Controls;
using Peldetix.Library.CE.Forms;
using Peldetix.Library.CTD.Devices;
using Peldetix.Library.CE.Controls;
using Peldetix.Firmware.Drivers.Prt;
using Peldetix.Firmware.Res;
using Peldetix.Firmware.CTD;

using Resco.Controls.SmartGrid;


namespace Peldetix.Firmware.TR.MeasurementData
{
	public class ShowMeasurement2: ExtendedForm
	{
		#region Parameter

			/// <summary>
			/// NewStyle falls back to FntNorm whenever it is passed a null font, and the "Bold"
			/// style uses FntBold.
			/// </summary>
			private Font FntNorm = new Font("Tahoma", 8.25f, FontStyle.Regular);
			private Font FntBold = new Font("Tahoma", 8.25f, FontStyle.Bold);

			/// <summary>
			/// These are set once in the constructor: the transformer from the caller and the
			/// others from the Config and UniversalPrinter singletons.
			/// </summary>
			private Transformer CurrentTransformer;
			private IDevice Device;
			private Config _config;
			private UniversalPrinter _Printer;

        #endregion
		#region Components 

			private System.ComponentModel.IContainer components;
			private System.Windows.Forms.Button btnClose;
			private Peldetix.Controls.AdvSmartGrid sGResult;
			private System.Windows.Forms.ImageList iLChecked;
			private System.Windows.Forms.Button btnAction;
			private Peldetix.Controls.ArrowCombo cBMeasurements;
			private System.Windows.Forms.Button btnPrint;
			private System.Windows.Forms.Panel pnlCmdButtons;

		#endregion
		#region initialize stuff - do not change anything manually

			/// <summary>
			/// Verwendete Ressourcen bereinigen.
			/// </summary>
			protected override void Dispose(bool disposing)
			{
				if (disposing && (components != null))
					components.Dispose();
				base.Dispose(disposing);
			}

			/// <summary>
			/// Erforderliche Methode für die Designerunterstützung.
			/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
			/// </summary>
			private void InitializeComponent() 
			{
            Peldetix.Library.CE.Resources.ComponentResourceManager ToolBarIcons = new Peldetix.Library.CE.Resources.ComponentResourceManager(typeof(ShowMeasurement2));
            this.iLChecked = new System.Windows.Forms.ImageList();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnAction = new System.Windows.Forms.Button();
            this.btnPrint = new System.Windows.Forms.Button();
            this.pnlCmdButtons = new System.Windows.Forms.Panel();
            this.cBMeasurements = new Peldetix.Controls.ArrowCombo();
            this.sGResult = new Peldetix.Controls.AdvSmartGrid();
            this.pnlCmdButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // iLChecked
            // 
            this.iLChecked.ImageSize = new System.Drawing.Size(12, 12);
            this.iLChecked.Images.Clear();
            this.iLChecked.Images.Add(((System.Drawing.Image)(ToolBarIcons.GetObject("resource"))));
            this.iLChecked.Images.Add(((System.Drawing.Image)(ToolBarIcons.GetObject("resource1"))));
            // 
            // btnClose
            // 
            this.btnClose.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            this.btnClose.Location = new System.Drawing.Point(258, 4);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(58, 25);
            this.btnClose.TabIndex = 3;
            this.btnClose.Text = "Close";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnAction
            // 
            this.btnAction.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            this.btnAction.Location = new System.Drawing.Point(2, 4);
            this.btnAction.Name = "btnAction";
            this.btnAction.Size = new System.Drawing.Size(55, 25);
            this.btnAction.TabIndex = 0;
            this.btnAction.Text = "Action";
            this.btnAction.Click += new System.EventHandler(this.btnAction_Click);
            // 
            // btnPrint
            // 
            this.btnPrint.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            this.btnPrint.Location = new System.Drawing.Point(18, 4);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new System.Drawing.Size(55, 25);
            this.btnPrint.TabIndex = 1;
            this.btnPrint.Text = "Print";
            this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
            // 
            // pnlCmdButtons
            // 
            this.pnlCmdButtons.Controls.Add(this.btnPrint);
            this.pnlCmdButtons.Controls.Add(this.cBMeasurements);
            this.pnlCmdButtons.Controls.Add(this.btnAction);
            this.pnlCmdButtons.Controls.Add(this.btnClose);
            this.pnlCmdButtons.Location = new System.Drawing.Point(0, 208);
            this.pnlCmdButtons.Name = "pnlCmdButtons";
            this.pnlCmdButtons.Size = new System.Drawing.Size(320, 32);
            // 
            // cBMeasurements
            // 
            this.cBMeasurements.BackColor = System.Drawing.Color.DarkGray;
            this.cBMeasurements.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.cBMeasurements.Location = new System.Drawing.Point(62, 4);
            this.cBMeasurements.Name = "cBMeasurements";
            this.cBMeasurements.Size = new System.Drawing.Size(192, 25);
            this.cBMeasurements.TabIndex = 2;
            // 
            // sGResult
            // 
            this.sGResult.AutoScroll = true;
            this.sGResult.BackgroundColor = System.Drawing.Color.Yellow;
            this.sGResult.ColumnHeaderHeight = 17;
            this.sGResult.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
            this.sGResult.FullRowSelect = true;
            this.sGResult.HeaderBackColor = System.Drawing.Color.Blue;
            this.sGResult.HeaderFont = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.sGResult.HeaderForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.sGResult.Location = new System.Drawing.Point(1, 27);
            this.sGResult.Multiselect = false;
            this.sGResult.Name = "sGResult";
            this.sGResult.RowHeight = 17;
            this.sGResult.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.sGResult.ScrollHeight = 18;
            this.sGResult.ScrollWidth = 20;
            this.sGResult.Size = new System.Drawing.Size(318, 179);
            this.sGResult.TabIndex = 1;
            this.sGResult.TooltipBackColor = System.Drawing.Color.Empty;
            this.sGResult.TooltipForeColor = System.Drawing.Color.Empty;
            // 
            // ShowMeasurement2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.Yellow;
            this.ClientSize = new System.Drawing.Size(320, 240);
            this.Controls.Add(this.pnlCmdButtons);
            this.Controls.Add(this.sGResult);
            this.FullScreen = true;
            this.Name = "ShowMeasurement2";
            this.pnlCmdButtons.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Only Diagram and Print are offered by the Action popup, and only Print does anything in
		/// its switch.
		/// </summary>
		private enum eActions { Cancel, Print, Info, Diagram }
		#region constructor etc.
		
		/// <summary>
		/// ActualResult may be null, and then the first stored measurement is preselected.
		/// </summary>
		public ShowMeasurement2(Transformer Transformer, TrafoCheckRow ActualResult)
		{
			InitializeComponent();

			// The combo box asks this delegate for the display text of each entry.
			cBMeasurements.UserFormat = FormatcBMeasurementItem;
			// The two arrays pair by position, so btnPrint gets the MB_btnPrint caption and
			// btnClose gets MB_btnCancel.
			CmdButton.SetCmdButtons(pnlCmdButtons, new Button[] { btnPrint, null, null, null, btnClose }, new string[]{MainRes.MB_btnPrint, null, null, null, MainRes.MB_btnCancel} );
			this.CurrentTransformer = Transformer;
			this.Device = Config.GetInstance.Device;
			this._config = Config.GetInstance;
			this._Printer = UniversalPrinter.GetInstance;

			// InitGrid has to run before SetDataMembers below, because it creates the cTimeRel and
			// cSetup columns that are mapped there.
			InitGrid(sGResult);
			// The chained assignment gives the form and the grid the same configured background
			// colour.
			BackColor = sGResult.BackgroundColor = _config.ColorBackground.Value;
			cBMeasurements.BackColor = pnlCmdButtons.BackColor;
			sGResult.HeaderBackColor = _config.ColorHeader.Value;
			sGResult.HeaderForeColor = _config.ColorHeaderText.Value;

			// The Action button is hidden and Print takes its place, so the panel shows Print, the
			// combo box and Close.
			btnAction.Visible = false;
			btnPrint.Location = btnAction.Location;

            // The raw rows are stored, and the combo box turns them into text through
            // FormatcBMeasurementItem.
            foreach (DataRow dr in CurrentTransformer.GetMeasurementsCAPO())
            {
                cBMeasurements.Items.Add(dr);
			}
			sGResult.SetDataMembers(new AdvSmartGrid.DataMemberColumn[] { new AdvSmartGrid.DataMemberColumn(cTimeRel, "TimeRel"), new AdvSmartGrid.DataMemberColumn(cSetup, "Config") });
			sGResult.SortDataMember += new AdvSmartGrid.DataMemberHandle(sGPhases_SortDataMember);
			// Top 1 plus height 207 ends the grid at y 208, exactly where pnlCmdButtons begins.
			sGResult.Top = 1;
			sGResult.Height = 207;
			if (ActualResult != null)
			{
				// The first header belonging to ActualResult is preselected when one exists.
				CAPOHeaderRow[] rows = CurrentTransformer.GetCAPOHeaders(ActualResult);
				if (rows.Length > 0)
				{
					cBMeasurements.SelectedItem = rows[0];
				}
				else
				{
					// Nothing is selected if the transformer has no stored measurements.
					if (cBMeasurements.Items.Count > 0)
						cBMeasurements.SelectedIndex = 0;
				}
			}
			else 
			{
				if (cBMeasurements.Items.Count > 0)
					cBMeasurements.SelectedIndex = 0;
			}

			// The handler is attached only after the initial selection and then called once by
			// hand when an entry is selected, so the grid is filled at most once at start-up.
			cBMeasurements.SelectedValueChanged += new System.EventHandler(cBMeasurements_SelectedValueChanged);
			// CurrentMeasurement is null only when nothing got selected, for example an empty
			// list, and then the grid stays unfilled.
			if (CurrentMeasurement != null)
				cBMeasurements_SelectedValueChanged(null, null);
		}

		/// <summary>
		/// A header row is shown as its date in the user's date-time format; any other object is
		/// shown through ToString.
		/// </summary>
		private string FormatcBMeasurementItem(object o)
		{
			CAPOHeaderRow Row = o as CAPOHeaderRow;
			if (Row != null)
			{
				return _config.UserDateTimeFormat.ToStringDateTime(Row.Date);
			}
			else
			{
				return o.ToString();
			}
		}

		/// <summary>
		/// This hides rather than overrides the base method, so the check applies only when called
		/// through a ShowMeasurement2 reference. With no selected measurement the form is never
		/// shown and Cancel is returned.
		/// </summary>
		public new DialogResult ShowDialog()
		{
			if (CurrentMeasurement != null)
			{
				return base.ShowDialog();
			}

			return DialogResult.Cancel;
		}


		#endregion
		#region EventHandling 

		/// <summary>
		/// Each data cell gets its text from the CAPOResultRow behind its row, chosen by column;
		/// null and header cells are left alone. Any exception is swallowed, so a failing cell
		/// keeps its previous text.
		/// </summary>
		private void sGResult_CustomizeCell(object sender, CustomizeCellEventArgs e)
		{
			try
			{
				if (e.Cell == null)
				{
					return;
				}
				if (e.Cell.Header == true)
				{
					return;
				}


				// Daten holen
				CAPOResultRow Row = (CAPOResultRow) e.Cell.Row.Data;

				// Zuordnung
				if (e.Cell.Column == cTimeRel)
				{
					// "F0" rounds to whole seconds, for example 12.6 becomes "13".
					e.Cell.Text = Row.TimeRel.ToString("F0");
				}
				else if (e.Cell.Column == cFreq)
				{
					e.Cell.Text =(Row.FreqRange);
				}
				else if (e.Cell.Column == cUtest)
				{
					e.Cell.Text = e.Cell.Text = (Row.UtestRange);
				}
				else if (e.Cell.Column == cCx)
				{
					e.Cell.Text = Row.Cx;
				}
				else if (e.Cell.Column == cTand)
				{
					e.Cell.Text = Row.tand;
				}
				else if (e.Cell.Column == cSetup)
				{
					e.Cell.Text = Row.Config;
				}
			}
			catch 
			{ }
		}
		private void btnClose_Click(object sender, EventArgs e)
		{
			this.Close();
		}
		private void btnAction_Click(object sender, EventArgs e)
		{
			PopupChanger actionSelection = new PopupChanger(new object[] { eActions.Diagram, eActions.Print }, -1);
			actionSelection.ShowDialog();
			eActions action = (eActions)actionSelection.CurrentObject;
			switch (action)
			{
				case (eActions.Print) :
				{
					// The single current header is wrapped in an array for the printer.
					UniversalPrinter.GetInstance.PrintMeasurement(CurrentTransformer, new CAPOHeaderRow [] { CurrentMeasurement }, false);
					break;
				}
				case (eActions.Diagram) :
				{
					break;
				}
				case (eActions.Info) :
				{
					break;
				}
				case (eActions.Cancel) :
				{
					break;
				}
			}
		}


		private void btnPrint_Click(object sender, EventArgs e)
		{
			// This does the same as the Print case of the Action popup.
			UniversalPrinter.GetInstance.PrintMeasurement(CurrentTransformer, new CAPOHeaderRow [] { CurrentMeasurement }, false);
		}

		private void SetMeasurements()
		{
			// Assigning a new data source reloads the whole grid with the results of the selected
			// header.
			sGResult.DataSource = CurrentTransformer.GetCAPOResults(CurrentMeasurement);
		}

		private CAPOHeaderRow CurrentMeasurement
		{
			get 
			{
				// This is null while the combo box has no selection.
				return (CAPOHeaderRow) cBMeasurements.SelectedItem;
			}
		}
		private void cBMeasurements_SelectedValueChanged(object sender, EventArgs e)
		{
			SetMeasurements();
		}


	
		#endregion
		#region SmartGrid stuff
	
			private Column cSetup;
			private Column cFreq;
			private Column cCx;
			private Column cTand;
			private Column cUtest;
			private Column cTimeRel;
	
			/// <summary>
			/// The same style is used for normal, alternating and selected rows, so a selection
			/// does not change how a cell looks. CustomizeCells lets sGResult_CustomizeCell supply
			/// the texts.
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
				col.CustomizeCells = true;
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
			/// The image sits to the right of the text, and white pixels are drawn as transparent.
			/// </summary>
			private Resco.Controls.SmartGrid.Style StylePassed(string name)
			{
				Style style = NewStyle(name , Alignment.NearCenter, null);
				style.ImageAlignment = Alignment.NearCenter;
				style.ImagePosition = ImagePosition.Right;
				style.TransparentColor = Color.White;
				return style;
			}

			/// <summary>
			/// The styles are rebuilt before the columns because the columns refer to them by name
			/// ("NormalC", "NormalR", "Bold"). The display order comes from the Columns.Add calls:
			/// TimeRel, Setup, Freq, Cx, Tand, Utest.
			/// </summary>
			private void InitGrid(AdvSmartGrid grid)
			{

				grid.Styles.Clear();
				grid.Styles.Add(NewStyle("NormalC", Alignment.NearCenter, null));
				grid.Styles.Add(NewStyle("NormalR", Alignment.NearRight, null));
				grid.Styles.Add(StylePassed("Passed"));

				grid.Styles.Add(NewStyle("Bold", Alignment.NearCenter, FntBold));
				grid.Styles["Bold"].AutoResize = true;


				cSetup	 = NewColumn("Setup", "Setup"	,50, "NormalC");
				cFreq    = NewColumn("Freq" , "Freq"	,50, "NormalC");
				cCx      = NewColumn("Cx"	, "Freq"	,50, "Bold");
				cTand    = NewColumn("Tand" , "tand"	,50, "NormalC");
				cUtest    = NewColumn("Utest" , "Utest"	,50, "NormalC");
				cTimeRel    = NewColumn("Trel[s]" , "Trel"	,50, "NormalR");

				grid.AutoScroll = true;
				grid.BackgroundColor = Color.Yellow;
				grid.ColumnHeaderHeight = 17;
				grid.Columns.Clear();
				grid.Columns.Add(cTimeRel);
				grid.Columns.Add(cSetup);
				grid.Columns.Add(cFreq);
				grid.Columns.Add(cCx);
				grid.Columns.Add(cTand);
				grid.Columns.Add(cUtest);
				grid.Font = new System.Drawing.Font("Tahoma", 8.25f, System.Drawing.FontStyle.Regular);
				grid.FullRowSelect = true;
				grid.HeaderBackColor = Color.Blue;
				grid.HeaderFont = new System.Drawing.Font("Tahoma", 8.25f, System.Drawing.FontStyle.Bold);
				grid.HeaderForeColor = System.Drawing.SystemColors.ControlLightLight;
				grid.Multiselect = false;

				grid.RowHeight = 17;
				grid.ScrollBars = ScrollBars.Vertical | ScrollBars.Vertical;
				grid.ScrollHeight = 18;
				grid.ScrollWidth = 20;
				grid.CustomizeCell += new CustomizeCellHandler(sGResult_CustomizeCell);
				grid.HeaderClick += new CellClickHandler(sGResult_HeaderClick);
			}
		#endregion

			private void sGResult_HeaderClick(object sender, CellEventArgs e)
			{
			}


		#region AdvSmartGrid functions
			/// <summary>
			/// This keeps the handle of the last sort between calls, so the next sort can use it as
			/// a second key.
			/// </summary>
			private DataSortHandle LastHandle;

			/// <summary>
			/// Handles[0] is the newly requested sort, so the array must not be empty. When the
			/// column differs from the previous one, the old handle becomes the tie-breaker. For
			/// example, sorting by TimeRel and then by Setup yields {Setup, TimeRel}, while sorting
			/// the same column twice leaves the array as it was.
			/// </summary>
			private void sGPhases_SortDataMember(ref DataSortHandle[] Handles)
			{

				DataSortHandle NewHandle = Handles[0];
				if (LastHandle != null)
				{
					if (LastHandle.Column != NewHandle.Column)
					{
						Handles = new DataSortHandle[] { NewHandle, LastHandle };
					}
				}
				LastHandle = NewHandle;
			}
		#endregion

	}
}
