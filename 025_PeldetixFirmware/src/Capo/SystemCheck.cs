/*
 * Looks up the current base board and, if one is found, runs that board's system check with the
 * global settings. Without a board it shows a message and returns null. The parameterless overload
 * runs the check with autoInstall false.
 */
using Peldetix.Firmware.BaseBoards;

namespace Peldetix.Firmware.Capo
{
    public static class SystemCheck
    {

        public static IBoard Check()
        {
            return Check(false);
        }


        public static IBoard Check(bool autoInstall)
        {
            IBoard bd = ActualBoard.GetBoard;
            if (bd == null)
            {
                Library.CE.Forms.MessageBox1.Show(Res.MainRes.SystemCheck_NoValidBaseBoard);
            }
            else
            {
                // A WaitSD.crd file in the board's loader path is deleted before the check runs.
                string fileWaitBoot = System.IO.Path.Combine(bd.PathLoader, "WaitSD.crd");
                Library.CE.FileSystem.FileDelete(fileWaitBoot);
                bd.DoSystemCheck(autoInstall, Library.CE.Settings.Config._config);
            }
            return bd;

        }
    }
}
