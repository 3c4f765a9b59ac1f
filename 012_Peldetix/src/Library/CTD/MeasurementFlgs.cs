using System.Linq;
using System.Text;

namespace Peldetix.Library.CTD
{
    /// <summary>
    /// Per-step flags for a measurement series; several may be set at once.
    /// </summary>
    public class MeasurementFlgs
    {
        /// <summary>
        ///  bFirst: erster Messschritt ==> Ausdruck CAPOLog
        /// </summary>
        public bool bFirst;
        /// <summary>
        /// bLast: letzter Messschritt um die Messreihe sauber abzuschliessen
        /// </summary>
        public bool bLast;
        /// <summary>
        /// bShow: Wert auf der Anzeige aktualisieren
        /// </summary>
        public bool bShow;
        /// <summary>
        /// bStore: Messwerte von ZustandMes1 in ZustandMes2 kopieren
        /// steuert die Speicherung der Messwerte wenn bMulti gesetzt ist
        /// (Neuer Ablauf Advanced Control)
        /// </summary>
        public bool bStore;
        public bool bClear;

        public bool bAdjust;
        public bool DoNotUpdateVoltFreq;
        public MeasurementFlgs()
        {
        }

        /// <summary>
        /// Lists every set flag as letters in fixed order, e.g. first and show gives "FD".
        /// DoNotUpdateVoltFreq is not shown.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            
            if (bFirst) sb.Append("F");
            if (bLast) sb.Append("L");
            if (bClear) sb.Append("C");
            if (bShow) sb.Append("D");
            if (bStore) sb.Append("S");
            if (bAdjust) sb.Append("A");
            return sb.ToString();
        }

        /// <summary>
        /// Returns only the single highest-priority flag: Clear before First, Last, Show, Adjust.
        /// Store is never reported; nothing set gives "?".
        /// </summary>
        public string ToString1()
        {
           if (bClear) return "C";
           if (bFirst) return "F";
           if (bLast) return "L";
           if (bShow) return "D";
           if (bAdjust) return "A";
           return "?";
        }
    }

}
