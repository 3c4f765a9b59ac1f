/*
 * Dialog that prints a CT measurement on the serial printer or on a USB printer, or writes a PDF
 * report to the USB key when no USB printer is present. The constructor loads the radio buttons
 * and the graph checkbox from Config. SaveConfig writes them back on every print click and on
 * closing, and the print paths then read their choices from Config. A one-second timer relabels
 * the USB button by printer availability while the form is open. Print skips the dialog and prints
 * the selected series with the stored summary setting.
 */
using System;
using System.Windows.Forms;
using System.IO;

using Peldetix.DataAdapter;
using static Peldetix.DataAdapter.TrafoProfilStructure;
using Peldetix.Firmware.CT1.Drivers.Prt;
using Peldetix.Library.CE;
using Peldetix.Library.CT1.MeasurementData;
using Peldetix.Firmware.CT1.Filehandling.Model;
using Peldetix.Library.CT1;
using Peldetix.Firmware.CT1.Res;
using Peldetix.Firmware.BaseBoards;

using Peldetix.Library.CE.Forms;

namespace Peldetix.Firmware.Drivers.Prt
{
	/// <summary>
	/// Prints CT-Measurement with Printer Serial
	/// 
	/// Supports Summary and Details
	/// </summary>
	public class FormPrint : ExtendedForm
	{
		/// <summary>
		/// Series printed when All Windings is chosen; SelectedSerie below is used for Selected
		/// Winding and by Print.
		/// </summary>
		private MeasurementResultValuesSeries AllSeries;
		private MeasurementResultValuesSeries SelectedSerie;
        private CTHeaderRow ctHeader;
        private Result result;

    	Config _cfg;
		/// <summary>
		/// Both printers are fetched from their singletons on each access, so each availability
		/// check goes to the current instance.
		/// </summary>
		PrinterUSB _PrinterUSB{get{return PrinterUSB.GetInstance;}}
        Printer _PrinterSerial { get { return Printer.GetInstance; } }

        #region Windows Form Designer generated code
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Button btnPrint;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.RadioButton rbtnDetails;
        private System.Windows.Forms.RadioButton rbtnSummary;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.RadioButton rbtnAllWinding;
        private System.Windows.Forms.RadioButton rbtnSelWinding;
        private System.Windows.Forms.CheckBox chkBoxGraph;
        private System.Windows.Forms.Button btnUSBPrint;
        Timer timer1s = new Timer();

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows 

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnPrint = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.rbtnDetails = new System.Windows.Forms.RadioButton();
            this.rbtnSummary = new System.Windows.Forms.RadioButton();
            this.panel2 = new System.Windows.Forms.Panel();
            this.rbtnAllWinding = new System.Windows.Forms.RadioButton();
            this.rbtnSelWinding = new System.Windows.Forms.RadioButton();
            this.chkBoxGraph = new System.Windows.Forms.CheckBox();
            this.btnUSBPrint = new System.Windows.Forms.Button();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnPrint
            // 
            this.btnPrint.Location = new System.Drawing.Point(160, 127);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new System.Drawing.Size(118, 24);
            this.btnPrint.TabIndex = 5;
            this.btnPrint.Text = "internal Printer";
            this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.rbtnDetails);
            this.panel1.Controls.Add(this.rbtnSummary);
            this.panel1.Location = new System.Drawing.Point(0, 20);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(145, 50);
            // 
            // rbtnDetails
            // 
            this.rbtnDetails.Location = new System.Drawing.Point(10, 25);
            this.rbtnDetails.Name = "rbtnDetails";
            this.rbtnDetails.Size = new System.Drawing.Size(130, 17);
            this.rbtnDetails.TabIndex = 1;
            this.rbtnDetails.Text = "Print Details";
            // 
            // rbtnSummary
            // 
            this.rbtnSummary.Location = new System.Drawing.Point(10, 4);
            this.rbtnSummary.Name = "rbtnSummary";
            this.rbtnSummary.Size = new System.Drawing.Size(130, 17);
            this.rbtnSummary.TabIndex = 0;
            this.rbtnSummary.Text = "Print Summary";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.rbtnAllWinding);
            this.panel2.Controls.Add(this.rbtnSelWinding);
            this.panel2.Location = new System.Drawing.Point(150, 20);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(145, 50);
            // 
            // rbtnAllWinding
            // 
            this.rbtnAllWinding.Location = new System.Drawing.Point(10, 25);
            this.rbtnAllWinding.Name = "rbtnAllWinding";
            this.rbtnAllWinding.Size = new System.Drawing.Size(130, 17);
            this.rbtnAllWinding.TabIndex = 1;
            this.rbtnAllWinding.Text = "All Windings";
            // 
            // rbtnSelWinding
            // 
            this.rbtnSelWinding.Location = new System.Drawing.Point(10, 4);
            this.rbtnSelWinding.Name = "rbtnSelWinding";
            this.rbtnSelWinding.Size = new System.Drawing.Size(130, 17);
            this.rbtnSelWinding.TabIndex = 0;
            this.rbtnSelWinding.Text = "Selected Winding";
            // 
            // chkBoxGraph
            // 
            this.chkBoxGraph.Location = new System.Drawing.Point(160, 91);
            this.chkBoxGraph.Name = "chkBoxGraph";
            this.chkBoxGraph.Size = new System.Drawing.Size(118, 20);
            this.chkBoxGraph.TabIndex = 10;
            this.chkBoxGraph.Text = "Graph";
            // 
            // btnUSBPrint
            // 
            this.btnUSBPrint.Location = new System.Drawing.Point(10, 127);
            this.btnUSBPrint.Name = "btnUSBPrint";
            this.btnUSBPrint.Size = new System.Drawing.Size(118, 24);
            this.btnUSBPrint.TabIndex = 11;
            this.btnUSBPrint.Text = "PDF Report USB";
            this.btnUSBPrint.Click += new System.EventHandler(this.btnUSBPrint_Click);
            // 
            // FormPrint
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(298, 175);
            this.Controls.Add(this.btnUSBPrint);
            this.Controls.Add(this.chkBoxGraph);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.btnPrint);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormPrint";
            this.Text = "Print ....";
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        #endregion

        #region ctor
		/// <summary>
		/// Printer for Measurement
		/// </summary>
		/// <param name="ctheader">Header of the transformer</param>
		/// <param name="result">Result of last Measurement (Read from File)</param>
		/// <param name="All">All Series</param>
		/// <param name="Selected">Serie on single Winding Selected</param>
		public FormPrint(CTHeaderRow ctheader,Result result, MeasurementResultValuesSeries All, MeasurementResultValuesSeries Selected)
		{
            _cfg = Config.GetInstance;

            this.ctHeader = ctheader;
			this.result = result;
			AllSeries = All;
			SelectedSerie = Selected;

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            this.chkBoxGraph.Text = "Graph";
            this.rbtnAllWinding.Text = "All Windings";
            this.rbtnSelWinding.Text = "Selected Winding";

            this.rbtnSummary.Text = "Summary";
            this.rbtnDetails.Text = "Details";

            this.btnPrint.Text = "Internal Printer";

			// Runs the tick once by hand so the USB button label matches printer availability
			// before the timer, which starts only in OnLoad, first fires.
			timer1s_Tick(null,null);
            timer1s.Interval = 1000;
            timer1s.Tick += new EventHandler(timer1s_Tick);

			chkBoxGraph.Checked = _cfg.PrintGraph.Value;

			// Any stored value other than Details selects Summary; the selection switch below
			// likewise falls back to All Windings.
			switch((Config.ePrintType)_cfg.PrintSummary.Value)
			{
				case Config.ePrintType.Details:	rbtnDetails.Checked = true; break;
				case Config.ePrintType.Summary:
				default: rbtnSummary.Checked = true; break;
			}

			switch((Config.ePrintSelection)_cfg.PrintSelection.Value)
			{
			case Config.ePrintSelection.Selected:
				rbtnSelWinding.Checked = true;
				break;
			case Config.ePrintSelection.All:
			default:
				rbtnAllWinding.Checked = true;
				break;
			}

			CenterForm();
		}

        /// <summary>
        /// The finalizer detaches and disposes the timer; Dispose does not touch it.
        /// </summary>
        ~FormPrint()
        {
            timer1s.Tick -= new EventHandler(timer1s_Tick);
            timer1s.Dispose();
            // call Dispose should be correct, but because we have timer(useing events) within a timer we get problems
        }
        #endregion

        #region base override

        protected override void OnLoad(EventArgs e)
        {
            timer1s.Enabled = true;
            base.OnLoad(e);
        }
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            SaveConfig();
            // Stopped on closing so no further ticks update the form.
            timer1s.Enabled = false;
            base.OnClosing(e);
        }
        #endregion


		private void timer1s_Tick(object sender, System.EventArgs e)
		{
            // we can get a timer_tick even if form is already disposed, so stop
            if (IsDisposed) return;

			//Button desription and "enabled" also depends on the
			//Printer availabilty
			if(_PrinterUSB.IsAvailable)
			{
                btnUSBPrint.Text = btnUSBPrint.Text = "USB Printer";
			}
			else
			{
                btnUSBPrint.Text = btnUSBPrint.Text = "PDF Report USB";
            }
		}

		/// <summary>
		/// Radio and checkbox states become Config values; because the radios come in pairs, an
		/// unchecked All Windings is saved as Selected and an unchecked Summary as Details.
		/// </summary>
		private void SaveConfig()
		{
			if(rbtnAllWinding.Checked)
				_cfg.PrintSelection.Value = Config.ePrintSelection.All;
			else
				_cfg.PrintSelection.Value = Config.ePrintSelection.Selected;

			if(rbtnSummary.Checked)
				_cfg.PrintSummary.Value = Config.ePrintType.Summary;
			else
				_cfg.PrintSummary.Value = Config.ePrintType.Details;

			_cfg.PrintGraph.Value = chkBoxGraph.Checked;
			// The chained assignment sets all three of these print flags to true on every save,
			// whatever the form shows.
			_cfg.PrintACT.Value = _cfg.PrintImp.Value = _cfg.PrintTR.Value = true;
		}

		private void btnPrint_Click(object sender, System.EventArgs e)
		{
			SaveConfig();

			// The form is hidden while the print runs and closed afterwards, so each click prints
			// once and ends the dialog. The chosen series is written into the passed-in result
			// object, so it stays there after the dialog closes.
			Hide();
			//Use selected Serie or all series
			result.MeasurementSeries = (_cfg.PrintSelection.Value == Config.ePrintSelection.All)? 
				AllSeries : SelectedSerie;
			
			_PrinterSerial.PrintMeasurement(ctHeader, result, _cfg.PrintSummary.Value == Config.ePrintType.Summary);			
			Close();
		}

		private void btnUSBPrint_Click(object sender, System.EventArgs e)
		{
			SaveConfig();

			Hide();
			//Use selected Serie or all series
			result.MeasurementSeries = (_cfg.PrintSelection.Value == Config.ePrintSelection.All)? 
				AllSeries : SelectedSerie;

			// A present USB printer takes precedence; otherwise the same USB printer calls run
			// with the emulation setting switched to 9 and an output file on the USB key.
			if(_PrinterUSB.IsAvailable)
			{
                if (_cfg.PrintSummary.Value == Config.ePrintType.Summary)
					_PrinterUSB.PrintMeasurementSummary(ctHeader, result);
				else
					_PrinterUSB.PrintMeasurementDetails(ctHeader, result);
			}
			else
			{
                if (Directory.Exists(ActualBoard.GetBoard.PathUSBKey))
				{
					// Saved so the user's emulation value is put back after this one report. The
					// file name stamps day, month and two-digit year, then hours, minutes and
					// seconds, as TestReport_CTT1_ followed by ddMMyy HHmmss and .pdf.
					int save = _cfg.Printer_USB_Emulation.Value;
					_cfg.Printer_USB_Emulation.Value = 9;
					_cfg.Printer_PDF_OutFileName.Value = Path.Combine(ActualBoard.GetBoard.PathUSBKey,
						string.Format("TestReport_CTT1_{0}.pdf", DateTime.Now.ToString("ddMMyy HHmmss"))); 


					if(_cfg.PrintSummary.Value == Config.ePrintType.Summary)
						_PrinterUSB.PrintMeasurementSummary(ctHeader, result);
					else
						_PrinterUSB.PrintMeasurementDetails(ctHeader, result);
					_cfg.Printer_USB_Emulation.Value = save;		
				}
				else
					MessageBox2.Show(MainRes.Result_USBDriveNotAvailableTitle, MainRes.Result_USBDriveNotAvailable, MessageBoxButtons.OK);

			}
			Close();
		}

		/// <summary>
		/// Print is straight forward (must coaly with Show()
		/// </summary>
		public void Print()
		{
            // Unlike the button handlers, Print ignores the stored winding selection and always
            // prints SelectedSerie. It uses the USB printer when present and the serial printer
            // otherwise.
            bool bSum = _cfg.PrintSummary.Value == Config.ePrintType.Summary;

			result.MeasurementSeries = SelectedSerie;
			if(_PrinterUSB.IsAvailable)
			{
				if(bSum)
					_PrinterUSB.PrintMeasurementSummary(ctHeader, result);
				else
					_PrinterUSB.PrintMeasurementDetails(ctHeader, result);
			}
			else
			{
                _PrinterSerial.PrintMeasurement(ctHeader, result, bSum);
			}
		}

	}
}
