using System;
using System.Windows.Forms;

using Peldetix.Firmware.WR50.DevControl;

namespace Peldetix.Firmware.WR50.FCID
{
    /// <summary>
    /// Ablaufsteuerung der Stufenschalter-Umschalterkennung (FCI-Karte, Lizenzoption FCIDetect):
    /// meldet, ob die Erkennung zur Verfügung steht; der Druck auf ihr Statusfeld öffnet die
    /// Anzeige FCIDMain.
    /// </summary>
    public class DcFCID
    {
        private static DcFCID _this = null;
        private bool _Enabled;

        private DcFCID() { }

        public static DcFCID GetInstance()
        {
            if (_this == null) _this = new DcFCID();
            return _this;
        }

        /// <summary>
        /// Erkennung eingeschaltet; wirksam nur mit gültiger FCI-Karte (Version gültig heißt:
        /// Karte gefunden, Lizenz vorhanden, nicht abgeschaltet).
        /// </summary>
        public bool Enabled
        {
            get { return _Enabled && Available; }
            set { _Enabled = value; }
        }

        public bool Available
        {
            get { return DeviceControl.GetInstance().GetFCIData().Version.Valid; }
        }

        /// <summary>
        /// Druck auf das FCID-Feld der Statuszeile.
        /// </summary>
        public static void PanelPressed(object sender, MouseEventArgs e)
        {
            if (!GetInstance().Enabled) return;
            using (FCIDMain f = new FCIDMain())
            {
                f.ShowDialog();
            }
        }
    }
}
