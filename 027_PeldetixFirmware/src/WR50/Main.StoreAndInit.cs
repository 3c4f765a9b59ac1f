/*
 * Stores measurement results and sets up the main form and its devices. StoreResultStart picks the
 * profile or profileless data adapter, writes the header and a temporary XML pair, and prepares
 * the USB auto-save file. Each StoreCurrentResult moves the split file into place, appends one
 * detail row per active channel, auto-saves or prints, then clears the in-memory result table.
 * StoreResultStop merges the split file, saves the header to the SD card and drops the adapter, so
 * the next StoreResultStart builds a fresh one. The Remote setter and the WRMux handler route
 * message boxes and multiplexer errors to the host or the screen.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Peldetix.Firmware.BaseBoards;
using Peldetix.Firmware.Drivers;
using Peldetix.Firmware.Drivers.Prt;
using Peldetix.Firmware.WR.Drivers;
using Peldetix.Firmware.WR.Profil.DataAdapters;
using Peldetix.Firmware.WR50.Commands;
using static Peldetix.Firmware.WR50.Commands.PCU;
using static Peldetix.Firmware.WR50.Commands.WR14;
using Peldetix.Firmware.WR50.DevControl;
using Peldetix.Firmware.WR50.Drivers;
using Peldetix.Firmware.WR50.FCID;
using Peldetix.Firmware.WR50.Measurement;
using Peldetix.Firmware.WR50.ResWR;
using Peldetix.Library.CE;
using Peldetix.Library.CE.DeviceManage;
using Peldetix.Library.CE.Drivers;
using Peldetix.Library.CE.Forms;
using Peldetix.Library.CE.Misc;
using Peldetix.Library.CE.Resources;
using Peldetix.Library.CE.Settings;
using Peldetix.Library.CE.SerialPort.WR;
using Peldetix.DataAdapter;
using Host = Peldetix.Firmware.WR50.Drivers.Host;

namespace Peldetix.Firmware.WR50
{
  public partial class Main : ExtendedForm
  {
    #region Declarations

    private IntPtr _CloseFormsLastActiveWindow = IntPtr.Zero;
    /// <summary>
    /// These files sit in the device root. StoreResultStart writes the full XML to TempFileMeas1
    /// and splits it into TempFileMeas2, which the next StoreCurrentResult moves to the adapter's
    /// split path.
    /// </summary>
    private string TempFileMeas1 = "\\TempMeas1.xml";
    private string TempFileMeas2 = "\\TempMeas2.xml";
    /// <summary>
    /// Read by StoreCurrentResult for the "N of M" status in Interval mode, and by
    /// InitializeAutoStop, where Stable enables the auto-stops even when they are not selected in
    /// the config.
    /// </summary>
    private MeasurementMode _Mode = MeasurementMode.Continuous;
    private bool _FirstMeasurement = true;
    private bool _ShowStatusMsgBox = true;
    /// <summary>
    /// The array is created with three empty slots, and InitializeAutoStop dereferences each one,
    /// so all three must hold instances before it runs.
    /// </summary>
    public AutoStop[] ASt = new AutoStop[3]; // AutoStop auto Vorgaben

    // Watchdog, um Gerät nach einem programmabsturz in Grundeinstellung zu versetzen (im 1.-Normalform)
    public Watchdog HostWatchdog = new Watchdog();

    private string _strISetChange = string.Empty;

    private DateTime _BatLowStart = DateTime.Now;
    private DateTime _BatTooLowStart = DateTime.Now;
    private ePowerStates _BatStateOld = ePowerStates.ePwrOnPS;
    private bool IsSafeChangeOld = true;

    private Font FntNormal = new Font("Tahoma", 20, FontStyle.Bold);
    private Font FntMittel = new Font("Tahoma", 18, FontStyle.Bold);
    private Font FntSmall = new Font("Tahoma", 16, FontStyle.Regular);

    // Strings nur zur Optimierung
    private string _LenCorrUnit = string.Empty;
    private string _LenCorrUnitSafe = string.Empty;
    /// <summary>
    /// Appended to every formatted resistance string that StoreCurrentResult passes to
    /// WriteDetails.
    /// </summary>
    private string LenCorrUnitOhneOhm = string.Empty;

    private AutoStop.QualityType cFin1 = AutoStop.QualityType.None;
    private AutoStop.QualityType cFin2 = AutoStop.QualityType.None;
    private AutoStop.QualityType cFin3 = AutoStop.QualityType.None;

    private string lblR1ValueSh = string.Empty;
    private string lblR2ValueSh = string.Empty;
    private string lblR3ValueSh = string.Empty;
    #endregion Declarations

    #region public memberfunctions

    /// <summary>
    /// The host gets the "*19 Set to Local" line only if the form is not already local and a host
    /// connection exists. The Remote setter then does the actual switch, including removing the
    /// message redirection.
    /// </summary>
    public void Set2LocalWithMessage()
    {
      if (_remote != RemoteMode.Local && Host.LastCmdHost != null)
        Host.LastCmdHost.WriteLine("*19 Set to Local");

      Remote = RemoteMode.Local;
    }


    #endregion

    #region public variables

    public RemoteMode Remote
    {
      get { return _remote; }
      set
      {
        // The redirection handlers are attached or detached only when the value crosses between
        // local and non-local. Repeated sets on the same side therefore never add a second
        // subscription: Local to Remote adds one, and Remote to Remote changes nothing.
        var FinalLocal = value == RemoteMode.Local;
        var RemoteLocal = _remote == RemoteMode.Local;

        if (value == RemoteMode.Local)
        {
          // This runs on every set to Local, even when the form was already local.
          Host.SendResults = false;
        }

        if (FinalLocal != RemoteLocal)
        {
          if (FinalLocal)
          {
            MessageBox1.RedirectMessage -= MessageBox_RedirectMessage;
            MessageBox2.RedirectMessage -= MessageBox_RedirectMessage;
          }
          else
          {
            MessageBox1.RedirectMessage += MessageBox_RedirectMessage;
            MessageBox2.RedirectMessage += MessageBox_RedirectMessage;
          }
        }

        _remote = value;
        // The remote label and the Set-local button show for any non-local mode, but the button is
        // clickable only for RemoteMode.Remote.
        lblRemoteControl.Visible = btnSetLocal.Visible = (value != RemoteMode.Local);
        btnSetLocal.Enabled = value == RemoteMode.Remote;
      }
    }

    void MessageBox_RedirectMessage(string Title, string Message)
    {
      // CR/LF pairs become spaces so that a multi-line message stays on one host line.
      Host.LastCmdHost.WriteLine(string.Format("*10 Msg,{0},{1}", Title, Message.Replace("\r\n", " ")));
    }


    /// <summary>
    /// Maps the ATOS function status to the numbered text sent to the host. Both Init and a safe
    /// Off report "0 Off", and any status not listed yields a bare "0".
    /// </summary>
    private string GetStatusForHost()
    {
      var c = string.Empty;
      var DCStatus = _dc.GetStatus(DeviceControl.eWRSystem.ATOS);
      var SaveState = DCStatus.isSave();

      switch (DCStatus.FunctionStatus)
      {
        case eFunctionStatus.On:
          c = "2 On";
          break;

        case eFunctionStatus.Ramp:
          c = "1 Charge";
          break;

        case eFunctionStatus.Init:
          c = "0 Off";
          break;

        case eFunctionStatus.Off:
          // Off is split by the save state: a safe system reports "0 Off", and one that is not yet
          // safe reports "3 Discharge".
          c = SaveState ? "0 Off" : "3 Discharge";
          break;
        case eFunctionStatus.ProtectCircuit:
          c = "5 Protect";
          break;
        case eFunctionStatus.Emergency:
          c = "4 Emergency";
          break;
        case eFunctionStatus.Hot:
          c = "6 Hot";
          break;
        default:
          c = "0";
          break;
      }
      return c;
    }

    // Aktionen vor dem Messstart
    public void StoreResultStart()
    {
      // Für ProfilMeasurements und StandAloneMeasurements andere Adapter Instanz
      // StoreResultStop() wird automatisch bei Mode-Change aufgerufen
      if (_cfg.ProfilesOn.Value)
        _adapter = DataAdapterMeasurement.GetInstance;
      else
        _adapter = DataAdapterProfileLess.GetInstance;

      // These calls go to the adapter singleton chosen just above, in this order. ActualHeader, as
      // it stands after WriteHeader, then names the XML content and the source file deleted below.
      _adapter.Check4TempResults();
      _adapter.ActualTransformer.DeLoadHeaderResults();
      _adapter.WriteHeader(_MeasurementStart, this, _cfg);

      // Trafochekk-Daten in Headerdatei schreiben
      if (!_adapter.isProfilLess)
        ((DataAdapterMeasurement)_adapter).SaveTrafoCheck(_adapter.ActualTrafoCheck, false);

      // Auf Anfang der Datei enthält postion und Messtemperaturdaten
      // strisetchange enthält i-set
      // tempcorectiondata auch
      XMLParser.WriteXML(TempFileMeas1, Transformer.ResultTablesWR, _adapter.ActualHeader); // ich schreibe die Datei Random in das Wurzelverzeichnis des Gerätes
      // Only TempFileMeas2 is used later. StoreCurrentResult moves it to FilePathMeasurementSplt
      // when it finds the file.
      _adapter.SplitXMLFileWRResult(TempFileMeas1, TempFileMeas2); // falls diese Datei verwendet werden muta => ich hab ja schon eine Datei geöffnet (immer in das Wurzelverzeichnis des Gerätes schreiben)

      // Datei des Random Ordners löschen (ich habe ja alles in den Trafo-Dateiordner geschrieben)
      FileSystem.FileDelete(_adapter.GetMeasurementFileSRC(_adapter.ActualHeader));

      // USB-AutoSafe vorbereiten
      string name = string.Format(@"{0:yyyyMMdd_HHmmss}_{1:000000000}.csv", _MeasurementStart, 0);
      // The counter argument is fixed at 0, so the name is the start time as yyyyMMdd_HHmmss
      // followed by "_000000000.csv". The name is built even when auto-save is off.
      string Filename = Path.Combine(ActualBoard.GetBoard.PathUSBKey, name);

      if (_cfg.AutoSafeUSB.Value)
      {
        // The header is written only with USB auto-save on. StoreCurrentResult adds rows only
        // while AutoStore.AutoSafeOn is also true.
        AutoStore.WriteHeader2(Filename, null, (_adapter.ActualHeader));
      }

    }

    //Aktionen für StoreCurrentResult() ohne Zeitberechnung
    private void StoreCurrentResult()
    {
      // Elapsed time since the measurement start, taken from GetTime.Now. It is stored as the time
      // column of each detail row.
      TimeSpan TimePast = GetTime.Now - _MeasurementStart;
      StoreCurrentResult(TimePast);
    }

    private void StoreCurrentResult(TimeSpan TimePast) // Zeit in der zurückübergeben wird sollte auch mit Modeintervall gesichert werden, da diese sich auf dieses Intervall bezieht
    {
      // Messzähler hochzählen und Statusanzeige auf Messung setzen
      _StoreCounter++;
      // The status starts as "storing N". In interval mode with a positive count it becomes "N of
      // M", so the third store of 10 shows 3 and 10. If _DoNotStoreNextMeasurement is set, the
      // method returns below after counting and setting the start ticks, but before any status is
      // shown.
      var c = string.Format(MainRes.Main_StoringN, _StoreCounter);

      if (_Mode == MeasurementMode.Interval && _cfg.MeasurementModeIntervalCount.Value > 0)
        c = string.Format(MainRes.Main_StoringNofM, _StoreCounter, _cfg.MeasurementModeIntervalCount.Value);

      // Startzeit merken bevor in DataAdapter geschrieben wird
      _Result.SamplingTimeFirst_Ticks = _ModeIntervalStartTimeTicks;
      // löschen wenn nach Stop die Daten nicht mehr gespeichert werden sollen

      if (_DoNotStoreNextMeasurement)
        return;

      // Any exception while storing turns the status text into "Ex". The finally block still
      // clears the result table so the next store starts from an empty set. A return on a null
      // adapter skips both the clearing and the status update.
      try
      {
        if (_adapter == null) return;
        // Only the first store after StoreResultStart finds this file. The move takes it away, so
        // later calls skip this step.
        if (File.Exists(TempFileMeas2))
        {
          FileSystem.FileMove(TempFileMeas2, _adapter.FilePathMeasurementSplt);
        }


        // TempStart nur auf letzter Messung auf SD_Card 
        if (HrtTempStart != null)
        {
          // When a start-temperature snapshot exists, each active channel first gets an extra row.
          // It has zero elapsed time, NaN values, empty text and the start temperatures. Channel 1
          // needs only its checkbox and a non-zero WRMeasConfig1 entry.
          if (chkR1Visible.Checked && _cfg.WRMeasConfig1.Value[0] != 0)
          {
            _adapter.WriteDetails(_MeasurementStart, new TimeSpan(0), this, _cfg, 1,
                                  lblR1.Text, ctrTapSelect1.ActualTapChanger.Get,
                                  float.NaN, "", float.NaN, _Result.dStrom,
                                  HrtTempStart.Temp1, HrtTempStart.Temp2, HrtTempStart.Temp3,
                                  _cfg.TempCorrTExtTemperature.Value, _cfg.WRMeasConfig2.Value[0]);
          }

          // Channels 2 and 3 also need their UChannels active flag, so hidden channels on a
          // smaller device write nothing.
          if (Config.GetInstance.UChannels.isCh2Act && chkR2Visible.Checked && _cfg.WRMeasConfig1.Value[1] != 0)
          {
            _adapter.WriteDetails(_MeasurementStart, new TimeSpan(0), this, _cfg, 2,
                                  lblR2.Text, ctrTapSelect2.ActualTapChanger.Get, float.NaN, "", float.NaN,
                                  _Result.dStrom, HrtTempStart.Temp1,
                                  HrtTempStart.Temp2, HrtTempStart.Temp3,
                                  _cfg.TempCorrTExtTemperature.Value, _cfg.WRMeasConfig2.Value[1]);
          }

          if (Config.GetInstance.UChannels.isCh3Act && chkR3Visible.Checked && _cfg.WRMeasConfig1.Value[2] != 0)
          {
            _adapter.WriteDetails(_MeasurementStart, new TimeSpan(0), this, _cfg, 3, lblR3.Text,
                                  ctrTapSelect3.ActualTapChanger.Get,
                                  float.NaN, "", float.NaN, _Result.dStrom, HrtTempStart.Temp1,
                                  HrtTempStart.Temp2, HrtTempStart.Temp3,
                                  _cfg.TempCorrTExtTemperature.Value, _cfg.WRMeasConfig2.Value[2]);
          }

          // The snapshot is cleared here, so the start-temperature rows appear only in the first
          // stored measurement.
          HrtTempStart = null;
        }

        // speichern nur der aktiven Kanäle
        if (chkR1Visible.Checked && _cfg.WRMeasConfig1.Value[0] != 0)
        {
          // Formats the corrected resistance using the current and the active range, then adds the
          // unit suffix. The uncorrected value goes into the row alongside it.
          string t = _cfg.Format.FormatResult(_Result.dStrom, _Result.Ch[0].dWidKorrLCTC,
                                              _dc.Range) + LenCorrUnitOhneOhm;
          _adapter.WriteDetails(_MeasurementStart, TimePast, this, _cfg, 1, lblR1.Text,
                                ctrTapSelect1.ActualTapChanger.Get, _Result.Ch[0].dWidKorrLCTC, t,
                                _Result.Ch[0].dWidUnkorrigiert, _Result.dStrom, _Result.fTemp1,
                                _Result.fTemp2, _Result.fTemp3, _cfg.TempCorrTExtTemperature.Value, _cfg.WRMeasConfig2.Value[0]);
        }

        if (Config.GetInstance.UChannels.isCh2Act && chkR2Visible.Checked && _cfg.WRMeasConfig1.Value[1] != 0)
        {
          string t = _cfg.Format.FormatResult(_Result.dStrom, _Result.Ch[1].dWidKorrLCTC,
                                              _dc.Range) + LenCorrUnitOhneOhm;
          _adapter.WriteDetails(_MeasurementStart, TimePast, this, _cfg, 2, lblR2.Text,
                                ctrTapSelect2.ActualTapChanger.Get, _Result.Ch[1].dWidKorrLCTC, t,
                                _Result.Ch[1].dWidUnkorrigiert, _Result.dStrom, _Result.fTemp1,
                                _Result.fTemp2, _Result.fTemp3, _cfg.TempCorrTExtTemperature.Value, _cfg.WRMeasConfig2.Value[1]);
        }

        if (Config.GetInstance.UChannels.isCh3Act && chkR3Visible.Checked && _cfg.WRMeasConfig1.Value[2] != 0)
        {
          string t = _cfg.Format.FormatResult(_Result.dStrom, _Result.Ch[2].dWidKorrLCTC,
                                              _dc.Range) + LenCorrUnitOhneOhm;
          _adapter.WriteDetails(_MeasurementStart, TimePast, this, _cfg, 3, lblR3.Text,
                                ctrTapSelect3.ActualTapChanger.Get, _Result.Ch[2].dWidKorrLCTC, t,
                                _Result.Ch[2].dWidUnkorrigiert, _Result.dStrom, _Result.fTemp1,
                                _Result.fTemp2, _Result.fTemp3, _cfg.TempCorrTExtTemperature.Value, _cfg.WRMeasConfig2.Value[2]);
        }

        // Writes the rows added above to the measurement file. The table still holds them
        // afterwards for the USB and print steps.
        _adapter.SaveMeasurementAppend();

        // letzter Messwerte nach Speichern phsikalisch brauche ich ihn z.B. für den Druck
        TrafoProfilStructure.WRResultsRow[] rowsWRResults =
          (TrafoProfilStructure.WRResultsRow[])_adapter.ActualTransformer._structure.WRResults.Select();

        // The rows are selected from the table before the finally block clears it. The USB status
        // suffix is appended only when AutoStore reports a finished save attempt.
        if (_cfg.AutoSafeUSB.Value && AutoStore.AutoSafeOn)
        {
          AutoStore.WriteDetailRow2((TrafoProfilStructure.WRResultsRow[])_adapter.ActualTransformer._structure.WRResults.Select());

          if (AutoStore.boolSaved)
          {
            if (AutoStore.Successfull)
            {
              c += @"(USB Autosafe)";
            }

            else
            {
              c += @"(USB Autosafe FAILED!)";
            }

            // Resetting the flag means the suffix shows once for each save AutoStore reports, not
            // on every later store.
            AutoStore.boolSaved = false;
          }
        }

        // Prints the rows captured before the clear, and only when at least one row was written.
        if (_cfg.AutoPrintResults && rowsWRResults.Length > 0)
          UniversalPrinter.GetInstance.PrintMeasurementDetail(_adapter.ActualTransformer, rowsWRResults);
      }
      catch
      {
        c = "Ex";
      }
      finally
      {
        // Datenset löschen, damit nächste Messung hinzugefügt wird
        if (_adapter != null)
        {
          // Clearing the rows and accepting the changes means the next SaveMeasurementAppend sees
          // only its own rows.
          _adapter.ActualTransformer._structure.WRResults.Clear();
          _adapter.ActualTransformer._structure.AcceptChanges();
        }
      }

      // Statusanzeige auf Messung und Speichern
      WriteCurrentStatus(c);
    }

    /// <summary>
    /// Does nothing without an adapter, so a stop without a preceding start is harmless. It merges
    /// the split file back into the normal result file before the header is saved.
    /// </summary>
    public void StoreResultStop()
    {
      if (_adapter == null) return;

      // wandle WR-SplitDatei in Norm-WR-Datei; 
      _adapter.UnSplitXMLFileWRResult(_adapter.FilePathMeasurementSplt, _adapter.GetMeasurementFileSRC());

      // Schreibt den Header auf SD-Card
      lastSaveWRHeader result = _adapter.SaveTransformerOnSDCard();

      // Sendet Info an Host wenn gewünscht
      if (result != null)
      {
        // The host string is "1,guid,trafoCheckId,headerFile". The id uses the invariant culture,
        // so it does not depend on the device language.
        NewDataInfoString = string.Format("1,{0},{1},{2}", result.Guid,
                                          result.TrafoCheckId.ToString(
                                            System.Globalization.CultureInfo.InvariantCulture),
                                          result.WRHeaderFile);
      }

      // Clear MemoryAdapter
      _adapter.ActualTransformer.DeLoadHeaderResults();
      // With the header and the adapter released, the next StoreResultStart selects and fills a
      // new instance.
      _adapter.ActualHeader = null;

      // auf nul setzen, dies bewirkt, dass beim nächsten Start ein neues Objekt erzeugt wird
      _adapter = null;

      // der letzte Eintrag wurde geschrieben; auf NULL setzen gibt künftig wieder das Signal für einen neuen Save-Prozess
      AutoStore.WriteDetailRow2(null);
    }



    #endregion public variables

    /// <summary>
    /// Returns the instance stored by the most recent constructor call.
    /// </summary>
    public static Main GetInstance()
    {
      return _this;
    }

    public Main()
    {
      global::Peldetix.Library.CE.defines.WRxx();
      global::Peldetix.DataAdapter.defines.WRxx();
      _cfg = Config.GetInstance;

      _this = this;
      ActualBoard.GetBoard.DoSystemCheck(false, _cfg);

      // The cultures are set before InitializeComponent and SetLanguageResources, so the resources
      // load in the configured language.
      ComponentResourceManager.Culture = _cfg.Culture;
      MainRes.Culture = _cfg.Culture;
      InitializeComponent();
      SetLanguageResources();
      // This runs after SetLanguageResources, so the MainRes2 text replaces the one set there.
      btnDemag.Text = MainRes2.Main_btnDemag;

      _cfg.OnColorChange += UpdateColors;
      InitializeForm();

      // Button an gleiche Position setzen
      btnDemag.Location = btnStop.Location;
      // Each pair shares one spot: Demag with Stop, the remote label with Start and Set-local with
      // Setup. Visibility decides which one shows.
      lblRemoteControl.Location = btnStart.Location;
      btnSetLocal.Location = btnSetup.Location;

      // ganz am Schluss setzen
      Remote = RemoteMode.Local;

      // With the 10 A warning enabled, the range is clamped to ±10 with its sign kept: 15 becomes
      // 10, -12 becomes -10 and 8 stays 8.
      if (_cfg.WarningCurrentAbove10A.Value && Math.Abs(_cfg.MeasurementRange.Value) > 10)
        _cfg.MeasurementRange.Value = (_cfg.MeasurementRange.Value < 0) ? -10 : 10;

      MessageBox2.Init(MainRes2.MB_btnOK, MainRes2.MB_btnCancel, MainRes2.MB_btnYes, MainRes2.MB_btnNo,
                       MainRes2.MB_btnRetry, MainRes2.MB_btnIgnore, MainRes2.MB_btnAbort);

      ActualBoard.GetBoard.SetBacklight(true);

      // WRMux Printer
      MuxProv = global::Peldetix.Firmware.WR.Drivers.Prt.Printer.GetInstance._portPrinter._provider as SerialPortWRMUXProvider;
      SetWRMuxABC3.GetInstance();
      MuxProv.OnWrMuxChainChangeEvent += OnWrMuxChainChange;
      MuxProv.WRMuxChain = "X"; // Erzwingt ein erneutes initialisieren - desahlb muss es nach dem zuweisen der Provider-Eventhandler passieren

      _DevNotificator = CEDeviceNotificator.GetInstance();
      _DevNotificator.HIDAttached += HIDAttached;
      _DevNotificator.DiskAttached += DevNotificator_DiskAttached;
      _DevNotificator.PrinterAttached += _DevNotificator_PrinterAttached;
      // The handlers are attached before notifications are enabled, so the first device events
      // already reach them.
      _DevNotificator.EnableNotifications();

      // A caption change refreshes the visibility of that one channel. A WRMeasConfig1 change
      // refreshes all channels.
      _cfg.ChCaption[0].OnChange += o => UpdateRxVisibility(0);
      _cfg.ChCaption[1].OnChange += o => UpdateRxVisibility(1);
      _cfg.ChCaption[2].OnChange += o => UpdateRxVisibility(2);
      _cfg.WRMeasConfig1.OnChange += o => UpdateRxVisibility();

      #region Messquellen Muxtexte
      lblMux1.Tag = lblMux2.Tag = lblMux3.Tag = Setup.ShowMode.ChannelCaptions;
      #endregion


      _MeasurementStart = GetTime.Now;

      _cfg.TempShowTempEnabled.OnChange += c => ShowValueAsTemp(_cfg.TempShowTempEnabled.Value);
      // Fires the handler once to apply the current setting at startup.
      _cfg.TempShowTempEnabled.FireOnChange();

      // Print button visibility
      btnPrint.Visible = true;
      // move Print button below Save button
      btnPrint.Location = btnStore.Location;
    }

    void _DevNotificator_PrinterAttached(bool Attached)
    {
      PrinterUSB.PrinterAttach(Attached);
    }

    private void SetLanguageResources()
    {
      btnDemag.Text = MainRes.MainForm_btnDemag;
      btnSetLocal.Text = MainRes.MainForm_btnSetLocal;
      btnSetup.Text = MainRes.MainForm_btnSetup;
      btnStart.Text = MainRes.MainForm_btnStart;
      btnStop.Text = MainRes.MainForm_btnStop;
      btnStore.Text = MainRes.MainForm_btnStore;
      lblMode.Text = MainRes.MainForm_lblMode;
      lblModeValue.Text = MainRes.MainForm_lblModeValue;
      lblRange.Text = MainRes.MainForm_lblRange;
      lblRemoteControl.Text = MainRes.MainForm_lblRemoteControl;
      lblSetupTitle.Text = MainRes.MainForm_lblSetupTitle;
      lblStatus.Text = MainRes.MainForm_lblStatus;
      lblStatusText.Text = MainRes.MainForm_lblStatusText;
      lblStatusValue.Text = MainRes.MainForm_lblStatusValue;
      lblTempCorrectionTitle.Text = MainRes.MainForm_lblTempCorrectionTitle;
      lblTempCorrectionValue.Text = MainRes.MainForm_lblTempCorrectionValue;
      lblTempCorrectionValue2.Text = MainRes.MainForm_lblTempCorrectionValue2;
    }

    void InitializeForm()
    {
      RegisterEvents();
      ControlClick += Main_ControlClick;
      PanelClick += Main_PanelClick;
    }


    /// <summary>
    /// Shows or hides the temperature-correction and auto-stop symbols of all three channels
    /// together.
    /// </summary>
    private void setControlVisibility(bool Visibility)
    {
      ctlTempCorrR1.Visible = Visibility;
      ctlTempCorrR2.Visible = Visibility;
      ctlTempCorrR3.Visible = Visibility;
      ctlAutoStopSymbol1.Visible = Visibility;
      ctlAutoStopSymbol2.Visible = Visibility;
      ctlAutoStopSymbol3.Visible = Visibility;
    }

    /// <summary>
    /// Devicecontrol um WRCoil eindeutig als CF1 in BoardVersion erkennen zu können
    /// Erst neue Hardware haben APL48Driver in Version 2 und höhe
    ///
    /// </summary>
    private void InitializeDeviceControl()
    {
      // Both branches create the same DeviceControl singleton, Host and ResultOld, and only the
      // order of the last two differs.
      var bv = ActualBoard.GetBoard.GetBaseBoardInfo.Vers;

      if (bv.Major < 2) // WR60 Coil
      {
        _dc = DeviceControl.GetInstance();
        _ResultCtrl = new ResultOld();
        _host = Host.CreateInstance();
      }

      else //WR50/60 Universal
      {
        _dc = DeviceControl.GetInstance();
        _host = Host.CreateInstance();
        _ResultCtrl = new ResultOld();
      }

      _IsEvalBoard = _cfg.IsEvalBoard;

      var UNum = _cfg.UChannels.Num;

      InitializeResultPanels(UNum);
      // The panels are sized before the device starts. Notification is hooked before Initialize,
      // so events raised during initialization are received.
      Application.DoEvents();
      _dc.Notification += _dc_Notification;
      _dc.Initialize(UNum);

      if (_cfg.bWR14)
      {
        _BatStateMessage = new BatteryLowMessage();
      }

      // möglicherweise alter Wert vom ALter WR Evo
      _cfg.MeasurementRange.Value = _cfg.LimitUserCurrent(_cfg.MeasurementRange.Value);
      _cfg.Save();

      //analogen Status für nächsten Aufruf definieren
      _LastDeviceStatus = DeviceControl.eDeviceStatus.FirstInit;
      // Seeds the previous-state fields with FirstInit and Init/Error before any real device
      // status arrives.
      _LastStatus = new Status(eFunctionStatus.Init, eSaveStatus.Error);

      // The host command handler is attached last, after the device, battery and state fields are
      // ready.
      _host.CommandReceived += _host_CommandReceived;
    }

    private void InitializeStatusBarControls()
    {
      sbrMain = new Peldetix.Library.CE.StatusBar();
      sbrMain.MouseDown += sbrMain_MouseDown;
      sbrMain.BorderColor = Color.White;
      sbrMain.BackColor = Color.White;
      sbrMain.ForeColor = Color.Black;
      // temp status = readymade / muxid = .tag
      Controls.Add(sbrMain);
      sbrMain.Tag = Setup.ShowMode.MuxSetup;
      sbrMain.BringToFront();
      sbrMain.Panels.Add("");
      // add the panels for the statusbar
      int index = sbrMain.Panels.Add("", 30);
      stbPanelFCID = sbrMain.Panels[index];
      stbPanelFCID.BorderColor = Color.Black;
      stbPanelFCID.AutoBorder = true;
      index = sbrMain.Panels.Add("", 30);
      stbPanelMux = sbrMain.Panels[index];
      stbPanelMux.BorderColor = Color.Black;
      stbPanelMux.AutoBorder = true;
      index = sbrMain.Panels.Add("", 30);
      stbPanelRunning = sbrMain.Panels[index];
      stbPanelRunning.Alignment = HorizontalAlignment.Right;

      sbrMain.Border = false;
    }

    /// <summary>
    /// Clicks count only in local mode. A click inside the bounds of a non-empty mux panel opens
    /// Setup and reloads the settings, and one inside a non-empty FCID panel goes to DcFCID.
    /// </summary>
    private void sbrMain_MouseDown(object sender, MouseEventArgs e)
    {
      if (Remote == RemoteMode.Local)
      {
        if (stbPanelMux.Text != "")
        {
          if (e.X >= stbPanelMux.BoundsFrame.Left && e.X <= stbPanelMux.BoundsFrame.Right)
          {
            Setup.Show(sbrMain);
            RefreshSettings();
          }
        }

        if (stbPanelFCID.Text != "")
        {
          if (e.X >= stbPanelFCID.BoundsFrame.Left && e.X <= stbPanelFCID.BoundsFrame.Right)
          {
            DcFCID.PanelPressed(sender, e);
          }
        }
      }
    }

    /// <summary>
    /// TotalHeight is the combined height of all three title and value panels plus 6. With titles
    /// of 20 and panels of 100 it is 366. One channel: pnlR1 grows to 366 - 20 - 1 = 345. Two
    /// channels: the second title starts at 183 and both value panels get equal height. Three
    /// channels keep the designer layout.
    /// </summary>
    private void InitializeResultPanels(int iUChannels)
    {
      //Controls auf Hauptformabmessungen Synchronisieren  (werden außerdem durch Wechsel von 2- auf 3-Kanal-Messung angepasst)
      var TotalHeight = pnlR1Title.Height + pnlR1.Height + pnlR2Title.Height + pnlR2.Height + pnlR3Title.Height +
                        pnlR3.Height + 6;

      if (iUChannels == 1)
      {
        pnlR2Title.Visible = false;
        pnlR2.Visible = false;
        pnlR3Title.Visible = false;
        pnlR3.Visible = false;
        pnlR1.Height = TotalHeight - pnlR1Title.Height - 1;
        lblR1Value.Top = (pnlR1.Height - lblR1Value.Height) / 2;
      }
      else if (iUChannels == 2)
      {
        pnlR3Title.Visible = false;
        pnlR3.Visible = false;
        pnlR2Title.Top = TotalHeight / 2;
        pnlR2.Top = pnlR2Title.Top + pnlR2Title.Height;
        pnlR1.Height = pnlR2Title.Top - pnlR1.Top - 1;
        pnlR2.Height = pnlR1.Height;
        lblR1Value.Top = (pnlR1.Height - lblR1Value.Height) / 2;
        lblR2Value.Top = (pnlR2.Height - lblR2Value.Height) / 2;
      }

      ShowValueAsTemp(_cfg.TempShowTempEnabled.Value);

      lblR1Extra.Text = lblR2Extra.Text = lblR3Extra.Text = "";
    }

    /// <summary>
    /// Only the three-channel layout moves the value labels, to 13 with the extra temperature line
    /// shown and to 8 without it. The extra labels follow Enable on every layout.
    /// </summary>
    private void ShowValueAsTemp(bool Enable)
    {
      if (_cfg.UChannels.Num == 3)
        lblR1Value.Top = lblR2Value.Top = lblR3Value.Top = Enable ? 13 : 8;
      lblR1Extra.Visible = lblR2Extra.Visible = lblR3Extra.Visible = Enable;
    }

    /// <summary>
    /// The auto-stops are configured from the selected value and the current range when selected in
    /// the config or in Stable mode. Otherwise each one is only disabled.
    /// </summary>
    private void InitializeAutoStop()
    {
      // gibt die 3 AutoStops frei
      if ((_cfg.AStSelActive.Value || _Mode == MeasurementMode.Stable))
      {
        foreach (var au in ASt)
        {
          Setup.SetAutoStop(au, _cfg.AStSelValue.Value, _cfg.MeasurementRange.Value);
          au.Enabled = true;
        }
      }
      else
      {
        foreach (var au in ASt)
        {
          au.Enabled = false;
        }
      }
    }

    /// <summary>
    /// The index is zero-based: 1 gives R2 and 2 gives R3. Any other value, including 0 and
    /// negatives, gives R1.
    /// </summary>
    public CheckBox GetCkbRxVisible(int i)
    {
      if (i == 1) return chkR2Visible;
      if (i == 2) return chkR3Visible;

      return chkR1Visible;
    }


    #region WRMuxChange - analyse WRMUX-Messquellenelektionen

    /// <summary>
    /// Null becomes an empty chain. Calls from other threads are re-posted to the UI thread with
    /// the same arguments before Setup and the mux elements are updated.
    /// </summary>
    public void OnWrMuxChainChange(SerialPortWRMUXProvider.eWRMUXMode WRMuxChainMode, string WRMuxChain)
    {
      if (String.IsNullOrEmpty(WRMuxChain))
      {
        WRMuxChain = "";
      }

      if (InvokeRequired)
      {
        // We're not in the UI thread, so we need to call BeginInvoke
        BeginInvoke(new SerialPortWRMUXProvider.delOnWrMuxChainChange(OnWrMuxChainChange), WRMuxChainMode, WRMuxChain);
        return;
      }

      Setup.GetInstance().MuxProv_OnWrMuxChainChangeEvent(WRMuxChainMode, WRMuxChain);
      RefreshWRMuxElements(WRMuxChainMode, WRMuxChain);

      // FlagShowedMessage is true only while the modal error box below is open. A new valid state
      // closes it with key 27 (Escape), and a repeated wrong-address state only updates the box
      // text and returns.
      if (FlagShowedMessage)
      {
        if (WRMuxChainMode != SerialPortWRMUXProvider.eWRMUXMode.WrongAdresses)
        {
          // real message only if the invalid persists
          OpenNETCF.Win32.Core.SendKeyboardKey(27);
        }
        else
        {
          MessageBox2.Update(String.Format(MainRes.WRMux_WrongConfig, WRMuxChain));
          return;
        }
      }

      // The error box needs the status bar to exist and _ShowStatusMsgBox to be set. The flag
      // surrounds the modal Show so that events arriving meanwhile are handled above.
      if (stbPanelMux != null && WRMuxChainMode == SerialPortWRMUXProvider.eWRMUXMode.WrongAdresses && _ShowStatusMsgBox)
      {
        FlagShowedMessage = true;
        MessageBox2.Show(MainRes.WRMux_Error, String.Format(MainRes.WRMux_WrongConfig, WRMuxChain),
                         MessageBoxButtons.OK);
        FlagShowedMessage = false;
      }
    }
    #endregion

  }
}
