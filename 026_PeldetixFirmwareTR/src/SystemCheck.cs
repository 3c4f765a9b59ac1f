/*
 * Gets the current base board. With no board it shows an error and returns null. Otherwise it
 * deletes "WaitSD.crd" in the loader path and runs the board's system check with the
 * configuration. The parameterless overload runs the check without auto install.
 */
using System.IO;
using System.Windows.Forms;

using Peldetix.Library.CE;
using Peldetix.Library.CE.Forms;

using Peldetix.Firmware.BaseBoards;
using Peldetix.Firmware.TR.Res;

namespace Peldetix.Firmware.TR
{
    public static class SystemCheck
    {
        public static IBoard Check()
        {
            return Check(false);
        }

        public static IBoard Check(bool autoInstall)
        {
            IBoard Board = ActualBoard.GetBoard; //IBoard

            if (Board == null)
            {
                MessageBox1.Show(MainRes.SystemCheck_NoValidBaseBoard);
            }
            else
            {
                string filepath = Path.Combine(Board.PathLoader, "WaitSD.crd");
                FileSystem.FileDelete(filepath);
                Board.DoSystemCheck(autoInstall, Config.GetInstance);
            }

            return Board;
        }
    }
}
