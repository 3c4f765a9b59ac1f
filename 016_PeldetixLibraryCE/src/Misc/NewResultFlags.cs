using System;

namespace Peldetix.Library.CE.Misc
{
    /// <summary>
    /// Merkt sich das zuletzt gespeicherte Ergebnis (Profil-Guid und TrafoCheckId), bis der PC
    /// es mit "??NEWDATA CLR" abholt (Host-Treiber der Firmware-Programme).
    /// </summary>
    public class NewResultFlags
    {
        public bool NewData { get; private set; }
        public int Guid { get; private set; }
        public DateTime TrafoCheckId { get; private set; }

        public void NewResult(int Guid, DateTime TrafoCheckId)
        {
            this.Guid = Guid;
            this.TrafoCheckId = TrafoCheckId;
            NewData = true;
        }

        public void ClrData()
        {
            NewData = false;
            Guid = 0;
            TrafoCheckId = DateTime.MinValue;
        }
    }
}
