/*
 * Passes its three constructor arguments unchanged to HrtProfil2, and nests a holder that pairs a
 * label with its list of result rows.
 */
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using Peldetix.DataAdapter;
using Peldetix.Firmware.WR50.HRTCalc;



namespace Peldetix.Firmware.WR50
{
    public class HrtProfil : HrtProfil2
    {
        public HrtProfil(Transformer trafo, List<BezWRResultRow> Daten, ParameterType ParaType)
            : base(trafo, Daten, ParaType) { }

        public class BezWRResultRow
        {
            public List<TrafoProfilStructure.WRResultsRow> Daten;
            public string Bez;
            public BezWRResultRow(string Bez, List<TrafoProfilStructure.WRResultsRow> Daten)
            {
                this.Bez = Bez;
                // The caller's list reference is stored, not copied.
                this.Daten = Daten;
            }
            /// <summary>
            /// String conversion yields only the label.
            /// </summary>
            public override string ToString()
            {
                return Bez;
            }
        }
    }
}
