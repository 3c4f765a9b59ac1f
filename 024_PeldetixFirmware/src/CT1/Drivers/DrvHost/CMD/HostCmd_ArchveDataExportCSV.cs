using System.IO;
using System.Text;
using Peldetix.DataAdapter;
using static Peldetix.DataAdapter.TrafoProfilStructure;
using Peldetix.Firmware.CT1.DataAdapters;
using Peldetix.Firmware.DataAdapters;
using Peldetix.Firmware.CT1.Drivers.Export;

namespace Peldetix.Firmware.CT1.Drivers.DrvHost.CMD
{
    /// <summary>
    /// EXPORTCSV n: die neueste Prüfung eines Wandlers als CSV. 0 = aktueller Wandler,
    /// n &gt; 0 = Eintrag n im Geräte-Archiv, n &lt; 0 = Eintrag |n| auf dem USB-Stick (ab 1).
    /// Die Antwort endet mit "*eof*".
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

            // Archivierte Prüfungen nur für den Export laden
            if (archive != 0)
                trafo.LoadTrafoChecks(true);

            // die neueste Prüfung zählt
            TrafoCheckRow latest = null;
            foreach (TrafoCheckRow r in trafo.TrafoChecks)
            {
                if (latest == null || r.Date > latest.Date)
                    latest = r;
            }

            var hdr = latest.GetCTHeaderRows()[0];
            StringBuilder csv = new StringBuilder();
            using (StringWriter writer = new StringWriter(csv))
            {
                new ExportCSVCT1(";", "", '\0').CSVExportMeasurement(trafo, hdr, writer, null);
            }
            csv.Append(HostDrv.RSP_EOF);
            resp = csv.ToString();

            if (archive != 0)
                trafo.DeLoadTrafoChecks();
        }
    }
}
