using System;
using System.IO;

using Peldetix.DataAdapter;
using Peldetix.Firmware.WR50;

namespace Peldetix.Firmware.WR.Profil.DataAdapters
{
    /// <summary>
    /// Messungen ohne Profil: ein fester Transformator ("NOPROFIL") im Archivverzeichnis, der
    /// nicht in der Profilliste steht; eine Prüfsitzung je Tag.
    /// </summary>
    public class DataAdapterProfileLess : DataAdapterActual
    {
        private static readonly object mutex = new object();
        private static DataAdapterProfileLess _this = null;

        public static readonly string Directory = Path.Combine(DataAdapterDeviceFast.DirectoryRoot, "NOPROFIL");

        private DataAdapterProfileLess()
            : base(Directory)
        {
        }

        public static DataAdapterProfileLess GetInstance
        {
            get
            {
                if (_this == null)
                {
                    lock (mutex)
                    {
                        if (_this == null)
                            _this = new DataAdapterProfileLess();
                    }
                }
                return _this;
            }
        }

        public override bool isProfilLess
        {
            get { return true; }
        }

        protected override void InitializeProfil()
        {
            Profil.Name = "No Profile";
            Profil.WRTCRef = DefaultTCRef;
            AddVectorGroup("Yn", "yn", ProfilTypes.VectorGroups.V0, "1", 1, 1);
        }

        /// <summary>
        /// Die Daten liegen schon auf der Karte: nur Prüfsitzung sichern und Tag merken.
        /// </summary>
        public override lastSaveWRHeader SaveTransformerOnSDCard()
        {
            lastSaveWRHeader r = base.SaveTransformerOnSDCard();
            if (r != null) Config.GetInstance.NoProfilLastResultDate = DateTime.Now;
            return r;
        }
    }
}
