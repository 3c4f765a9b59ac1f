/*
 * Adapts the Colibri iMX6 base board to this firmware with the same wallpaper name, folder layout
 * under PathDisk, input and relay mapping, and input panels as the T20 board class. The IBaseBoard
 * members are implemented explicitly and forward to the inherited ColibriiMX6 members. Two things
 * differ from the T20 class: isT20iMX6 is worked out from the board family, and DoAppSysCheck also
 * creates a Test folder.
 */
using Peldetix.Firmware.Capo.LicenseManager;
using Peldetix.Library.CE;
using Peldetix.Library.CE.BaseBoards;
using Peldetix.Library.CE.Controls.SIPTR;
using System.IO;

namespace Peldetix.Firmware.BaseBoards.CTD
{
  public class CTDColibriT20iMX6 : ColibriiMX6, IBoard, IBaseBoard
  {
    protected override string WallPaperPath
    {
      get
      {
        return Path.Combine(this.PathFirmware, "Peldetix.Wallpaper.bmp");
      }
    }

    protected override string[] WallPaperRemove
    {
      get
      {
        return new string[0];
      }
    }

    protected override string WallPaperResourceName
    {
      get
      {
        return "Wallpaper1.bmp";
      }
    }

    public string PathUpdate
    {
      get
      {
        // Concatenated rather than combined, so PathDisk must end in a backslash for UPDATE\ to
        // become a subfolder; A\ gives A\UPDATE\. PathLoader works the same way.
        return this.PathDisk + "UPDATE\\";
      }
    }

    public string PathLoader
    {
      get
      {
        return this.PathDisk + "LOADER\\";
      }
    }

    public string PathConfig
    {
      get
      {
        return Path.Combine(this.PathDisk, "Config");
      }
    }

    public string PathMeasurement
    {
      get
      {
        return Path.Combine(this.PathDisk, "MEASUREMENT");
      }
    }

    public string PathArchiveRoot
    {
      get
      {
        // The disk itself serves as archive root, with ARCHIVE created as a subfolder by
        // PathArchive.
        return this.PathDisk;
      }
    }

    public string PathArchive
    {
      get
      {
        return Path.Combine(this.PathArchiveRoot, "ARCHIVE");
      }
    }

    public bool isT20iMX6
    {
      get
      {
        // True only for the two T20 families named here; any other family on this iMX6 board gives
        // false.
        return this.Family == ColibriFamily.PelderiaTrT20 || this.Family == ColibriFamily.PelderiaCtdT20;
      }
    }

    /// <summary>
    /// Empty override, so this board runs no action for this step.
    /// </summary>
    protected override void CreateFirmwareShortcut()
    {
    }

    protected override void UpdateRentTime()
    {
      // Rent time is updated through the RentTime singleton rather than by the board.
      RentTime.GetInstance.UpdateRentTime();
    }

    /// <summary>
    /// Input 83 serves as the first logical input and input 84 as the second.
    /// </summary>
    public bool Input1
    {
      get
      {
        return this.Input83;
      }
    }

    public bool Input2
    {
      get
      {
        return this.Input84;
      }
    }

    public void SetFlash(bool flashOn)
    {
      // Relay 1 drives the flash.
      this.SetRelais1(flashOn);
    }

    /// <summary>
    /// Creates the shared text and numeric input panel instances.
    /// </summary>
    public void LoadSIPS()
    {
      TextInput.CreateInstance();
      NumericInput.CreateInstance();
    }

    /// <summary>
    /// Leaves bMissingConfig untouched, as does UpdateLaunchList below.
    /// </summary>
    public void SetDIO(ref bool bMissingConfig)
    {
    }

    public void UpdateLaunchList(ref bool bMissingConfig)
    {
    }

    public override void DoAppSysCheck(ref bool bMissingConfig)
    {
      // Creates the UPDATE, Config, LOG and Test folders under the disk without changing
      // bMissingConfig.
      FileSystem.CheckAndCreateTransformerFolder(this.PathUpdate);
      FileSystem.CheckAndCreateTransformerFolder(this.PathConfig);
      FileSystem.CheckAndCreateTransformerFolder(Path.Combine(this.PathDisk, "LOG"));
      FileSystem.CheckAndCreateTransformerFolder(Path.Combine(this.PathDisk, "Test"));
    }

    public override void CheckBoardVersion()
    {
      ActualBoard.CHeckBoardVersion();
    }

    /// <summary>
    /// Explicit interface members forward to the inherited class methods; inside the class,
    /// this.SetUSBPrinter binds to the class member, so the call does not recurse.
    /// </summary>
    void IBaseBoard.SetUSBPrinter(string PrinterName, ref bool bMissingConfig)
    {
      this.SetUSBPrinter(PrinterName, ref bMissingConfig);
    }

    void IBaseBoard.SetTouchScreenCalib(ref bool bMissingConfig)
    {
      this.SetTouchScreenCalib(ref bMissingConfig);
    }

    void IBaseBoard.SetDesktopSymbols(ref bool bMissingConfig)
    {
      this.SetDesktopSymbols(ref bMissingConfig);
    }

    void IBaseBoard.SetTimeZone(ref bool bMissingConfig)
    {
      this.SetTimeZone(ref bMissingConfig);
    }

    void IBaseBoard.DisableExplorer(string Transformer, int Version, ref bool bMissingConfig)
    {
      this.DisableExplorer(Transformer, Version, ref bMissingConfig);
    }

    void IBaseBoard.SetLocation(ref bool bMissingConfig)
    {
      this.SetLocation(ref bMissingConfig);
    }

    void IBaseBoard.SetWallPaper(ref bool bMissingConfig)
    {
      this.SetWallPaper(ref bMissingConfig);
    }

    void IBaseBoard.SetAutoHide(ref bool bMissingConfig)
    {
      this.SetAutoHide(ref bMissingConfig);
    }

    /// <summary>
    /// The interface path properties return the inherited paths as they are.
    /// </summary>
    string IBaseBoard.PathDisk
    {
      get
      {
        return this.PathDisk;
      }
    }

    string IBaseBoard.PathSDCard
    {
      get
      {
        return this.PathSDCard;
      }
    }

    string IBaseBoard.PathUSBKey
    {
      get
      {
        return this.PathUSBKey;
      }
    }

    string IBaseBoard.PathUSBExportReport
    {
      get
      {
        return this.PathUSBExportReport;
      }
    }

    string IBaseBoard.PathUSBExportCSV
    {
      get
      {
        return this.PathUSBExportCSV;
      }
    }
  }
}
