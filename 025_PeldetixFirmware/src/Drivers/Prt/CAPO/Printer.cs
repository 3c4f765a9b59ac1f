/*
 * Prints measurement results (Cx or Lx, tanδ, power factor or Q, currents, power), diagnostics and
 * free text on a line printer, sending text, table rows, bitmaps and escape sequences through the
 * inherited driver. A single instance, created lazily under a lock, holds the configuration and
 * the device whose formatters turn raw values into labelled strings. PrintMeasurementComp is the
 * main entry: it prints an optional logo and test-object block, then for each header a summary
 * from PrintMeasurementHeaderComp followed by one block per result from either the compact or the
 * detailed row printer. The table layouts both row printers use are built by the header call and
 * kept in fields, so that call must come first.
 */
namespace Peldetix.Firmware.Drivers.Prt.CAPO {
	using System;
	using System.Threading;
	using System.Windows.Forms;
	using System.Drawing;
	using System.Drawing.Imaging;
	using Peldetix.Library.CE.Settings;
	using Peldetix.Library.CTD.Devices;
	using Peldetix.DataAdapter;
	using Peldetix.Library.CE.Drivers;
	using Config = Peldetix.Firmware.Config;
	
	public class Printer : Peldetix.Library.CE.Drivers.Printer {
		/// <summary>
		/// Selects the row layout: details gives the multi-line block of
		/// PrintMeasurementDetailComp, while each of the other four picks the one-row layout of
		/// PrintMeasurementDetailCompact and a matching header summary for one sweep mode.
		/// </summary>
		public enum ePrintCompact {
			details,
			multi,
			fsweep,
			usweep,
			iexci,
		}

		/// <summary>
		/// Read for the user date format and for bShow_PF, which switches the dissipation columns
		/// between power factor and tanδ.
		/// </summary>
		public Config _config;
		#region _singelton
		private static object mutex = new object();
		private static Printer _this;
		/// <summary>
		/// Creates the one instance lazily inside the lock, so concurrent first callers get the
		/// same object; the constructor reads Main's device, so Main.GetInstance() must already
		/// work on first access.
		/// </summary>
		public static Printer GetInstance {
			get {
				lock (mutex) {
					if (_this == null) {
						_this = new Printer();
					}
					return _this;
				}
			}
		}
		#endregion

		private const char DELTA = 'Δ';
		private const char delta = 'δ';
		/// <summary>
		/// Used as the label text in tanδ rows and in the second diagram title.
		/// </summary>
		private const string TAND = "tanδ";

		/// <summary>
		/// Table layouts built on the first PrintMeasurementHeaderComp call and reused afterwards;
		/// the row printers use them without checking, so they are null until that call.
		/// </summary>
		private Peldetix.Library.CE.Drivers.Printer.PrintTable TableRowS2;
		private Peldetix.Library.CE.Drivers.Printer.PrintTable TableRowS3;
		private Peldetix.Library.CE.Drivers.Printer.PrintTable TableRowL3;
		/// <summary>
		/// Layouts for the detailed block: [0] time, configuration and frequency range; [1] the
		/// main value with tanδ, PF or Q; [2] paired values such as voltage and temperature; [3]
		/// the single temperature-corrected column.
		/// </summary>
		private Peldetix.Library.CE.Drivers.Printer.PrintTable[] TableComp = new Peldetix.Library.CE.Drivers.Printer.PrintTable[4];

		private Printer()
			: base(Config.GetInstance) {
			this._config = Config.GetInstance;
			// The device supplies the unit formatters and the name printed under the logo.
			this._dev = Peldetix.Firmware.Capo.Main.GetInstance().DC.Device.CapoDevice;
		}

		private Peldetix.Library.CTD.Devices.IDevice _dev;

		/// <summary>
		/// Declared without override, so it hides the base method: only calls made through a
		/// Printer reference add the device name line.
		/// </summary>
		public void PrintLogo() {
			base.PrintLogo();
			base.PrintLogoDeviceName(this._dev.DeviceNamePrinter);
		}

		public void PrintDiagnostics(string Title, string txtInfo, bool PrintTimeDate) {
			this.PrintLogo();
			base.Write("\x1BP4");
			if (!string.IsNullOrEmpty(Title)) {
				base.WriteLine(Title);
			}
			if (PrintTimeDate) {
				base.WriteLine(DateTime.Now.ToString());
				base.WriteLine(Firmware.Res.MainRes.Debug_PrintDiagnosticsTitleSeparator);
			}
			base.Write("\x1BP2");
			base.WriteLine();
			// Line breaks come from carriage returns only: "a\r\nb" prints as a and b, while text
			// separated by bare \n runs together on one line.
			string[] lines = txtInfo.Replace("\n", string.Empty).Split(new char[] { '\r' });
			foreach (string line in lines) {
				base.WriteLine(line);
				// Sleeps 50 ms after every line on the calling thread, so a 40-line report adds
				// about two seconds.
				Thread.Sleep(50);
			}
			base.WriteLine();
			base.Write("\x1BP1");
			this.PrintLineFeed();
		}

		public void PrintMeasurementComp(Transformer Transformer, TrafoProfilStructure.CAPOHeaderRow[] Header, TrafoProfilStructure.CAPOResultRow[] results, bool WithHeader, bool Compact) {
			// With no header nothing is printed, not even the logo.
			if (Header == null || Header.Length == 0) return;
			if (WithHeader) {
				// Only the first header's data appears in the top block, even when several headers
				// follow.
				this.PrintLogoProfil(Transformer, Header[0]);
			}
			// When results are passed in, that same array is printed under every header; when
			// null, each header reads its own rows.
			bool ResultAuto = results==null;
			foreach (TrafoProfilStructure.CAPOHeaderRow header in Header) {
				if (ResultAuto)
					results = header.GetCAPOResultRows();
				// An empty row set ends the whole call, so the remaining headers are not printed
				// either.
				if (results.Length == 0)
					return;
				ePrintCompact eCompact = ePrintCompact.details;
				if (Compact) {
					// Modes outside the four listed groups keep the detailed layout even when
					// Compact is set.
					switch(CapoSweepMode.Parse(header.Mode)) {
						case CapoSweepMode.eCapoSweepMode.fSweep:
						case CapoSweepMode.eCapoSweepMode.fSweepN:
							eCompact = ePrintCompact.fsweep;
							break;
						case CapoSweepMode.eCapoSweepMode.uSweep:
						case CapoSweepMode.eCapoSweepMode.uSweepN:
							eCompact = ePrintCompact.usweep;
							break;
						case CapoSweepMode.eCapoSweepMode.multifreq:
							eCompact = ePrintCompact.multi;
							break;
						case CapoSweepMode.eCapoSweepMode.currexci:
							eCompact = ePrintCompact.iexci;
							break;
					}
				}
				// In the detailed branch Compact still reaches PrintMeasurementDetailComp, where
				// true drops the current and power lines; Compact with an unlisted mode therefore
				// gives the detailed block without them.
				switch (eCompact) {
				case ePrintCompact.multi:
				case ePrintCompact.fsweep:
				case ePrintCompact.usweep:
				case ePrintCompact.iexci:
					// The first result supplies the summary values for the whole header.
					this.PrintMeasurementHeaderComp(header, results[0], eCompact);
					foreach (TrafoProfilStructure.CAPOResultRow Result in results) {
						this.PrintMeasurementDetailCompact(Transformer, Result, eCompact);
					}
					break;
				default:
					this.PrintMeasurementHeaderComp(header, results[0], ePrintCompact.details);
					foreach (TrafoProfilStructure.CAPOResultRow Result in results) {
						this.PrintMeasurementDetailComp(Transformer, Result, Compact);
					}
					break;
				}
			}
		}
		
		/// <summary>
		/// Builds the shared table layouts once, then prints the date and a summary picked by
		/// Compact; the column widths add up to 31 for TableRowS2 and 32 for the three-column
		/// tables.
		/// </summary>
		public void PrintMeasurementHeaderComp(TrafoProfilStructure.CAPOHeaderRow header, TrafoProfilStructure.CAPOResultRow Result, ePrintCompact Compact) {
			if (TableRowS2 == null) {
				PrintTableColumn col1 = new PrintTableColumn("Spalte1", 15, Peldetix.Library.CE.Drivers.TextHorAlign.Left);
				PrintTableColumn col3 = new PrintTableColumn("Spalte3", 16, Peldetix.Library.CE.Drivers.TextHorAlign.Right);
				TableRowS2 = new Peldetix.Library.CE.Drivers.Printer.PrintTable(new PrintTableColumn[] { col1, col3 });
				TableRowS2.Font = "\x1BP4\x1BH0\x1BW0";
			}
			if (TableRowS3 == null) {
				PrintTableColumn col1 = new PrintTableColumn("Spalte1", 10, Peldetix.Library.CE.Drivers.TextHorAlign.Left);
				PrintTableColumn col2 = new PrintTableColumn("Spalte2", 11, Peldetix.Library.CE.Drivers.TextHorAlign.Center);
				PrintTableColumn col3 = new PrintTableColumn("Spalte3", 11, Peldetix.Library.CE.Drivers.TextHorAlign.Right);
				TableRowS3 = new Peldetix.Library.CE.Drivers.Printer.PrintTable(new PrintTableColumn[] { col1, col2, col3 });
				TableRowS3.Font = "\x1BP4\x1BH0\x1BW0";
			}
			// Same columns as TableRowS3 with a different font sequence; it carries the one-line
			// rows of the compact layouts.
			if (TableRowL3 == null) {
				PrintTableColumn col1 = new PrintTableColumn("Spalte1", 10, Peldetix.Library.CE.Drivers.TextHorAlign.Left);
				PrintTableColumn col2 = new PrintTableColumn("Spalte2", 11, Peldetix.Library.CE.Drivers.TextHorAlign.Center);
				PrintTableColumn col3 = new PrintTableColumn("Spalte3", 11, Peldetix.Library.CE.Drivers.TextHorAlign.Right);
				TableRowL3 = new Peldetix.Library.CE.Drivers.Printer.PrintTable(new PrintTableColumn[] { col1, col2, col3 });
				TableRowL3.Font = "\x1BP4\x1BH1\x1BW0";
			}

			if (TableComp[0]==null) {
				PrintTableColumn col1 = new PrintTableColumn("Time", 10, Peldetix.Library.CE.Drivers.TextHorAlign.Left);
				PrintTableColumn col2 = new PrintTableColumn("Config", 11, Peldetix.Library.CE.Drivers.TextHorAlign.Center);
				PrintTableColumn col3 = new PrintTableColumn("Freq", 11, Peldetix.Library.CE.Drivers.TextHorAlign.Right);
				TableComp[0] = new Peldetix.Library.CE.Drivers.Printer.PrintTable(new PrintTableColumn[] { col1, col2, col3 });
				TableComp[0].Font = "\x1BP4\x1BH0\x1BW0";
			}
			if (TableComp[1]==null) {
				PrintTableColumn col1 = new PrintTableColumn("Cxp", 12, Peldetix.Library.CE.Drivers.TextHorAlign.Left);
				PrintTableColumn col2 = new PrintTableColumn("tand", 12, Peldetix.Library.CE.Drivers.TextHorAlign.Right);
				TableComp[1] = new Peldetix.Library.CE.Drivers.Printer.PrintTable(new PrintTableColumn[] { col1, col2 });
				TableComp[1].Font = "\x1BP1\x1BH1\x1BW0";
			}
			if (TableComp[2]==null) {
				PrintTableColumn col1 = new PrintTableColumn("Ut", 16, Peldetix.Library.CE.Drivers.TextHorAlign.Left);
				PrintTableColumn col2 = new PrintTableColumn("T", 16, Peldetix.Library.CE.Drivers.TextHorAlign.Right);
				TableComp[2] = new Peldetix.Library.CE.Drivers.Printer.PrintTable(new PrintTableColumn[] { col1, col2 });
				TableComp[2].Font = "\x1BP4\x1BW0\x1BH0";
			}
			if (TableComp[3]==null) {
				PrintTableColumn col1 = new PrintTableColumn("tand(T)", 24, Peldetix.Library.CE.Drivers.TextHorAlign.Right);
				TableComp[3] = new Peldetix.Library.CE.Drivers.Printer.PrintTable(new PrintTableColumn[] { col1 });
				TableComp[3].Font = "\x1BP1\x1BH1\x1BW0";
			}

			if (header!=null || Result==null) {
				this.Write("\x1BP4\x1BW0");
				this.WriteLine(string.Format("Date: {0}",header.Date.ToString(this._config.UserDateTimeFormat.fmtDateTime)));
				// Temperature of the first result; the details case computes it but prints only a
				// blank line.
				string sTemp = this._dev.FormatTemp.Format(Result.Temp,"T: {0}");
				switch(Compact) {
					case ePrintCompact.details:
						this.WriteLine();
						break;
					case ePrintCompact.multi:
					case ePrintCompact.iexci:
						this.WriteTableRow(TableRowS3, Result.UtestRange, Result.FreqRange, sTemp);
						this.WriteLine();
						break;
					// A frequency sweep leaves the frequency column empty because each row later
					// shows its own frequency as the step; the voltage sweep below blanks the
					// voltage column the same way.
					case ePrintCompact.fsweep:
						this.WriteTableRow(TableRowS2, Result.Config, Result.Caption);
						this.WriteTableRow(TableRowS3, Result.UtestRange, "", sTemp);
						this.WriteLine();
						break;
					case ePrintCompact.usweep:
						this.WriteTableRow(TableRowS2, Result.Config, Result.Caption);
						this.WriteTableRow(TableRowS3, "", Result.FreqRange, sTemp);
						this.WriteLine();
						break;
				}
			}
		}

		/// <summary>
		/// Prints one result as a single TableRowL3 row: a step label, then current and power for
		/// iexci, Lx and Q for inductive readings, or Cx with PF or tanδ otherwise.
		/// </summary>
		public void PrintMeasurementDetailCompact(Transformer Transformer, TrafoProfilStructure.CAPOResultRow Result, ePrintCompact Compact) {
			string Step = "";
			// For details no case matches and Step stays empty.
			switch (Compact) {
				case ePrintCompact.fsweep:
					Step = this._dev.FormatFreq_.Format(Result.Freq, "{0}{1}");
					break;
				case ePrintCompact.multi:
				case ePrintCompact.iexci:
					// PadRight(10) keeps Substring(0, 8) from throwing on short captions: "C1"
					// becomes "C1" plus six spaces, while "Winding-HV" is cut to "Winding-".
					Step = Result.Caption.PadRight(10).Substring(0, 8);
					break;
				case ePrintCompact.usweep:
					Step = this._dev.FormatVolt.Format(Result.Utest, "{0}{1}");
					break;
			}
			this.WriteDirect("\x1BF\x0\x08");
			if (Compact == ePrintCompact.iexci) {
				this.WriteTableRow(TableRowL3, Step, this._dev.FormatIx.Format(Result.Ix, "{0} {1}"), this._dev.FormatPwr.Format(Peldetix.Library.CTD.DeviceControl.GotResultEventArgs.Calc_P(Result), "{0} {1}"), "\x1BH0");
			} else {
				// Capo25.Calc_Is_Inductive, given the raw Cx value and the frequency, decides
				// whether the row shows inductance with Q instead of capacitance.
				if (Capo25.Calc_Is_Inductive(Result.fCx, Result.Freq)) {
					this.WriteTableRow(TableRowL3, Step, this._dev.FormatCxLx_auto(Result), string.Format("Q={0}", this._dev.FormatTandQ_auto(Result)), "\x1BH0");
				} else {
					if (this._config.bShow_PF) {
						this.WriteTableRow(TableRowL3, Step, Result.Cx, string.Format("PF={0}", this._dev.FormatPFQ_auto(Result)), "\x1BH0");
					} else {
						this.WriteTableRow(TableRowL3, Step, Result.Cx, string.Format("{0}={1}", TAND, Result.tand), "\x1BH0");
					}
				}
			}
		}

		/// <summary>
		/// Prints the multi-line block for one result: a time, configuration and frequency row, an
		/// optional caption row, the main value row with an optional temperature-corrected line,
		/// voltage and temperature, and, unless Compact, currents and power.
		/// </summary>
		public void PrintMeasurementDetailComp(Transformer Transformer, TrafoProfilStructure.CAPOResultRow Result, bool Compact) {
			string sTime = "";
			// Relative time prints only when positive, with one decimal: 12.34 gives "12.3 s", and
			// 0 leaves the cell empty.
			if (Result.TimeRel>0) sTime = string.Format("{0:F1} s", Result.TimeRel);
			this.WriteTableRow(TableComp[0], sTime, Result.Config, Result.FreqRange);
			if (!string.IsNullOrEmpty(Result.Caption)) {
				this.WriteTableRow(TableComp[0], Result.Caption,"","");
			}
			this.WriteDirect("\x1BF\x0\x08");
			if (Capo25.Calc_Is_Inductive(Result.fCx, Result.Freq)) {
				this.WriteTableRow(TableComp[1], this._dev.FormatCxLx_auto(Result), string.Format("Q={0}", this._dev.FormatTandQ_auto(Result),"\x1BH0"));
			} else {
				if (this._config.bShow_PF) {
					this.WriteTableRow(TableComp[1], Result.Cx, string.Format("PF={0}", this._dev.FormatPFQ_auto(Result)), "\x1BH0");
					if (Result.bOilTempCorr) {
						string co_for_tand;
						// A NaN correction factor prints the placeholder -.-- instead of a
						// computed PF(T).
						if (Single.IsNaN(Result.fOilCorrFactor)) {
							co_for_tand = "-.--";
						} else {
							co_for_tand = this._dev.FormatPF.Format(Peldetix.Library.CTD.DeviceControl.GotResultEventArgs.Calc_PFco(Result), "{0}{1}");
						}
						this.WriteTableRow(TableComp[3], string.Format("PF(T)={0}", co_for_tand),"\x1BH0");
					};
				} else {
					this.WriteTableRow(TableComp[1], Result.Cx, string.Format("{0}={1}", TAND,Result.tand), "\x1BH0");
					// The corrected line exists only in the capacitive branches; an inductive
					// result never gets one.
					if (Result.bOilTempCorr) {
						string co_for_tand;
						if (Single.IsNaN(Result.fOilCorrFactor)) {
							co_for_tand = "-.--";
						} else {
							co_for_tand = this._dev.FormatTand_TandPercent.Format(Peldetix.Library.CTD.DeviceControl.GotResultEventArgs.Calc_Tandco(Result));
						}
						this.WriteTableRow(TableComp[3], string.Format("{0}(T)={1}", TAND, co_for_tand), "\x1BH0");
					};
				}
			}
			this.WriteDirect("\x1BP3\r");
			this.WriteTableRow(TableComp[2], this._dev.FormatVolt.Format(Result.Utest, "Ut:   {0} {1}"), this._dev.FormatTemp.Format(Result.Temp, "T: {0}"));
			if (!Compact) {
				// Pairs the measured current with the value Calc_I_at10k derives from the test
				// voltage and that current.
				this.WriteTableRow(TableComp[2], this._dev.FormatIx.Format(Result.Ix, "Itx:  {0} {1}"), this._dev.FormatIx.Format(Peldetix.Library.CTD.DeviceControl.GotResultEventArgs.Calc_I_at10k(Result.Utest, Result.Ix), "{0}{1}@10k"));
				// The same two computed currents are labelled Im and Ife for inductive results and
				// Ic and Ir for capacitive ones.
				if (Capo25.Calc_Is_Inductive(Result.fCx, Result.Freq)) {
					this.WriteTableRow(TableComp[2], this._dev.FormatIx.Format(Peldetix.Library.CTD.DeviceControl.GotResultEventArgs.Calc_Im(Result), "Im:   {0} {1}"), this._dev.FormatIx.Format(Peldetix.Library.CTD.DeviceControl.GotResultEventArgs.Calc_Ife(Result), "Ife:  {0} {1}"));
				} else {
					this.WriteTableRow(TableComp[2], this._dev.FormatIx.Format(Peldetix.Library.CTD.DeviceControl.GotResultEventArgs.Calc_Im(Result), "Ic:   {0} {1}"), this._dev.FormatIx.Format(Peldetix.Library.CTD.DeviceControl.GotResultEventArgs.Calc_Ife(Result), "Ir:   {0} {1}"));
				};
				this.WriteTableRow(TableComp[2], this._dev.FormatPwr.Format(Peldetix.Library.CTD.DeviceControl.GotResultEventArgs.Calc_P(Result), "P:    {0} {1}"), this._dev.FormatPwr10kV.Format(Peldetix.Library.CTD.DeviceControl.GotResultEventArgs.Calc_P_at10kV(Result), "{0} {1}"));
				// Temperature-corrected power rows follow only when the result has bOilTempCorr
				// set.
				if (Result.bOilTempCorr) {
					this.WriteTableRow(TableComp[2], this._dev.FormatPwr.Format(Peldetix.Library.CTD.DeviceControl.GotResultEventArgs.Calc_Pco(Result), "P(T): {0} {1}"), this._dev.FormatPwr10kV.Format(Peldetix.Library.CTD.DeviceControl.GotResultEventArgs.Calc_Pco_at10kV(Result), "{0} {1}"));
				};
			};
			this.WriteDirect("\x1BF\x0\x10");
		}

		/// <summary>
		/// Prints the profile block, a short sweep summary and both diagram bitmaps rotated 90
		/// degrees at 1:1, while a status form shows progress and is disposed when the method ends.
		/// </summary>
		public void PrintDiagrams(Transformer Transformer, TrafoProfilStructure.CAPOHeaderRow Header, Bitmap BDiagramRatio, Bitmap BDiagramDeviation) {
			using(Peldetix.Library.CE.Forms.StatusForm StatusForm = new Peldetix.Library.CE.Forms.StatusForm()) {
				StatusForm.Show(Firmware.Res.MainRes.Printing_StatusTitle,Firmware.Res.MainRes.Printing_StatusDiagram,false);
				this.PrintLogoProfil(Transformer, Header);
				// Only the first result row is read; a header with no rows throws here, after the
				// logo block has already printed.
				TrafoProfilStructure.CAPOResultRow Result = Header.GetCAPOResultRows()[0];
				string sTemp = this._dev.FormatTemp.Format(Result.Temp,"T: {0}");
				// Only frequency and voltage sweeps print this summary; other modes go straight to
				// the diagrams.
				switch(CapoSweepMode.Parse(Header.Mode)) {
					case CapoSweepMode.eCapoSweepMode.fSweep:
					case CapoSweepMode.eCapoSweepMode.fSweepN:
						if (!string.IsNullOrEmpty(Result.Caption)) {
							this.WriteLine("Caption:", Result.Caption);
						}
						this.WriteLine("Config: ", Result.Config);
						this.WriteLine("Utest:  ", Result.UtestRange);
						this.WriteLine();
						break;
					case CapoSweepMode.eCapoSweepMode.uSweep:
					case CapoSweepMode.eCapoSweepMode.uSweepN:
						if (!string.IsNullOrEmpty(Result.Caption)) {
							this.WriteLine("Caption:", Result.Caption);
						}
						this.WriteLine("Config: ", Result.Config);
						this.WriteLine("Freq:   ", Result.FreqRange);
						this.WriteLine();
						break;
				}
				this.WriteLine();
				StatusForm.UpdateShow("Printing Cx");
				this.WriteLine("Cx [%]");
				WriteBitmap(BDiagramRatio, BitmapScale.Bitmap_1x1, BitmapRotation.Rotate_r90);
				this.WriteLine();
				// The status text and the diagram title both follow bShow_PF, matching the column
				// labels of the row printers.
				StatusForm.UpdateShow("Printing "+(this._config.bShow_PF ? "Powerfactor" : TAND));
				this.WriteLine(this._config.bShow_PF ? "PowerFactor [%]" : TAND+" [%]");
				WriteBitmap(BDiagramDeviation, BitmapScale.Bitmap_1x1, BitmapRotation.Rotate_r90);
				this.WriteLine();
				this.PrintLineFeed();
			}
		}

		/// <summary>
		/// Passes the vector group's CaptionShortNum through XLateDtoD; static, so no printer
		/// instance is needed.
		/// </summary>
		public static string FormatVector(TrafoProfilStructure.VectorGroupsRow Vector) {
			return TrafoProfilStructure.XLateDtoD(Vector.CaptionShortNum);
		}

		/// <summary>
		/// Always prints the logo; the test-object block needs both a transformer and its profile,
		/// and the measurement block needs a header.
		/// </summary>
		public void PrintLogoProfil(Transformer Transformer, TrafoProfilStructure.CAPOHeaderRow Header) {
			this.PrintLogo();
			if (Transformer!=null && Transformer.Profil!=null) {
				this.Write("\x1BP4\x1BW1");
				this.WriteLine("Test Object");
				this.Write("\x1BW0\x1BH0");
				this.WriteLine("Name: ", Transformer.Profil.Name);
				this.WriteLine("Type: ", Transformer.Profil.AddInfoTrafoType);
				this.WriteLine("S/N : ", Transformer.Profil.AddInfoTrafoSN);
				this.WriteLine("Loc : ", Transformer.Profil.AddInfoTrafoLocation);
				this.WriteLine("Rem : ", Transformer.Profil.AddInfoTrafoRemarks);
				this.WriteLine();
			}
			if (Header!=null) {
				this.Write("\x1BW1");
				this.WriteLine("Measurement");
				this.Write("\x1BW0");
				this.WriteLine("S/N:  ", Header.DeviceSerial);
				if (!string.IsNullOrEmpty(Header.OilCorrTable)) {
					this.WriteLine("Corr: ", Header.OilCorrTable);
				}
				// An empty first name leaves the operator line blank, even when a surname is set.
				if (string.IsNullOrEmpty(Header.TrafoCheckRow.OperatorFirstName)) {
					this.WriteLine("Oper: ", "");
				} else {
					this.WriteLine("Oper: ", string.Format("{0} {1}",Header.TrafoCheckRow.OperatorFirstName, Header.TrafoCheckRow.OperatorSurName));
				}
				this.WriteLine();
			}
		}

		/// <summary>
		/// Five blank lines, the closing feed of diagnostics and diagram printouts.
		/// </summary>
		public void PrintLineFeed() {
			this.WriteLine();
			this.WriteLine();
			this.WriteLine();
			this.WriteLine();
			this.WriteLine();
		}

		/// <summary>
		/// Splits on \n only, so a \r from CRLF text stays at each line's end; &lt;b&gt; and
		/// &lt;/b&gt; become printer escape sequences, &lt;tab&gt; becomes eight spaces, and three
		/// blank lines close the printout.
		/// </summary>
		public void PrintSomeText(string Text) {
			this.PrintLogo();
			this.WriteLine();
			foreach(string line in Text.Split('\n')) {
				string Line = line;
				Line = Line.Replace("<b>", "\x1BL1");
				Line = Line.Replace("</b>", "\x1BL0");
				Line = Line.Replace("<tab>", "        ");
				this.WriteLine(Line);
			}
			this.WriteLine();
			this.WriteLine();
			this.WriteLine();
		}
	}
}
