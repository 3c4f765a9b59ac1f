/*
 * Builds a separator-delimited text export of CAPO measurements in a StringBuilder field that
 * every helper appends to. CSVExportMeasurement resets that builder and writes the nameplate block
 * and a serial row. Then, for each header, it writes a blank line, the header title and data rows,
 * the result title row and one row per result. Whether PF or tand is shown, and whether oil
 * correction columns appear, depends on Config flags read while writing, so title and data rows
 * line up only if those flags stay unchanged during one export.
 */
using System;
using System.Text;
using Peldetix.Library.CE;
using Peldetix.DataAdapter;
using Peldetix.Library.CTD;
using Peldetix.Library.CTD.Devices;
using DeviceControl = Peldetix.Library.CTD.DeviceControl;

namespace Peldetix.Firmware.Capo.Drivers.Export
{
    public class ExportCSVCAPO
    {
        /// <summary>
        /// The device control singleton and its CAPO device are captured once, when the object is
        /// built; _dev supplies the PF and tand formatters used in the data rows.
        /// </summary>
        Peldetix.Library.CTD.DeviceControlDev _dc;
        Peldetix.Library.CTD.Devices.IDevice _dev;

        /// <summary>
        /// A null EmptyParameter keeps the six-space default. The separator and delimiter are
        /// always taken from the arguments.
        /// </summary>
        public ExportCSVCAPO(string sep, string EmptyParameter, string Delimiter)
        {
            _dc = Peldetix.Library.CTD.DeviceControlDev.GetInstance();
            _dev = _dc.Device.CapoDevice;
            this.sSep = sep;
            this.Delimiter = Delimiter;
            if (EmptyParameter != null)
                this.EmptyParameter = EmptyParameter;
        }

        /// <summary>
        /// Uses a double quote as the delimiter and keeps the default empty-parameter text.
        /// </summary>
        public ExportCSVCAPO(string sep)
            : this(sep, null, "\"")
        {
        }
        /// <summary>
        /// Every call starts a new builder. With no headers the result is empty. An exception gives
        /// null, so the caller's writing fails and shows its error instead of a cut-off export.
        /// </summary>
        public StringBuilder CSVExportMeasurement(Transformer Transformer, TrafoProfilStructure.CAPOHeaderRow[] headers)
        {
            sb = new StringBuilder();
            if (headers.Length != 0)
            {
                try
                {
                    CSVExportProfil(Transformer.Profil);
                    // Only the first header's device serial is written, once for the whole export;
                    // indexing [0] is possible because the length was checked above.
                    ExportTabelleRowQ(Peldetix.Firmware.Res.MainRes.PrtRep_MeasSn, headers[0].DeviceNameSn);
                    foreach (TrafoProfilStructure.CAPOHeaderRow theader in headers)
                    {
                        sb.AppendLine();
                        CSVExportHeaderTitle(theader);
                        CSVExportHeaderData(theader);
                        // The result title is repeated for every header, so each block can be read
                        // on its own.
                        CSVExportResultTitle(Transformer);
                        TrafoProfilStructure.CAPOResultRow[] rows = theader.GetCAPOResultRows();
                        foreach (TrafoProfilStructure.CAPOResultRow rr in rows)
                            CSVExportResultData(Transformer, rr);
                    }
                }
                catch
                {
                    return null;
                }
            }

            return sb;
        }

        readonly string sSep = "\t";
        readonly string EmptyParameter = "      ";
        readonly string Delimiter = "\"";
        readonly string sNL = "\r\n";

        /// <summary>
        /// This initial builder is replaced on every CSVExportMeasurement call, and all the helpers
        /// below write into whichever builder is current.
        /// </summary>
        StringBuilder sb = new StringBuilder();

        void Sep()
        {
            sb.Append(sSep);
        }
        void NL()
        {
            sb.Append(sNL);
        }
        void Q()
        {
            sb.Append(Delimiter);
        }
        /// <summary>
        /// Dispatches on the runtime type name. A NaN double or float writes nothing, so its cell
        /// is left empty. Strings have ';' replaced by '|'. Other types use ToString, and the
        /// numeric cases use the current culture. A null argument throws at GetType, and
        /// CSVExportMeasurement's catch turns that into a null export.
        /// </summary>
        void Append(object o)
        {
            switch (o.GetType().Name)
            {
                case "Double":
                    double dv = (double)o;
                    if (double.IsNaN(dv))
                        return; // do nothing
                    sb.Append(dv.ToString());
                    return;
                case "Single":
                    float fv = (float)o;
                    if (float.IsNaN(fv))
                        return; // do nothing
                    sb.Append(fv.ToString());
                    return;

                case "String":
                    string s = (string)o;
                    sb.Append(s.Replace(';', '|'));
                    return;
            }
            sb.Append(o.ToString());
        }
        void AppendQ(object o)
        {
            Q();
            Append(o);
            Q();
        }

        void AppendQSep(object o)
        {
            Q();
            Append(o);
            Q();
            Sep();
        }


        /// <summary>
        /// Writes s when b is true, otherwise the EmptyParameter placeholder; either way a
        /// separator follows, so the column count does not change.
        /// </summary>
        void AppendSep(bool b, string s)
        {
            if (b)
                Append(s);
            else
                Append(EmptyParameter);

            Sep();
        }

        /// <summary>
        /// A NaN value still emits the separator, so the empty cell keeps the following columns
        /// aligned.
        /// </summary>
        void AppendFloatSep(float f, string Format)
        {
            if (!float.IsNaN(f))
            {
                sb.Append(f.ToString(Format));
            }
            Sep();
        }

        void AppendSep(string s)
        {
            Append(s);
            Sep();
        }
        /// <summary>
        /// The format path uses the invariant culture and bypasses Append, so the ';' to '|'
        /// replacement does not apply here.
        /// </summary>
        void AppendFormatSep(string format, params object[] p)
        {
            sb.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, format, p);
            Sep();
        }
        void AppendFormatNL(string format, params object[] p)
        {
            sb.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, format, p);
            NL();
        }
        /// <summary>
        /// A two-cell key and value row with no trailing separator. The Q variant below wraps the
        /// value in the delimiter.
        /// </summary>
        void ExportTabelleRow(string a, string b)
        {
            Append(a);
            Sep();
            Append(b);
            NL();
        }
        void ExportTabelleRowQ(string a, string b)
        {
            Append(a);
            Sep();
            AppendQ(b);
            NL();
        }
        /// <summary>
        /// Fourteen title cells, plus two for oil correction. CSVExportResultData must write cells
        /// in the same order and count, or the columns shift.
        /// </summary>
        void CSVExportResultTitle(Transformer Transformer)
        {
            AppendSep("Time [s]");
            AppendSep("Config");
            AppendSep("Caption");
            AppendSep("Utest [V]");
            AppendSep("Freq [Hz]");
            AppendSep("Cxp [pF]");
            // The same bShow_PF flag picks between PF and tand in the data rows.
            AppendSep(_cfg.bShow_PF ? "PF [%]" : "tand");
            AppendSep("Lxp [H]");
            AppendSep("Qind");
            AppendSep("Itx [mA]");
            AppendSep("Ife [mA]");
            AppendSep("Im [mA]");
            AppendSep("P [W]");
            AppendSep("Temp [°C]");
            if (Config.GetInstance.ShowOilCorrection.Value)
            {
                string s = _cfg.bShow_PF ? "PF corr[%]" : "tand corr";
                AppendSep(s);
                AppendSep("Pcorr[W]");
            }
            NL();
        }

        void CSVExportResultData(Transformer Transformer, TrafoProfilStructure.CAPOResultRow Result)
        {
            AppendSep(Result.TimeRel.ToString("F1"));
            AppendQSep(Result.Config);
            AppendQSep(Result.Caption);
            AppendSep(Result.Utest.ToString("F1"));
            AppendSep(Result.Freq.ToString("F1"));

            // Both branches write exactly seven cells between Freq and P. An inductive result
            // fills Lxp, Qind and Itx, leaving Cxp, PF/tand, Ife and Im empty. A capacitive result
            // fills Cxp, PF/tand, Itx, Ife and Im, leaving Lxp and Qind empty.
            if (Capo25.Calc_Is_Inductive(Result.fCx, Result.Freq))
            {
                AppendSep("");
                AppendSep("");
                AppendSep(DeviceControl.GotResultEventArgs.Calc_Lp(Result).ToString("F3"));
                AppendSep(DeviceControl.GotResultEventArgs.Calc_Qind(Result).ToString("F3"));
                AppendSep(Result.Ix.ToString("F4"));
                AppendSep("");
                AppendSep("");
            }
            else
            {
                // Scales fCx by 1e12 to match the pF column; for example, 2.2e-9 gives "2200.00".
                AppendSep((1e12 * Result.fCx).ToString("F2"));
                AppendSep(_cfg.bShow_PF ? _dev.FormatPF.Format(DeviceControl.GotResultEventArgs.Calc_PF(Result), "{0}") : _dev.FormatTand.Format(Result.ftand, "{0}"));
                AppendSep("");
                AppendSep("");
                AppendSep(Result.Ix.ToString("F6"));
                AppendSep(DeviceControl.GotResultEventArgs.Calc_Ife(Result).ToString("F6"));
                AppendSep(DeviceControl.GotResultEventArgs.Calc_Im(Result).ToString("F6"));
            }
            AppendSep(DeviceControl.GotResultEventArgs.Calc_P(Result).ToString("F6"));
            // Temperatures of -20 or below are left empty; for example, -20.0 gives an empty cell
            // and -19.5 gives "-19.5".
            AppendSep((Result.Temp > -20) ? Result.Temp.ToString("F1") : "");

            // The two correction cells are written only when the config shows oil correction, the
            // row carries a correction and the result is capacitive. Otherwise the row ends two
            // cells short of its title row.
            if (Config.GetInstance.ShowOilCorrection.Value && Result.bOilTempCorr && !Capo25.Calc_Is_Inductive(Result.fCx, Result.Freq))
            {
                String v = "";
                if (_cfg.bShow_PF)
                    v = _dc.Device.CapoDevice.FormatPF.Format(
                        DeviceControl.GotResultEventArgs.Calc_PFOitTempCorr(Result.ftand, Result.fOilCorrFactor), "{0}");
                else
                    v = _dc.Device.CapoDevice.FormatTand.Format(
                        DeviceControl.GotResultEventArgs.Calc_TandOilTempCorr(Result.ftand, Result.fOilCorrFactor), "{0}");

                AppendSep(v);
                AppendSep(DeviceControl.GotResultEventArgs.Calc_Pco(Result).ToString("F6"));
            }

            NL();
        }

        void CSVExportProfil(TrafoProfilStructure.ProfilesRow Profil)
        {
            // The resource text is passed as a format string with no arguments, so it must contain
            // no brace placeholders.
            AppendFormatNL(Peldetix.Firmware.Res.MainRes.PrtRep_TestReport);
            ExportTabelleRow(Peldetix.Firmware.Res.MainRes.PrtRep_TitNamePlate, "");
            // A profile with Guid 0 gets an empty name cell.
            ExportTabelleRowQ(Peldetix.Firmware.Res.MainRes.PrtRep_NPName, (Profil.Guid != 0) ? Profil.Name : "");
            ExportTabelleRowQ(Peldetix.Firmware.Res.MainRes.PrtRep_NpSN, Profil.AddInfoTrafoSN);
            ExportTabelleRowQ(Peldetix.Firmware.Res.MainRes.PrtRep_NpType, Profil.AddInfoTrafoType);
            ExportTabelleRowQ(Peldetix.Firmware.Res.MainRes.PrtRep_NpManu, Profil.AddInfoTrafoManufacturer);
            ExportTabelleRowQ(Peldetix.Firmware.Res.MainRes.PrtRep_NpLoc, Profil.AddInfoTrafoLocation);
            ExportTabelleRowQ(Peldetix.Firmware.Res.MainRes.PrtRep_NpRemarks, Profil.AddInfoTrafoRemarks);
        }

        /// <summary>
        /// Read once when the object is built. The Config.GetInstance calls elsewhere in this class
        /// read the singleton again at write time.
        /// </summary>
        Config _cfg = Config.GetInstance;

        /// <summary>
        /// After the five title cells, nine bare separators leave cells six to fourteen empty. That
        /// places "OilCorrTable" in cell fifteen, above the first oil-corrected column of the
        /// result title.
        /// </summary>
        void CSVExportHeaderTitle(TrafoProfilStructure.CAPOHeaderRow header)
        {
            AppendSep("Date");
            AppendSep("Time");
            AppendSep("Mode");
            AppendSep("Settings");
            AppendSep("Remarks");
            if (Config.GetInstance.ShowOilCorrection.Value)
            {
                Sep();
                Sep();
                Sep();
                Sep();
                Sep();
                Sep();
                Sep();
                Sep();
                Sep();
                AppendSep("OilCorrTable");
            }
            NL();
        }
        void CSVExportHeaderData(TrafoProfilStructure.CAPOHeaderRow header)
        {
            // Date and time come from the same value but go into two cells, using the user's
            // configured formats.
            AppendSep(_cfg.UserDateTimeFormat.ToStringDate(header.Date));
            AppendSep(_cfg.UserDateTimeFormat.ToStringTime(header.Date));
            AppendQSep(header.Mode);
            // Null settings give an empty cell, and semicolons in settings become spaces. Remarks
            // go through the format path unchanged.
            AppendFormatSep("{0}", header.IsSettingsNull() ? "" : header.Settings.Replace(';', ' '));
            AppendFormatSep("{0}", header.Remarks);
            if (Config.GetInstance.ShowOilCorrection.Value)
            {
                Sep();
                Sep();
                Sep();
                Sep();
                Sep();
                Sep();
                Sep();
                Sep();
                Sep();
                // Sits in cell fifteen after the same nine empty cells as the title row.
                AppendSep(header.OilCorrTable);
            }
            NL();
        }
    }
}
