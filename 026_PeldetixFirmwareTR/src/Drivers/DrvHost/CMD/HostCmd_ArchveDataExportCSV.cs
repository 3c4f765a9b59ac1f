/*
 * Exports the newest check of a transformer as CSV for "EXPORTCSV". prms[0] picks the source: 0 is
 * the current measurement, a negative n is entry |n|-1 of DataAdapterKey's transformers, and a
 * positive n is entry n-1 of DataAdapterDevice's. Archived transformers have their checks loaded
 * first and unloaded afterwards. The reply always ends with "*eof*\r\n", which is all that is
 * returned when no check exists.
 */
using Peldetix.DataAdapter;
using static Peldetix.DataAdapter.TrafoProfilStructure;
using System.Windows.Forms;
using Peldetix.Device.Driver.Flash;
using Peldetix.Firmware.TR.DataAdapters;
using Peldetix.Firmware.TR.Measurement;
using Peldetix.Library.CE;
using Peldetix.Library.CE.Forms;
using Peldetix.Library.CE.Settings;
using Peldetix.Library.TR;
using Peldetix.Library.TR.Devices;
using static Peldetix.Library.TR.TRTypes;
using Peldetix.Firmware.TR.Drivers.Export;

namespace Peldetix.Firmware.TR.Drivers.DrvHost.CMD
{
    class HostCmd_ArchveDataExportCSV : HostCMD
    {

        internal HostCmd_ArchveDataExportCSV()
            : base("EXPORTCSV", "Export CSV", false, new HOption[] { HOption.Option_Empty_Params })
        {
        }

        internal override void Execute(SubCommand SubCommand, HOption Option, string[] prms, string prm, ref string resp)
        {
            var archive = int.Parse(prms[0]);

            Transformer trafo;
            // For example, -2 selects DataAdapterKey entry 1, and 3 selects DataAdapterDevice
            // entry 2.
            if (archive == 0)
                trafo = DataAdapterMeasurement.GetInstance;
            else if (archive < 0)
                trafo = DataAdapterKey.GetInstance.Transformers[System.Math.Abs(archive) - 1];
            else
                trafo = DataAdapterDevice.GetInstance.Transformers[archive - 1];

            if (archive != 0)
                trafo.LoadTrafoChecks(true);

            // The newest check by date wins; an empty check list leaves latest null and yields an
            // empty reply.
            TrafoCheckRow latest = null;
            foreach (TrafoCheckRow r in trafo.TrafoChecks)
            {
                if (latest == null)
                    latest = r;
                else if (r.Date > latest.Date)
                    latest = r;
            }

            if (latest == null)
            {
                if (archive != 0)
                    trafo.DeLoadTrafoChecks();
                resp = "*eof*\r\n";
                return;
            }

            // Only the first header row of the newest check is exported.
            var hdr = latest.GetTRHeaderRows()[0];
            {

                var csvexport = new ExportCSVTR(";", "", '\0');
                var csv = csvexport.CSVExportMeasurement(trafo, hdr);
                csv.Append("*eof*\r\n");

                resp = csv.ToString();

                // Checks are unloaded only after the export has run, matching the load done above
                // for archived sources.
                if (archive != 0)
                    trafo.DeLoadTrafoChecks();
            }

        }
    }
}
