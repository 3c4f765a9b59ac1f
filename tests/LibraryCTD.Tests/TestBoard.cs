/*
 * Gives code that reads ActualBaseBoard.ActBaseBoard a board with no wallpaper and no firmware
 * shortcut, and the temp folder as config path. Use installs it only when no board is set yet, so
 * an existing board stays in place.
 */
using Peldetix.Library.CE.BaseBoards;

/// <summary>
/// The running board for code that reads ActualBaseBoard.ActBaseBoard (016's board without hardware).
/// </summary>
class TestBoard : NullBoard, IBaseBoard
{
    protected override void CreateFirmwareShortcut() { }
    protected override string WallPaperPath { get { return ""; } }
    protected override string WallPaperResourceName { get { return ""; } }
    public string PathUpdate { get { return PathFirmware; } }
    public string PathConfig { get { return System.IO.Path.GetTempPath(); } }
    protected override string[] WallPaperRemove { get { return new string[0]; } }

    public static void Use()
    {
        if (ActualBaseBoard.ActBaseBoard == null)
            ActualBaseBoard.ActBaseBoard = new TestBoard();
    }
}
