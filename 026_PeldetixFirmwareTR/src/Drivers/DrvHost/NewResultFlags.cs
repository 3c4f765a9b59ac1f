using System;

namespace Peldetix.Firmware.TR
{
    /// <summary>
    /// Merkt sich, dass ein Ergebnis gespeichert wurde (Profil-Guid und TrafoCheckId), bis der PC
    /// es mit "??NEWDATA CLR" abholt.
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
