/*
 * Adapts the Colibri T20 base board to this firmware. It names the wallpaper file, lays out the
 * UPDATE, LOADER, Config, MEASUREMENT and ARCHIVE paths under PathDisk, maps two digital inputs
 * and the flash relay, and creates the text and numeric input panels. DoAppSysCheck creates the
 * UPDATE, Config and LOG folders. The IBaseBoard members are implemented explicitly and forward to
 * the inherited ColibriT20 members of the same name, so callers holding the interface reach the
 * board's own code.
 */
using Peldetix.Firmware.Capo.LicenseManager;
using Peldetix.Library.CE;
using Peldetix.Library.CE.BaseBoards;
using Peldetix.Library.CE.Controls.SIPTR;
using System.IO;

namespace Peldetix.Firmware.BaseBoards.CTD
{
  public class CTDColibriT20 : ColibriT20, IBoard, IBaseBoard
  {
    protected override string WallPaperPath
    {
      get
      {
        return Path.Combine(this.PathFirmware, "Peldetix.Wallpaper.bmp");
      }
    }

    /// <summary>
    /// An empty array, so no wallpaper file is named for removal.
    /// </summary>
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
        // Plain concatenation rather than Path.Combine, so the result is a subfolder only if
        // PathDisk ends in a backslash: A\ gives A\UPDATE\. The trailing backslash is part of the
        // returned path; PathLoader below is built the same way.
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
        // The archive root is the disk itself; PathArchive adds ARCHIVE below it.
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
        // Always false for this class; the iMX6 board class works this out from its family
        // instead.
        return false;
      }
    }

    /// <summary>
    /// An empty override, so nothing runs for this step on this board.
    /// </summary>
    protected override void CreateFirmwareShortcut()
    {
    }

    protected override void UpdateRentTime()
    {
      // Rent time is kept by the RentTime singleton, not by the board.
      RentTime.GetInstance.UpdateRentTime();
    }

    /// <summary>
    /// Board input 83 is exposed as the first logical input and input 84 as the second.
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
      // The flash is driven through relay 1.
      this.SetRelais1(flashOn);
    }

    public override void SetADS1240CS(bool Active)
    {
      base.SetADS1240CS(Active);
    }

    public void LoadSIPS()
    {
      TextInput.CreateInstance();
      NumericInput.CreateInstance();
    }

    /// <summary>
    /// Does nothing and leaves bMissingConfig as the caller set it; UpdateLaunchList below behaves
    /// the same way.
    /// </summary>
    public void SetDIO(ref bool bMissingConfig)
    {
    }

    public void UpdateLaunchList(ref bool bMissingConfig)
    {
    }

    public override void DoAppSysCheck(ref bool bMissingConfig)
    {
      // Creates the update, config and LOG folders under the disk; this method never sets
      // bMissingConfig.
      FileSystem.CheckAndCreateTransformerFolder(this.PathUpdate);
      FileSystem.CheckAndCreateTransformerFolder(this.PathConfig);
      FileSystem.CheckAndCreateTransformerFolder(Path.Combine(this.PathDisk, "LOG"));
    }

    public override void CheckBoardVersion()
    {
      ActualBoard.CHeckBoardVersion();
    }

    /// <summary>
    /// Each explicit interface member forwards to the inherited method. Because explicit members
    /// are not reachable through this, the call resolves to the class member and not back to
    /// itself.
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
    /// The path members are exposed on the interface the same way and return the inherited values
    /// unchanged.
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
