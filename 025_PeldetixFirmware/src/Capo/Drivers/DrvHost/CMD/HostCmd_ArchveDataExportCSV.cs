using Peldetix.DataAdapter;
using Peldetix.Firmware.Capo.DataAdapters;
using Peldetix.Firmware.Capo.Drivers.Export;
using Peldetix.Firmware.DataAdapters;

namespace Peldetix.Firmware.Capo.Drivers.DrvHost.CMD
{
    /// <summary>
    /// Host command "EXPORTCSV n": returns the CSV export of the newest trafo check of a
    /// transformer (0 = current measurement, -n = USB key entry n, n = device entry n), ended by
    /// "*eof*".
    /// </summary>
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
            if (archive == 0)
                trafo = DataAdapterMeasurement.GetInstance;
            else if (archive < 0)
                trafo = DataAdapterKeyFast.GetInstance.Transformers[System.Math.Abs(archive) - 1].LoadTransformer(false);
            else
                trafo = DataAdapterDeviceFast.GetInstance.Transformers[archive - 1].LoadTransformer(false);

            if (archive != 0)
                trafo.LoadTrafoChecks(true);

            // The newest check by date wins.
            TrafoProfilStructure.TrafoCheckRow latest = null;
            foreach (TrafoProfilStructure.TrafoCheckRow r in trafo.TrafoChecks)
            {
                if (latest == null || r.Date > latest.Date)
                    latest = r;
            }

            var csv = new ExportCSVCAPO(";").CSVExportMeasurement(trafo, latest.GetCAPOHeaderRows());
            csv.Append("*eof*\r\n");
            resp = csv.ToString();

            if (archive != 0)
                trafo.DeLoadTrafoChecks();
        }
    }
}
