/*
 * Writes the results of one winding as CSV into a writer. ExportCSVCT1Host keeps the writer it was
 * given at construction and passes it to ExportWindingResults on each ExportWinding call.
 * ExportWindingResults selects the result rows that belong to the winding, works out the primary
 * and secondary rated currents, and then writes the sections in a fixed order before flushing.
 */
using System;
using System.IO;
using System.Linq;

using Peldetix.Library.CT1;
using Peldetix.Library.CT1.MeasurementWinding;
using Peldetix.Library.CT1.MeasurementData;
using Peldetix.DataAdapter;
using static Peldetix.DataAdapter.TrafoProfilStructure;

namespace Peldetix.Firmware.CT1.Drivers.Export
{
    public partial class ExportCSVCT1
    {
        /// <summary>
        /// Schreibt die Ergebnisse einer Wicklung wie ein Wicklungsabschnitt von
        /// CSVExportMeasurement (Kniepunkte, Übersetzung, Erregung, Impedanz; ohne Bild).
        /// Der Nennstrom sekundär kommt aus der Anzapfung "H1-H2" des aktuellen Wandlers.
        /// </summary>
        protected void ExportWindingResults(TextWriter writer, Winding wndng, CTResultsRow[] results)
        {
            // The shared field sb is overwritten with writer on every call, and sb.Flush() below
            // flushes that same writer.
            sb = writer;
            string name = wndng.ToString();
            // Rows without a tap are skipped, and the tap's Bezeichnung must equal
            // wndng.ToString() exactly. If no row matches, nothing is written except the flush.
            CTResultsRow[] res = results.Where(r => r.SetupTapsRow != null && r.SetupTapsRow.Bezeichnung == name).ToArray();
            if (res.Length > 0)
            {
                // The primary rated current comes from the tap of the first matching row.
                double Inomprim = res[0].SetupTapsRow.Inom;
                // This stays NaN when no "H1-H2" tap exists, and NaN is what ExportTR1 and
                // ExportTR then receive.
                double Inomsec = Double.NaN;
                Transformer trafo = _cfg.CurrentTransformer;
                // The tap is searched among the primary winding system of _cfg.CurrentTransformer,
                // whatever transformer the results came from. If several taps match, the first one
                // is used, and null is returned when none matches.
                SetupTapsRow ratedCurrTap = trafo.GetTaps(trafo.GetWindingSystem(Peldetix.DataAdapter.DataAdapter.WS.Primary)).ToList().Where(r => r.Bezeichnung == "H1-H2").FirstOrDefault();
                if (ratedCurrTap != null)
                    Inomsec = ratedCurrTap.Inom;

                SEP(name);
                NL();
                // Section order: knee points for IEEE45, IEEE30 and ASA1050, then TR1, ACT values,
                // raw excitation, turns ratio and impedance.
                ExportKP("IEEE45", res, MeasurementState.ResultIEEE45, Config.eMeasurementType.IEEE45);
                ExportKP("IEEE30", res, MeasurementState.ResultIEEE30, Config.eMeasurementType.IEEE30);
                ExportKP("ASA1050", res, MeasurementState.ResultASA1050, Config.eMeasurementType.ASA1050);
                ExportTR1(res, MeasurementState.ResultTR, Inomprim, Inomsec);
                ExportExc(Res.MainResCT.ACTValues, "ACT", MeasurementState.ACT, res);
                ExportExc(Res.MainResCT.RawValues, "Exci", MeasurementState.Excitation, res);
                ExportTR(res, MeasurementState.Turnsratio, Inomprim, Inomsec);
                ExportImp("Impedance", "Imp", MeasurementState.Impedance, res);
            }
            sb.Flush();
        }
    }

    /// <summary>
    /// CSV-Ausgabe einer Wicklung an den PC (Ergebniszeile "@*R01," nach einer Messung im
    /// Remote-Betrieb): Texte ohne Anführungszeichen, in den übergebenen Writer.
    /// </summary>
    public class ExportCSVCT1Host : ExportCSVCT1
    {
        /// <summary>
        /// Set once in the constructor. Every ExportWinding call appends to this same writer.
        /// </summary>
        private TextWriter writer;

        public ExportCSVCT1Host(string sep, string EmptyParameter, TextWriter writer)
            : base(sep, EmptyParameter, '\0')
        {
            this.writer = writer;
        }

        public void ExportWinding(Winding wndng, CTResultsRow[] results)
        {
            ExportWindingResults(writer, wndng, results);
        }
    }
}
