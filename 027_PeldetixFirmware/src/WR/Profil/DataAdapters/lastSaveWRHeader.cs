using System;
namespace Peldetix.Firmware.WR.Profil.DataAdapters
{
    /// <summary>
    /// Daten, die im Header liegen
    /// Werden immer gesetzt, wenn ein Header gelesen oder geschrieben wird.
    /// Basis für die Abfragen, welche Datei zuletzt geöffet / gespeichert
    /// wurde.
    /// </summary>
    public class lastSaveWRHeader
    {
        /// <summary>
        /// Set together whenever a header is read or written, so the fields always describe the
        /// same last opened or saved file.
        /// </summary>
        public String WRHeaderFile;
        public int Guid;
        public String TrafoCheckFile;
        public DateTime TrafoCheckId;
    }
}
