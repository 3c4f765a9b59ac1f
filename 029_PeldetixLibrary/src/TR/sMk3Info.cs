namespace Peldetix.Library.TR
{
    public struct sMk3Info
    {
        public float Unetz;                 // Übersetzung
        /// <summary>
        /// The option flags below are meaningful only when OptionValid is true.
        /// </summary>
        public bool OptionValid;            // Werte aus Gerät valide
        public bool Freq50Hz;               // 0 = 60Hz , 1 = 50HZ
        public bool Netz230V;               // Netzspannung 0 = 115 1 = 230
        public bool Opt250V;                // Option 250 V Ausgang
        public bool OptSafety;              // Option sicherheits Lichtschranke
        public bool OptOVP;                 // Option Übespannunfs schutz
        public bool OptICL;                 // Option Strombegrenzung
        public bool Opt1VTrafo;             // Opiton 1V Trafo
        /// <summary>
        /// Raw option bits from the device, from which the bool flags are read.
        /// </summary>
        public int Options;                 // rohdate aus Gerät
        public string DebugMessage;         // Debug Nachricht aus Gerät;
        public string OffsetValues;         // ? // gefundene Offset Werte inbl EEProm Test
    }
}
