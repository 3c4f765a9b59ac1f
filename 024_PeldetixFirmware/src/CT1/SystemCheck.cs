using System.IO;

using Peldetix.Library.CE;
using Peldetix.Library.CE.Forms;

using Peldetix.Firmware.BaseBoards;
using Peldetix.Firmware.CT1.Res;

namespace Peldetix.Firmware.CT1
{
    /// <summary>
    /// Prüfung des Systems beim Start: Board, Ordner, Registry (Board.DoSystemCheck).
    /// </summary>
    public static class SystemCheck
    {
        /// <summary>
        /// Mit autoInstall (Modus CHECKSYSTEM) darf die Board-Prüfung selbst installieren;
        /// ohne gültiges Board null.
        /// </summary>
        public static IBoard Check(bool autoInstall)
        {
            IBoard Board = ActualBoard.GetBoard;

            if (Board == null)
            {
                MessageBox1.Show(MainResCT.SystemCheck_NoValidBaseBoard);
            }
            else
            {
                // die Marke WaitSD.crd im Loader-Ordner wird vor jeder Prüfung gelöscht
                string filepath = Path.Combine(Board.PathLoader, "WaitSD.crd");
                FileSystem.FileDelete(filepath);
                Board.DoSystemCheck(autoInstall, Config.GetInstance);
            }

            return Board;
        }
    }
}
