/*
 * Writes one CT test record as separator-delimited text to a caller-supplied TextWriter, and can
 * also save an excitation graph PNG per winding next to the export file. CSVExportMeasurement
 * stores the writer in the shared sb field and writes the report header. It then walks each tap of
 * the secondary winding that has result rows for the given header and emits that tap's knee-point,
 * turns-ratio, ACT, excitation and impedance blocks. Every section goes through the small SEP/NL/Q
 * helpers, which all write to sb, so the writer must be assigned before any of them runs. The
 * constructor fixes the separator, empty-cell filler and quote character for each instance.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.IO;
using Resco.Controls.OutlookControls;

using Peldetix.Library.CE;
using Peldetix.Library.CT1;
using Peldetix.Library.CT1.Devices;
using Peldetix.Library.CT1.DeviceControl;
using Peldetix.Library.CT1.MeasurementData;
using Peldetix.Library.CT1.MeasurementWinding;
using Peldetix.DataAdapter;
using static Peldetix.DataAdapter.TrafoProfilStructure;
using Peldetix.Device.Driver.CTxx.Format;

using Peldetix.Firmware.CT1.Res;
using Peldetix.Firmware.Drivers.Prt;
using Peldetix.Firmware.CT1.Drivers.Prt;

using Peldetix.Controls.CT1;

namespace Peldetix.Firmware.CT1.Drivers.Export
{
    public partial class ExportCSVCT1
    {
        /// <summary>
        /// Column separator written after each cell; the constructor overwrites this default, and
        /// an empty or null value makes SEP() write nothing.
        /// </summary>
        readonly string cSep = ("\t"); //Separator

        /// <summary>
        /// Filler written by SEP(bool, string) in place of a value when its flag is false; kept
        /// unless the constructor gets a non-null replacement.
        /// </summary>
        readonly String EmptyParameter = "      ";
        readonly char StringDelimiter = '"';

        IDevice _dev;
        Config _cfg;

        /// <summary>
        /// Composite format that puts a value and its unit in adjacent columns, e.g. with a tab
        /// separator the tab sits between {0} and {1}.
        /// </summary>
        readonly string MaskValueSepUnit;

        /// <summary>
        /// Device and config are captured once here and reused by every export from this instance.
        /// </summary>
        public ExportCSVCT1(string sep, string EmptyParameter, char StringDelimiter)
        {
            _dev = Main.GetInstance().DC.Device.CTDevice;
            _cfg = Config.GetInstance;
            cSep = sep;
            MaskValueSepUnit = "{0}" + sep + "{1}";
            this.StringDelimiter = StringDelimiter;
            if (EmptyParameter != null)
                this.EmptyParameter = EmptyParameter;
        }
        /// <summary>
        /// Uses the default six-space filler and a double-quote delimiter.
        /// </summary>
        public ExportCSVCT1(string sep) : this(sep, null, '"')
        {
        }

        /// <summary>
        /// Target of every helper; only CSVExportMeasurement sets it, so the helpers can be used
        /// only during or after that call.
        /// </summary>
        TextWriter sb;
		public TextWriter CSVExportMeasurement(Transformer Transformer, CTHeaderRow Header, TextWriter writer, string filename)
		{
			sb = writer;
			try {
				CSVExportMeasurementHeader(Header);

				// Taps of the secondary winding drive the per-winding blocks below.
				WindingSystemRow wsLV = Transformer.GetWindingSystem(Peldetix.DataAdapter.DataAdapter.WS.Secondary);  //LV Wicklung
                SetupTapsRow[] taps = Transformer.GetTaps(wsLV);

                WindingSystemRow wsHV = Transformer.GetWindingSystem(Peldetix.DataAdapter.DataAdapter.WS.Primary);  //HV Wicklung
                // Rated current is taken from the primary tap labelled exactly "H1-H2"; if there
                // is none, Inomsec stays NaN and the current line under each winding heading is
                // left out.
                SetupTapsRow ratedCurrTap = Transformer.GetTaps(wsHV).ToList().Where(r => r.Bezeichnung == "H1-H2").FirstOrDefault();//RatedCurrent
                double Inomsec = Double.NaN;
                if (ratedCurrTap != null)
                    Inomsec = ratedCurrTap.Inom;

                Transformer.GetCTResults(Header);
				foreach (SetupTapsRow t in taps) {
					// Only results belonging to this header's test are used; taps with none
					// produce no block.
					CTResultsRow[] resTapReqIdx = t.GetCTResultsRows().Where(r => r.CTHeaderId == Header.CTHeaderId).ToArray();
					if (resTapReqIdx.Length > 0) {
						// Two line breaks leave a blank line before each winding block.
						NL();
						NL(); //Space between windings

						Winding thisWndng = new Winding(t.Bezeichnung);
						SEP(thisWndng.ToString());

						//get other informations to Winding
						double Inomprim = t.Inom;

						if (!Double.IsNaN(Inomsec) && !Double.IsNaN(Inomprim))
						{
						    // E.g. 1200.5 and 5 give "1200.5 A : 5 A".
						    thisWndng.Inom = string.Format("{0} A : {1} A", Math.Round(Inomprim, 4), Math.Round(Inomsec, 4));
						    SEP(thisWndng.Inom);
						}
						NL();

						// Sections are written in this fixed order; each writes nothing when its
						// rows are missing, except the turns-ratio table, whose heading always
						// appears.
						ExportKP("IEEE45", resTapReqIdx, MeasurementState.ResultIEEE45, Config.eMeasurementType.IEEE45);
						ExportKP("IEEE30", resTapReqIdx, MeasurementState.ResultIEEE30, Config.eMeasurementType.IEEE30);
						ExportKP("ASA1050", resTapReqIdx, MeasurementState.ResultASA1050, Config.eMeasurementType.ASA1050);
						ExportTR1(resTapReqIdx, MeasurementState.ResultTR, Inomprim, Inomsec);

						ExportExc(MainResCT.ACTValues, "ACT", MeasurementState.ACT, resTapReqIdx);
						ExportExc(MainResCT.RawValues, "Exci", MeasurementState.Excitation, resTapReqIdx);
						ExportTR(resTapReqIdx, MeasurementState.Turnsratio, Inomprim, Inomsec);
						ExportImp("Impedance", "Imp", MeasurementState.Impedance, resTapReqIdx);

						// A graph file is produced only when the caller gives a file name to
						// derive it from.
						if (!string.IsNullOrEmpty(filename)) {
							ExportGraph(resTapReqIdx, thisWndng, filename);
						}
					}
				}
			}
			catch { }
			// Also reached after an exception inside the try block, so whatever was written up to
			// that point is flushed and the same writer is returned.
			sb.Flush();
			return sb;
		}

        //Kneepoint Ux & Ix
        void ExportKP(string Cap, CTResultsRow[] res, MeasurementState state, Config.eMeasurementType type)
        {
            // Only the first row of the requested result type is used; further rows of that type
            // are ignored.
            var r = res.ToList<CTResultsRow>().Where(r_ => r_.ResultType == state.ToString()).FirstOrDefault();
            // Skipped both when no such row exists and when the measurement type is not selected
            // in the configuration.
            if (r == null || !_cfg.isMeasurementTypeSelected(type))
                return;

            SEP(Cap);
            SEP(_dev.FormatKPUx.Format(r.Value1, MaskValueSepUnit));
            SEP(_dev.FormatKPIx.Format(r.Value2, MaskValueSepUnit));
            NL();
        }

        ///TurnsRatio2: TR ErrorValue
        void ExportTR1(CTResultsRow[] res, MeasurementState state, double inomsec, double inomprim)
        {
            var r = res.ToList<CTResultsRow>().Where(r_ => r_.ResultType == state.ToString()).FirstOrDefault();
            if (r == null)
                return;

            // Value1 and Value2 of the row feed the value object, and Value4 is taken as the
            // angle.
            MeasurementResultValues val1 = new MeasurementResultValues(r.Value1, r.Value2, 0d, state, null);
            val1.AngleValue = r.Value4;

            MeasurementResultValuesAsTurnsratio mrv = new MeasurementResultValuesAsTurnsratio(val1);
            mrv.TRnom = inomsec / inomprim;
            mrv.Isec = inomprim;

            if (val1 == null || !_cfg.isMeasurementTypeSelected(Config.eMeasurementType.TurnsRatio))
                return;

            SEP("Turnsratio");
            SEP(_dev.FormatTR.Format(mrv.Turnsratio, "{0}"));
            SEP(mrv.MeasurementResultAngle.Format("{0}"));
            SEP(_dev.FormatUx.Format(mrv.MeasurementResultUx.ValueMeasurement, MaskValueSepUnit));
            NL();

            SEP("TRError");

            string err = "";
            string tmp = "";
            // Fills err and tmp from the result and from the transformer profile reached through
            // the row's header.
            frmMeasurementLive.TRErrToString(mrv, r.CTHeaderRow.TrafoCheckRow.ProfilesRow, ref err, ref tmp, false);
            // When err comes back non-empty, the spaces in tmp become separators so each word
            // lands in its own column; otherwise only the TRError label is written.
            if (!string.IsNullOrEmpty(err))
                SEP(tmp.Replace(" ", cSep));
            NL();
        }

        //Turnsratio
        void ExportTR(CTResultsRow[] res, MeasurementState state, double inomsec, double inomprim)
        {
            // Unlike ExportTR1, every row of the state is listed, in stored order.
            List<CTResultsRow> list = res.ToList<CTResultsRow>().Where(r => r.ResultType == state.ToString()).ToList();

            // The heading is written even when the list is empty.
            SEP("Turnsratio");
            SEP("Ux[V]");
            SEP("TR");
            SEP("diff");
            SEP("Angle");
            NL();

            foreach (CTResultsRow elem in list) 
            {
				CTResultsRow r = elem;
				MeasurementResultValuesAsTurnsratio mrv = new MeasurementResultValuesAsTurnsratio(r.Value1, r.Value2, 0d, MeasurementState.Turnsratio, null);
				mrv.AngleValue = r.Value4;
				mrv.TRnom = inomsec / inomprim;
				mrv.Isec = inomprim;

                SEP("TR");
                SEP(_dev.FormatUx_V.Format(mrv.MeasurementResultUx.ValueMeasurement));
                SEP(_dev.FormatTR.Format(mrv.Turnsratio, "{0}"));
                SEP(mrv.ToStringErr());
                SEP(_dev.FormatAngle_dbl.Format(mrv.AngleValue));
                NL();
            }
        }

        //Current_And_Compensation
        void ExportExc(string Title, string Cap, MeasurementState state, CTResultsRow[] res)
        {
            // Rows are ordered by Value2, the current, ascending, so the table rises in Ix.
            IOrderedEnumerable<CTResultsRow> list = res.ToList<CTResultsRow>().Where(
                r => r.ResultType == state.ToString()).OrderBy(r => r.Value2);

            if (list.Count() > 0)
            {
                NL();
                SEP(Title);
                SEP("Ix[A]");
                SEP("Ux[V]");
                NL();

                foreach (CTResultsRow elem in list)
                {
                    ExportExc(Cap, state, elem);
                }
            }
        }
        void ExportExc(string Cap, MeasurementState state, CTResultsRow val)
        {
            SEP(Cap);
            // Value2 is written as the current and Value1 as the voltage, so the columns match the
            // Ix[A], Ux[V] heading.
            SEP(FormatCT.RoundKPIx(val.Value2, true).ToString());
            SEP(FormatCT.RoundKPUx(val.Value1, true).ToString());
			NL();
        }

        //ResultImpedance
        void ExportImp(string Title, string Cap, MeasurementState state, CTResultsRow[] res)
        {
            string selection = state.ToString();
            var items = res.ToList<CTResultsRow>().Where(r => r.ResultType == selection);

            if (items.Count() > 0)
            {
                NL();
                SEP(Title);
                SEP("Ix[A]");
                SEP("Ux[V]");
                SEP("Zx[Ohm]");
                SEP("cosB");
                NL();
                foreach (CTResultsRow elem in items)
                {
                    ExportImp(Cap, state, elem);
                }
            }
        }
        void ExportImp(string Cap, MeasurementState state, CTResultsRow val)
        {
		    SEP(Cap);
			SEP(FormatCT.RoundKPIx(val.Value2, true).ToString());
			SEP(FormatCT.RoundKPUx(val.Value1, true).ToString());
			// Precision is chosen from the magnitude but the signed value is printed, e.g. -0.5
			// gives "-0.500" and 45.67 gives "45.7".
			double finalZx = Math.Abs(val.Value3);
			if (finalZx < 0.9) {
				SEP(string.Format("{0:F3}", val.Value3));
			} else if (finalZx < 9) {
				SEP(string.Format("{0:F2}", val.Value3));
			} else if (finalZx < 90) {
				SEP(string.Format("{0:F1}", val.Value3));
			} else if (finalZx < 900) {
				SEP(string.Format("{0:F0}", val.Value3));
			} else if (finalZx < 9 * 1000) {
				// From 900 upward the value is rounded to tens, hundreds or thousands, e.g. 1234.6
				// becomes 123.46, rounds to 123 and prints "1230"; 45678 prints "45700".
				SEP(string.Format("{0:F0}", Math.Round(val.Value3 * .1) * 10));
			} else if (finalZx < 90 * 1000) {
				SEP(string.Format("{0:F0}", Math.Round(val.Value3 * .01) * 100));
			} else {
				SEP(string.Format("{0:F0}", Math.Round(val.Value3 * .001) * 1000));
			}
			// Value4 is printed as the cosB column.
			SEP(_dev.FormatCosB_dbl.Format(val.Value4, "{0}"));
			NL();
        }

		///////MeasurementGraph
		void ExportGraph(CTResultsRow[] res, Winding wndng, string filename)
		{
			Size graphSize;
			// A non-zero ExciGraphSize selects the reduced printer graph size and is also passed
			// to the graph control.
			if (_cfg.ExciGraphSize.Value != 0)
				graphSize = Printer.SizeGraphPrinterRedu; //create small graph
			else
				graphSize = Printer.SizeGraphPrinterFull;

			// The control is disposed when the block ends, after the PNG has been saved.
			using (ExcGraph myGraphCtrl = new ExcGraph(graphSize, true, _cfg.ExciGraphSize.Value)) {
				myGraphCtrl.bShowKP45 = _cfg.isMeasurementTypeSelected(Config.eMeasurementType.IEEE45);
				myGraphCtrl.bShowKP30 = _cfg.isMeasurementTypeSelected(Config.eMeasurementType.IEEE30);
				myGraphCtrl.bShowKP11 = _cfg.isMeasurementTypeSelected(Config.eMeasurementType.ASA1050);

				MeasurementState state = MeasurementState.Excitation;
				// Only excitation rows are plotted, in stored order; the knee-point markers above
				// follow the same configuration selections as the KP lines.
				IEnumerable<CTResultsRow> list = res.ToList<CTResultsRow>().Where(r => r.ResultType == state.ToString());

				myGraphCtrl.newRow(wndng);
				foreach (CTResultsRow elem in list) {
					MeasurementResultValuesAsExcitation rvalRow = new MeasurementResultValuesAsExcitation(elem.Value1, elem.Value2, 0d, state, null);
					myGraphCtrl.addValue(rvalRow);
				}
				// The image sits next to the CSV, e.g. "run.csv" becomes "run_<winding>.png"; any
				// extension of the export name is replaced.
				filename = Path.ChangeExtension(filename, null) + "_" + wndng + ".png";
				// über einen FileStream: Bitmap.Save(Pfad) umgeht unter Mono die Abbildung der Gerätepfade ("\")
				using (FileStream fs = File.Create(filename))
					myGraphCtrl.getGraph().Save(fs, System.Drawing.Imaging.ImageFormat.Png);
			}

		}

        //print separator, if not empty
        void SEP()
        {
            if (!string.IsNullOrEmpty(cSep))
            {
                sb.Write(cSep);
            }
        }

        void NL()
        {
            sb.WriteLine();
        }

        void Q()
        {
            // A '\0' delimiter turns quoting off, so nothing is written instead of a null
            // character.
            if (StringDelimiter != '\0')
            {
                sb.Write(StringDelimiter);
            }
        }

        void APP(object o)
        {
            sb.Write(o);
        }
        void APPQ(object o)
        {
            Q();
            sb.Write(o);
            Q();
        }
        /// <summary>
        /// Quoted value followed by the separator, i.e. one complete quoted cell.
        /// </summary>
        void APPQD(object o)
        {
            Q();
            sb.Write(o);
            Q();
            SEP();
        }

        //write string and unit, with separator
        void SEP(bool b, string s)
        {
            // The separator follows either way, so the column count stays the same when a value is
            // missing.
            if (b)
                sb.Write(s);
            else
                sb.Write(EmptyParameter);
            SEP();
        }
        /// <summary>
        /// Each cell is followed by the separator, so rows end with a trailing separator before the
        /// line break.
        /// </summary>
        void SEP(string s)
        {
            sb.Write(s);
            SEP();
        }
        void APPendFormatSEP(string format, params object[] p)
        {
            sb.Write(string.Format(format, p));
            SEP();
        }
        /// <summary>
        /// Formatted text that completes a line without a trailing separator.
        /// </summary>
        void APPFN(string format, params object[] p)
        {
            sb.Write(string.Format(format, p));
            NL();
        }
        /// <summary>
        /// Writes a label and value as one two-column row.
        /// </summary>
        void TR(string a, string b)
        {
            sb.Write(a);
            SEP();
            sb.Write(b);
            NL();
        }
        /// <summary>
        /// Same as TR but the value is quoted; used below for the free-text nameplate fields.
        /// </summary>
        void TRQ(string a, string b)
        {
            sb.Write(a);
            SEP();
            Q();
            sb.Write(b);
            Q();
            NL();
        }

        /// <summary>
        /// Header block: report title, nameplate fields from the profile linked to the test, then
        /// measurement date, time and device serial.
        /// </summary>
        void CSVExportMeasurementHeader(CTHeaderRow Header)
        {
            APPFN(MainRes.PrtRep_TestReport);
            NL();

            var xfoHdr = Header.TrafoCheckRow.ProfilesRow;
            TR(MainRes.PrtRep_TitNamePlate, "");
            TRQ(MainRes.PrtRep_NPName, xfoHdr.Name);
            TRQ(MainRes.PrtRep_NpSN, xfoHdr.AddInfoTrafoSN);
            TRQ(MainRes.PrtRep_NpType, xfoHdr.AddInfoTrafoType);
            TRQ(MainRes.PrtRep_NpManu, xfoHdr.AddInfoTrafoManufacturer);
            TRQ(MainRes.PrtRep_NpLoc, xfoHdr.AddInfoTrafoLocation);
            TRQ(MainRes.PrtRep_NpRemarks, xfoHdr.AddInfoTrafoRemarks);
            // E.g. a MaxRatioDev of 0.5 writes "0.5%" in the current culture's number format.
            TR(MainRes.PrtRep_NpMaxRatDev, string.Format("{0}%", xfoHdr.MaxRatioDev));
            NL();

            TR(MainRes.PrtRep_TitMeasurement, "");

            // Date and time both come from CTHeaderId through the user's format and land in
            // adjacent columns through MaskValueSepUnit.
            TR(MainRes.PrtRep_MeasDate, string.Format(MaskValueSepUnit, _cfg.UserDateTimeFormat.ToStringDate(Header.CTHeaderId), _cfg.UserDateTimeFormat.ToStringTime(Header.CTHeaderId)));
            TR(MainRes.PrtRep_MeasSn, Header.DeviceSerial);
        }
    }
}
