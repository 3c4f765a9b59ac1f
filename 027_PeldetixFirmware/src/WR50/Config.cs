/*
 * Holds the settings of the WR-family resistance meters as a lazily created singleton built on the
 * library's Cfg-based configuration base class. The constructor creates each persistent entry with
 * its key, default and optional range, and registers the entries in ArrConfig and
 * ArrConfigWithDefault. GetInstance then calls Load. The OnLoad, LoadConfiguration and
 * MakesVersionUpdates overrides delete old settings files, copy COM ports from the active board,
 * choose the device type, apply per-type current tables and set resource cultures. Setting Type
 * rebuilds the type names, the display Format and the current limits, and LimitUserCurrent,
 * MinUserCurrent and IsLowRange all branch on Type. Temperature-correction entries call the static
 * UpdateTempVars on change, while TempRef keeps the reference temperature in the active profile
 * rather than in a Cfg entry.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Reflection;
using System.Windows.Forms;
using System.IO;
using System.Drawing;

using Peldetix.Library.CE;
using Peldetix.Library.CE.Settings;
using Peldetix.Library.CE.DeviceManage;
using Peldetix.Firmware.WR50.DevControl;
using Profil = Peldetix.Firmware.WR.Profil;

namespace Peldetix.Firmware.WR50
{
    /// <summary>
    /// Beinhaltet die Program Konfiguration 
    /// </summary>
    public class Config : Library.CE.Settings.Config, IDisposable
    {
        protected override string CONFIG_FILE
        {
            // The settings file lives in the configuration folder of whichever base board is
            // active, so the path is computed on each access rather than stored.
            get { return Path.Combine(Firmware.BaseBoards.ActualBoard.GetBoard.PathConfig, "WR50.cfg"); }
        }

        protected override string CONFIG_GROUP
        {
            get { return "WR50"; }
        }

        /// <summary>
        /// Lock object used only by GetInstance while the singleton is created.
        /// </summary>
        private static object mutex = new object(); 

        #region Variablen
        private const string LANGUAGE_DEFAULT_CULTURE = @"en";
        private const int LANGUAGE_DEFAULT_LCID = 1033;

        public const int MAXMEASUREMENTCOUNT = 2000;

        public const float Korrekturwert = 1009021F; // 2xNormalwert warum? -> Wegen einem dummen Fehler bei der Entwicklung

        /// <summary>
        /// One .NET tick is 100 ns, so a day is 10,000,000 × 60 × 60 × 24 = 864,000,000,000 ticks.
        /// NoProfilLastResultDate uses this factor to store a date as a whole day count that fits
        /// the Int32 entry.
        /// </summary>
        private const long FactorDaysTick = 10000000L * 60 * 60 * 24/*Tage in Tick*/; //10 000 000 Tick pro Sekunden * 60 Sekunden + 60 Minuten + 24 Stunden

        
        //Systemwerte
        public const float MaxVoltagekV = 10000F;
        public const int MaxTotalTapPosition = 500;

        //Umbennante Eintr√§ge von CHX nach RX
        public CfgString ChCaption1;
        public CfgString ChCaption2;
        public CfgString ChCaption3;
 
        public CfgFloatArr SysCurrent;
        public CfgFloatArr UserCurrent;

        public CfgStringArr WRMuxLabels1;
        public CfgStringArr WRMuxLabels2;
        public CfgStringArr WRMuxLabels3;
        //als Array wegen Kompatiblit√§t z. B. MuxConfig[2].Value

        public CfgInt32 WRMeasConfig0;
        /// <summary>
        /// Private because callers go through the WRMeasConfig1 property, which swaps in a fixed
        /// array when profiles are off.
        /// </summary>
        private CfgInt32Arr _WRMeasConfig1;
        public CfgStringArr WRMeasConfig2;
        public CfgInt32Arr WRMeasConfig3;
        //als Array wegen Kompatiblit√§t z. B. MuxConfig[2].Value

        public CfgString MuxConfigString;

        public CfgFloat MeasurementRange;
        public CfgString MeasurementMode;
        public CfgInt32 MeasurementModeIntervalTime;
        public CfgInt32 MeasurementModeIntervalCount;

        public CfgBool RangeAutoCloseSetup;
        public CfgBool AutoSafeUSB;
        public CfgInt32 AStSelValue;
        public CfgBool AStSelActive;

        public CfgBool MinCurrentSettings2A;
        public CfgBool WarningCurrentAbove10A;
       
        /// <summary>
        /// Steuert die MR50 Funktion (neben regul√§rer WR50 bzw.
        /// Derivat die Unterstuetzung f√ºr DRANONIA Ger√§te
        /// </summary>
        public CfgBool DranoniaMR50;

        /// <summary>
        /// Auf 1..3 Messkan√§le umstellbar
        /// </summary>
        public CfgInt32 _UChannels;

        public CfgBool SnapScreen;
        public CfgBool TempCorrEnabled;
        public CfgBool TempShowTempEnabled;
        public CfgBool TempCorrChannelT1;
        public CfgBool TempCorrChannelT2;
        public CfgBool TempCorrChannelT3;
        public CfgBool TempCorrChannelTExt;
        public CfgBool TempCorrCuSelected;
        public CfgBool TempCorrAlSelected;
        public CfgFloat TempCorrCoefficient;
        public TempRef TempCorrReference;
        public CfgFloat TempCorrTExtTemperature;
        public CfgFloat HRTRCold1;
        public CfgFloat HRTRCold2;
        public CfgFloat HRTRCold3;
        public CfgFloat HRTTempCoeff;
        public CfgFloat HRTTempRef;
        public CfgInt32 HRTCurveType;
        public CfgInt32 HRTShowMode;
        public CfgBool RLC_Active;
        public CfgInt32 RLC_Unit;    // Mesadapter.Unit_ N, mOhm, Ohm
        public CfgInt32 RLC_RefUnit; // Mesadapter.RefUnit_ NORM, mOhm, Ohm
        public CfgFloat RLC_Length;  // 1, 0.001..0xxxx
        public CfgBool _AutoPrintResults;
       

        /// <summary>
        /// Das 1. erlaubt in der Gesamtansicht eine editierung der HRT Werte, das 
        /// 2. macht das komplette NP neu
        /// </summary>
        public CfgInt32 _HRTExtendedEdit;

        public CfgInt32 DemagRangeIndex;
        public CfgBool FixInterValTime;

        /// <summary>
        /// Zeigt die WR14 Ansteuerfehlerbox an
        /// </summary>
        public CfgBool WR14WarningGround;
        public CfgInt32 _WRType;
        public CfgBoolArr ShowTapSelect;
        public CfgBool ProfilesOn;
        public CfgInt32 TapStepIndex;
        public CfgBool Simulation;
        public CfgInt32 _NoProfilLastResultDate;
        //fÅr MUXProtection
        public CfgBool WRMuxProtecDisable;
        public CfgBool WRMUXExtraEnable; // Belegung der Klemmen 4-6 fuer MR50 (MUX and MUX-Protection)
        public CfgBool WRMUXConnectOptimizer;
        public CfgInt32Arr WRMUXConnectOptimizerValues; //Array fÅr den Parallelwiderstand der MUXProtection KanÑle Standard = 5k

        //FCID
        public CfgBool WRFCIDDisable;
        public CfgFloat FCIDTestCurrent;
        public CfgString FCIDSettings;
        public CfgInt32 FCIDAssignedChannel;
        public CfgBool RemoteStart;

        public CfgFloat MaxRatioDev;

        public CfgBool CursorVisible;
        public CfgBool RotateDisplay;
        public CfgString CSVSep;

        public delegate void delColorChange();
        /// <summary>
        /// Neue Farben gesetzt (SetNewColor)
        /// </summary>
        public event delColorChange OnColorChange;

        /// <summary>
        /// Fixed channel order 1, 2, 3 returned by WRMeasConfig1 while ProfilesOn is false. It has
        /// an empty key and is not placed in either registration array here.
        /// </summary>
        private CfgInt32Arr _WRNoProfil = new CfgInt32Arr("", new int[] { 1, 2, 3 });

        /// <summary>
        /// The singleton. The static UpdateTempVars reads its entries through this field, so that
        /// method works only after GetInstance has assigned it.
        /// </summary>
        private static Config _this;

        /// <summary>
        /// Source of the USB-key and SD-card availability flags exposed by DiskUSBAvaiable and
        /// DiskSDAvaiable.
        /// </summary>
        private CEDeviceNotificator _DevNot = CEDeviceNotificator.GetInstance();

        /// <summary>
        /// Set by MakesVersionUpdates when the stored LastVersion differs from the running assembly
        /// version.
        /// </summary>
        public bool FirmwareVersionChanged;

        //Als Array um effizienter zu iterieren 
        public CfgArr<CfgString> ChCaption;
        /// <summary>
        /// ChCaption and WRMuxLabels hold the same objects as the numbered fields, not copies. A
        /// value written through either route is seen by the other, and the Tag of each label set
        /// equals its index here.
        /// </summary>
        public CfgArr<CfgStringArr> WRMuxLabels;
        #endregion

        #region Construktor & Destruktor
        /// <summary>
        /// Private so that GetInstance is the only way to get a Config. Each entry receives its key
        /// and default before Load runs, and entries given min/max bounds or an UpdateTempVars
        /// callback get them here.
        /// </summary>
        private Config()
        {
            #region Hier werden die Defaults gesetzt
            ChCaption1 = new CfgString("R1Caption", @"R1", @"R1");
            ChCaption2 = new CfgString("R2Caption", @"R2", @"R2");
            ChCaption3 = new CfgString("R3Caption", @"R3", @"R3");

            //Protokoll Stromstufen
            SysCurrent = new CfgFloatArr("SysCurrent", new float[] { 0.1f, 1, 5, 10, 20, 30, 40, 50 }, 0.01f, 100F);
            UserCurrent = new CfgFloatArr("UserCurrent", new float[] { 8, 15, 35, 35 }, 0.01f, 100F);

            WRMuxLabels1 = new CfgStringArr("WRMUX1LABELSx", "H0", "H1", "H2", "H3");
            WRMuxLabels2 = new CfgStringArr("WRMUX2LABELSx", "X0", "X1", "X2", "X3");
            WRMuxLabels3 = new CfgStringArr("WRMUX3LABELSx", "Y0", "Y1", "Y2", "Y3");

            WRMeasConfig0 = new CfgInt32("WRMEASCONFIG0", 0);
            _WRMeasConfig1 = new CfgInt32Arr("WRMEASCONFIG1", new int[] { 1, 2, 3 }, 0, 3);
            WRMeasConfig2 = new CfgStringArr("WRMEASCONFIG2", @"a:H1-H2", @"a:X1-X2", @"a:Y1-Y2");
            WRMeasConfig3 = new CfgInt32Arr("WRMEASCONFIG3", new int[3]);

            MuxConfigString = new CfgString("MuxConfig", "xxx", "xxx");

            MeasurementRange = new CfgFloat("Range", 5.0F);
            MeasurementMode = new CfgString("Mode", "C", "C"); // C = Continuous, I = Interval
            MeasurementModeIntervalTime = new CfgInt32("ModeIntervalTime", 5);
            MeasurementModeIntervalCount = new CfgInt32("ModeIntervalCount", 10);
            RangeAutoCloseSetup = new CfgBool("RangeAutoCloseSetup", true);
            AutoSafeUSB = new CfgBool("AutoSafeUSB", false);
            AStSelValue = new CfgInt32("AutoStopSetVal", (int)AutoStopIndexes.AS30Sec);
            AStSelActive = new CfgBool("AutoStopActive", false);
            MinCurrentSettings2A = new CfgBool("MinCurrentSetting", false);
            WarningCurrentAbove10A = new CfgBool("WarningCurrent10A", false);
            DranoniaMR50 = new CfgBool("SEBAMR50", false);
            // Allowed range 1..3 with default 2. cUChannels applies the same fallback to 2 for
            // stored values outside that range.
            _UChannels = new CfgInt32("UChannels", 2, 1, 3);
            SnapScreen = new CfgBool("SnapScreen", false);
            // The temperature-correction entries pass UpdateTempVars as their change callback, so
            // the display texts follow each change of these settings.
            TempCorrEnabled = new CfgBool("TempCorrEnabled", false, UpdateTempVars);
            TempShowTempEnabled = new CfgBool("TempShowTempEnabled", false, UpdateTempVars);
            TempCorrChannelT1 = new CfgBool("TempCorrChannelT1", false, UpdateTempVars);
            TempCorrChannelT2 = new CfgBool("TempCorrChannelT2", false, UpdateTempVars);
            TempCorrChannelT3 = new CfgBool("TempCorrChannelT3", false, UpdateTempVars);
            TempCorrChannelTExt = new CfgBool("TempCorrChannelTExt", false, UpdateTempVars);
            TempCorrCuSelected = new CfgBool("TempCorrCoefficientCuSelected", true, UpdateTempVars);
            TempCorrAlSelected = new CfgBool("TempCorrCoefficientAlSelected", false, UpdateTempVars);
            TempCorrCoefficient = new CfgFloat("TempCorrCoefficient", 234.5F, 180, 480, UpdateTempVars);
            // NaN is the default, so no external temperature counts as set until the user enters
            // one between -30 and 420.
            TempCorrTExtTemperature = new CfgFloat("TempCorrTExtTemperature", float.NaN, -30, 420, UpdateTempVars);
            // Not a Cfg entry. The reference temperature is read from and written to the active
            // profile through TempRef, so it appears in neither registration array.
            TempCorrReference = new TempRef(this);
            HRTRCold1 = new CfgFloat("HRTRCold1", 1F);
            HRTRCold2 = new CfgFloat("HRTRCold2", 1F);
            HRTRCold3 = new CfgFloat("HRTRCold3", 1F);
            HRTTempCoeff = new CfgFloat("HRTTK", 234.5F);
            HRTTempRef = new CfgFloat("HRTTref", 25);
            HRTCurveType = new CfgInt32("HRTCurveType", 0);
            HRTShowMode = new CfgInt32("HRTShowMode", 0);
            RLC_Active = new CfgBool("RLCActive", false);
            RLC_Unit = new CfgInt32("RLCUnit", Mesadapter.Unit_mOhm);
            RLC_RefUnit = new CfgInt32("RLCRefUnit", Mesadapter.RefUnit_mOhm);
            // MaxVoltagekV is reused here as the upper bound of the length value.
            RLC_Length = new CfgFloat("RLCLength", 1, 0.001F, MaxVoltagekV);
            _AutoPrintResults = new CfgBool("AutoPrintResults", false);
            _HRTExtendedEdit = new CfgInt32("HRTTestOption", (int)eHRTTestOptions.DisplayDetailed);

            DemagRangeIndex = new CfgInt32("DemagRangeIndex", 3);
            FixInterValTime = new CfgBool("FixIntervalTime", false);
            WR14WarningGround = new CfgBool("WR14WarningGround", true);
            _WRType = new CfgInt32("WrType", (int)WRTypes.WR_ukn);

            ShowTapSelect = new CfgBoolArr("ShowTapSelect", 3, false);

            ProfilesOn = new CfgBool("ProfilesOn", false);
            TapStepIndex = new CfgInt32("TapStepIndex");
            Simulation = new CfgBool("Simulation", false);
            _NoProfilLastResultDate = new CfgInt32("NPLastResult", 0);
            //FÅr MuxProtection
            WRMuxProtecDisable = new CfgBool("WRMuxProtectDiable", false);
            WRMUXExtraEnable = new CfgBool("WRMuxExtraEnable", false);
            WRMUXConnectOptimizer = new CfgBool("WRMUXConnectionOptimizer", true);
            WRMUXConnectOptimizerValues = new CfgInt32Arr("WRMuxConnectionOptimizerValues", 3, 0);
            //FCID
            WRFCIDDisable = new CfgBool("WRFCIDDisable", false);
            FCIDTestCurrent = new CfgFloat("FCIDITest", 5, 0, 100);
            FCIDSettings = new CfgString("FCIDSettings", "", "");
            FCIDAssignedChannel = new CfgInt32("FCIDAssignedChannel", 1, 1, 3);        //UChannels classVariable is not accesable yet
            RemoteStart = new CfgBool("RemoteStart", false);

            MaxRatioDev = new CfgFloat("MaxRatioDev", 0.5F, 0, 5);
            CursorVisible = new CfgBool("CursorVisible", false);
            RotateDisplay = new CfgBool("RotateDisplay", false);
            CSVSep = new CfgString("CSVSep", ";", ";");
            #endregion Defaults
            #region Ladet Parameter bzw trägt in Liste ein für Add Parameter
            // Entries registered in both ArrConfig and ArrConfigWithDefault. Order matters where
            // the inline notes say so: MuxConfigString is listed before the measurement
            // configuration entries that check it.
            Cfg[] arr = new Cfg[]
            {
                ColorBackground,
                ColorPanel,
                ColorHeader,
                ColorHeaderText,

                ChCaption1,
                ChCaption2,
                ChCaption3,

                MuxConfigString, /*io-config string muss vor Messkonfiguration kommen, da Interpretation dieses Strings von den beiden anderen üerprüft wird*/
                
                MeasurementRange,
                MeasurementMode,
                MeasurementModeIntervalTime,
                MeasurementModeIntervalCount,
                RangeAutoCloseSetup,
                _AutoPrintResults,
                AutoSafeUSB,
                CursorVisible,
                SnapScreen,

                TempCorrChannelT1,
                TempCorrChannelT2,
                TempCorrChannelT3,
                TempCorrChannelTExt,
                TempCorrTExtTemperature,
                TempCorrEnabled,
                TempCorrAlSelected,
                TempCorrCuSelected,
                TempCorrCoefficient,
                TempShowTempEnabled,

                HRTRCold1,
                HRTRCold2,
                HRTRCold3,
                HRTShowMode,
                HRTTempCoeff,
                HRTTempRef,
                HRTCurveType,

                RLC_Unit,
                RLC_Active,
                RLC_RefUnit,
                RLC_Length,

                DemagRangeIndex,
                FixInterValTime,   

                Printer_USB_Emulation,
                Printer_USB_LastName,

                AStSelValue,
                AStSelActive,
     
                ShowTapSelect,
                TapStepIndex,
        
                WRMeasConfig0,
                _WRMeasConfig1,
                WRMeasConfig2,
                WRMeasConfig3,
                WRMuxLabels1,
                WRMuxLabels2,
                WRMuxLabels3,

                WRMUXConnectOptimizer,

                WRFCIDDisable,
                FCIDTestCurrent,
                FCIDSettings,
                FCIDAssignedChannel
            };

            // Entries registered only in ArrConfig, not in ArrConfigWithDefault. SysCurrent and
            // UserCurrent follow _UChannels here as their inline notes require.
            Cfg[] arrWithDefault =
            {
                _UChannels,
            
                MinCurrentSettings2A,
                WarningCurrentAbove10A,
                DranoniaMR50,
                WR14WarningGround,
                _HRTExtendedEdit,

                ProfilesOn,

                SysCurrent, //MUSS NACH _UChannels geladen werden! 
                UserCurrent, //MUSS NACH _UChannels geladen werden! 
               
                _WRType,
                Simulation,
                _NoProfilLastResultDate,

                WRMUXExtraEnable,
                WRMUXConnectOptimizerValues,

                RemoteStart
            };
            
            ArrConfig.Add(arr);
            ArrConfig.Add(arrWithDefault);

            // Only arr goes into ArrConfigWithDefault. Both arrays go into ArrConfig, which is
            // also what FireAllOnChange walks.
            ArrConfigWithDefault.Add(arr);

            #endregion Ladet Parameter
            #region Defaultwerte versteckter Parameter


            //wegen der einfachen Umbennung der Propteries

            ChCaption = new CfgArr<CfgString>();
            ChCaption.Arr = new CfgString[] { ChCaption1, ChCaption2, ChCaption3, };

            WRMuxLabels = new CfgArr<CfgStringArr>();
            WRMuxLabels.Arr = new CfgStringArr[] { WRMuxLabels1, WRMuxLabels2, WRMuxLabels3, };
            WRMuxLabels1.Tag = 0;
            WRMuxLabels2.Tag = 1;
            WRMuxLabels3.Tag = 2;

            // WRMuxProtecDisable is in neither registration array, so each new instance starts
            // with it false.
            WRMuxProtecDisable.Value = false;

            // Automatic printing is allowed by default. AutoPrintResults still needs the stored
            // _AutoPrintResults flag as well.
            AutoPrintAllow = true;
            #endregion
        }


        /// <summary>
        /// Builds the singleton on first use. _config is assigned before Load runs, so code reached
        /// during Load can find the instance. _this is also set first, which the static
        /// UpdateTempVars needs.
        /// </summary>
        public static Config GetInstance
        {
            get
            {
                if (_this == null)
                    lock (mutex)
                    {
                        _this = new Config();
                        _config = _this;
                        _this.Load();
                    }

                return _this;
            }
        }

        protected void Dispose(bool disposing)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this); // verh√ºtet, dass der Destruktor auch aufgerufen wird
        }
        #endregion

        #region OnLoadMethods

        /// <summary>
        /// Runs CheckForOldConfigurations first, then takes every COM port from the active board.
        /// ComPortWR50 is the same port as ComPortDevice. Finally it applies the stored cursor and
        /// display-rotation settings to the device.
        /// </summary>
        protected override void OnLoad()
        {
            CheckForOldConfigurations();

            ComPortDevice = Firmware.BaseBoards.ActualBoard.GetBoard.ComPortDevice;
            ComPortPC = Firmware.BaseBoards.ActualBoard.GetBoard.ComPortPC;
            ComPortPrinter = Firmware.BaseBoards.ActualBoard.GetBoard.ComPortPrinter;
            ComPortWR50 = Firmware.BaseBoards.ActualBoard.GetBoard.ComPortDevice;
            ComPortUSB = Firmware.BaseBoards.ActualBoard.GetBoard.ComPortUSBSerial;

            WinCE.ShowCursor(CursorVisible.Value);
            WinCE.SetDisplayRotation(RotateDisplay.Value ? WinCE.DisplayOrientation.LandscapeRotate : WinCE.DisplayOrientation.Landscape);
        }

        /// <summary>
        /// Rebuilds UChannels from the stored channel count before anything reads UChannels.Num.
        /// Then it sets per-type current ranges, points the resource sets at the configured Culture
        /// and refreshes the temperature texts.
        /// </summary>
        protected override void LoadConfiguration()
        {
            UChannels = new cUChannels(_UChannels.Value);
            
            // _Type is assigned directly, not through the Type setter. This path therefore leaves
            // TypeName, TypeNameChannels and Format unchanged; only a later assignment to Type
            // computes them.
            if (_Type == WRTypes.WR_ukn)             //Wichtig sonst wird immer der default Wert gesetzt! (Problem wenn so KV-Adapter angeschlossen und WR wieder neu gestartet wurde.
                _Type = (WRTypes)_WRType.Value;

            LoadConfigRanges();

            ResWR.MainRes.Culture = Culture;
            ResWR.MainRes2.Culture = Culture;
            Firmware.TR.Res.MainRes.Culture = Culture;
            DataAdapter.DataAdapter.Culture = Culture;

            PDU_KompB = true;
            UpdateTempVars();
        }

        protected override void MakesVersionUpdates()
        {
            Version v = _this.GetApplicationVersion;
            if (LastVersion < new Version(3, 0, 0, 29))
            {
                WRMuxLabels1.SetDefault();
                WRMuxLabels2.SetDefault();
                WRMuxLabels3.SetDefault();
            }
            FirmwareVersionChanged = LastVersion != v;

            LastVersion = v;
        }

        /// <summary>
        /// Chooses the SysCurrent step table and the UserCurrent maximum for the current Type. For
        /// example, WR14 gets steps 0.1 to 15 A, a maximum of 15 and new UserCurrent defaults.
        /// WR_ukn keeps the existing SysCurrent table. Values outside the enum leave everything
        /// unchanged.
        /// </summary>
        public void LoadConfigRanges()
        {
            switch (Type)
            {
                case WRTypes.WR_ukn:
                    UserCurrent.MaxVal = 100;
                    // Assigning the value to itself makes the entry's setter run again with the
                    // new MaxVal in place.
                    UserCurrent.Value = UserCurrent.Value;
                    break;

                case WRTypes.WR100:
                    SysCurrent.Value = new float[] { 0.1F, 1, 5, 10, 20, 50, 80, 100 };
                    UserCurrent.MaxVal = 100;
                    UserCurrent.Value = UserCurrent.Value;
                    break;

                case WRTypes.WR14:
                    SysCurrent.Value = new float[] { 0.1F, 0.2F, 0.5F, 1, 2, 5, 10, 15 };
                    UserCurrent._Default = new float[] { 0.05F, 7, 13, 0 };
                    UserCurrent.MaxVal = 15;
                    UserCurrent.Value = UserCurrent.Value;
                    break;

                case WRTypes.WR50_12:
                    SysCurrent.Value = new float[] { 0.1F, 1, 5, 10, 20, 30, 40, 50 };
                    UserCurrent.MaxVal = 50;
                    UserCurrent.Value = UserCurrent.Value;
                    break;

                case WRTypes.WR50_2:
                    SysCurrent.Value = new float[] { 0.01F, 5, 10, 20, 25, 30, 40, 50 };
                    UserCurrent.MaxVal = 50;
                    UserCurrent.Value = UserCurrent.Value;
                    break;

                default: return;

            }
        }
        #endregion

        #region BoardFactory und Board-Variante
        /// <summary>
        /// Passes the question to the active base board.
        /// </summary>
        public bool IsCF20Platform()
        {
            return Firmware.BaseBoards.ActualBoard.GetBoard.IsCF20Platform();
        }

        /// <summary>
        /// Opens the registry root under LOCAL_MACHINE, reads the integer EvalBoard and closes the
        /// key again. Any nonzero value reports an evaluation board.
        /// </summary>
        public override bool IsEvalBoard
        {
            get
            {
                int EvalBoardKey = Registry.OpenKey(Registry.RootKey.LOCAL_MACHINE, @"\");
                int EvalBoardValue = Registry.QueryValueInteger(EvalBoardKey, @"EvalBoard");
                Registry.CloseKey(ref EvalBoardKey);
                return !(EvalBoardValue == 0);
            }
        }
        #endregion

        #region Com-Ports
        public int ComPortWR50 { get; private set; }
        #endregion

        #region iSerialnumber
        /// <summary>
        /// Numeric form of the device serial number. If SerialNumber cannot be converted, for
        /// example "AB12", any exception is swallowed and 100000 is returned; "12345" gives 12345.
        /// </summary>
        public override int iSerialNumber
        {
            get
            {
                try
                {
                    return Convert.ToInt32(SerialNumber);
                }
                catch { }
                return 100000;
            }
        }

        public override string SerialNumber
        {
            // Taken from the device control, not from a stored entry.
            get { return DeviceControl.SerialNumber; }
        }

        #endregion

        #region Autoprint
        public bool AutoPrintAllow { get; set; }

        /// <summary>
        /// Reading gives true only when the stored setting and the runtime AutoPrintAllow are both
        /// true. Writing changes only the stored setting.
        /// </summary>
        public bool AutoPrintResults
        {
            get { return _AutoPrintResults.Value && AutoPrintAllow; }
            set { _AutoPrintResults.Value = value; }
        }
        #endregion

        #region Temperaturkorrektur
        //Erkenntnisse: TCRef beim Setup, vom Transformator und ausgew√§hltem Speicherprogramm anhaengig
        // Wert ist immer in Profil vorhanden, unabhaengig davon, welcher Speicher verwendet wird
        // Vom WR50 wird der Wert ueber die COMMAND_REFVALUE-Datei nachtraeglich geholt

        public bool TempCorrEnabledAndValidated
        {
            get
            {
                // Correction counts as active only if it is enabled and at least one of T1, T2, T3
                // or TExt is selected.
                return TempCorrEnabled.Value &&
                    (TempCorrChannelT1.Value || TempCorrChannelT2.Value || TempCorrChannelT3.Value || TempCorrChannelTExt.Value);
            }
        }

        public string TempCorrEnabledText { get; private set; }

        /// <summary>
        /// Copper takes priority when both material flags are set. Copper gives 234.5 and aluminium
        /// 225; with neither set, the user coefficient, limited to 180..480, is used.
        /// </summary>
        public float TempCorrCoefficientSelected
        {
            get
            {
                if (TempCorrCuSelected.Value) return 234.5F;
                if (TempCorrAlSelected.Value) return 225F;
                return TempCorrCoefficient.Value;
            }
        }

        /// <summary>
        /// Rebuilds the three display texts from the singleton's entries. The coefficient text
        /// checks aluminium before copper. The enabled text gets the selected channels appended in
        /// parentheses, e.g. T1 and TExt give "&lt;on&gt; (&lt;T1&gt; &lt;TExt&gt;)".
        /// </summary>
        public static void UpdateTempVars()
        {
            if (_this.TempCorrAlSelected.Value)
                _this.TempCorrCoefficientText = ResWR.MainRes.Config_TempCorrAl;
            else if (_this.TempCorrCuSelected.Value)
                _this.TempCorrCoefficientText = ResWR.MainRes.Config_TempCorrCu;
            else
                _this.TempCorrCoefficientText = string.Format(ResWR.MainRes.Config_TempCorrValueFormat, _this.TempCorrCoefficient.Value);

            // Reading TempCorrReference.Value goes to the active profile, so a profile adapter
            // instance must be available whenever this runs.
            _this.TempCorrReferenceText = string.Format(ResWR.MainRes.Config_TempCorrValueFormat, _this.TempCorrReference.Value);
            _this.TempCorrEnabledText = _this.TempCorrEnabled.Value ? ResWR.MainRes.Config_TempCorrOn : ResWR.MainRes.Config_TempCorrOff;

            string AppendText = "";
            if (_this.TempCorrChannelT1.Value) AppendText += ResWR.MainRes.Config_TempCorrT1 + " ";
            if (_this.TempCorrChannelT2.Value) AppendText += ResWR.MainRes.Config_TempCorrT2 + " ";
            if (_this.TempCorrChannelT3.Value) AppendText += ResWR.MainRes.Config_TempCorrT3 + " ";
            if (_this.TempCorrChannelTExt.Value) AppendText += ResWR.MainRes.Config_TempCorrTExt + " ";
            if (AppendText.Length > 0)
            {
                // Removes the trailing space left by the last appended channel name.
                AppendText = AppendText.Substring(0, AppendText.Length - 1);
                _this.TempCorrEnabledText = string.Format("{0} ({1})", _this.TempCorrEnabledText, AppendText);
            }
        }

        public string TempCorrCoefficientText { get; private set; }

        public string TempCorrReferenceText { get; private set; }

        public bool TempCorrChannelT1Allow
        {
            get { return true; }
        }

        public bool TempCorrChannelT2Allow
        {
            get { return true; }
        }

        /// <summary>
        /// Without WR14 the third channel is always allowed. On a WR14 it is allowed only if the
        /// device control and its WR14 type exist and report a rack unit. Any exception while
        /// checking gives false.
        /// </summary>
        public bool TempCorrChannelT3Allow
        {
            get
            {
                if (!bWR14) return true;
                try
                { 
                    return DeviceControl._this != null && DeviceControl._this.WR14Type != null && DeviceControl._this.WR14Type.isRack;
                }
                catch { return false; }
            }
        }

        /// <summary>
        /// Number of selected correction channels, 0 to 4, with TExt counted like the three
        /// measurement channels.
        /// </summary>
        public int TempCorrActivatedChannels
        {
            get
            {
                int res = 0;
                if (TempCorrChannelT1.Value)
                    res++;
                if (TempCorrChannelT2.Value)
                    res++;
                if (TempCorrChannelT3.Value)
                    res++;
                if (TempCorrChannelTExt.Value)
                    res++;
                return res;
            }
        }

        #endregion Temperaturkorrektur

        #region EventHandler
        #endregion

        #region SpecialConfiguration
        /// <summary>
        /// Builds the connection suffix from TypeName and the dashed serial number, changes the USB
        /// function setting, then suspends the device through WinCE.Suspend.
        /// </summary>
        public void EnableActiveSync(bool Enable)
        {
            string postfix = string.Format(@"{0}, {1}", TypeName, SerialNumberDash);
            UsbFn u = new UsbFn(Firmware.BaseBoards.ActualBoard.GetBoard, 1448 /* Peldetix */);
            u.SetActiveSyncConnection(Enable, postfix);
            WinCE.Suspend();
        }

        public bool ActiveSync
        {
            // Reads the current USB function state. Writing goes through EnableActiveSync and
            // suspends the device.
            get { return UsbFn.isActiveSyncActive(); }
            set { EnableActiveSync(value); }
        }
        #endregion

        #region Bereiche

        /// <summary>
        /// Lower user-current limit: on WR50_2 it is 2 A or 5 A depending on MinCurrentSettings2A,
        /// and on every other type 0.025 A.
        /// </summary>
        public float MinUserCurrent
        {
            get
            {
                if (Type == WRTypes.WR50_2)
                    return (MinCurrentSettings2A.Value ? 2f : 5f);
                else
                    return 0.025f;
            }
        }


        // low Terminals in Rangestufen
        public bool IsLowRange(float I)
        {
            // The sign is ignored. The threshold is 0.205 A on WR14 and 1.05 A otherwise, so 1.0 A
            // is low range on a WR50 but not on a WR14.
            return Math.Abs(I) < (bWR14 ? 0.205f : 1.05f);
        }

        // Mit der Methode LimitUserCurrent wird von einem vorgegebenem Anwenderstrom (Param für alle WR-Typen) der 
        // Wertebereich unter Beachtung des WR-Typs eingehalten. D.h. Vorzeichen bleibt bei Bedarf erhalten
        // und dieses nicht numerische Vorzeichen wird ggf. in der Form einer Multiplikation mit "-1" finaliisiert und der Rückgabe zugewiesen
        // Typabhängige Bereichsauswertung erfolgt in der inneren SWITCH-Struktur (geforderte Strom-Min-Max-Werte je Typ usw.)!
        public float LimitUserCurrent(float I)
        {
            // The clamp works on the magnitude, and the sign is put back at the end. For example,
            // WR14 with -20 gives -15, and WR100 with 0.01 gives 0.025.
            float i = Math.Abs(I);
            switch (Type)
            {
                case WRTypes.WR14:
                    i = Math.Min(15.0f, Math.Max(0.025f, i));
                    break;
                case WRTypes.WR50_12:
                    i = Math.Min(50.0f, Math.Max(0.025f, i)); 
                    break;
                case WRTypes.WR50_2:
                    // On WR50_2 anything up to 0.025 becomes 0.01. Larger values are clamped
                    // between 2 or 5 and 50, e.g. 3 gives 3 with the 2 A setting and 5 without it.
                    if (i <= 0.025)
                        i = 0.01F;
                    else
                        i = Math.Min(50, Math.Max(MinCurrentSettings2A.Value ? 2f : 5f, i));     
                    break;

                case WRTypes.WR100:
                    i = Math.Min(100.0f, Math.Max(0.025f, i)); 
                    break;

                case WRTypes.WR_ukn:
                default:
                    i = Math.Min(15.0f, Math.Max(0.025f, i));
                    break;
            }

            // WR50_2 results are always positive, so -10 there gives 10. Other types keep the sign
            // of the input.
            if (I < 0 && Type != WRTypes.WR50_2)
                return -1F * i;
            else
                return i;

        }

        private void SetDefaultCurrentRanges()
        {
        }
        #endregion

        #region WRTypName

        /// <summary>
        /// Fuegt neben den notwendigen Grenzen besonders auch die Typbezeichnung in Abhaengigkeit vom Geraetetyp zusammen.
        /// Auch Track UChannels.Num und dazugehoerige Unterstruktur UChannels.isXXXActiv auch beruecksichtigen
        /// Methode ist keine Funktion, kann mehrfach eingesetzt werden
        /// </summary>

        #region Neu für InsulationTestFrame
        private WRTypes _Type;        //erg寕zt um Typ nicht bei jeder Setter Abfrage neu einlesen zu mssen!
        #endregion Neu

        /// <summary>
        /// Setting Type recomputes TypeName, TypeNameChannels, Format and the current ranges. It
        /// does not write the stored _WRType entry. UChannels must already exist, which
        /// LoadConfiguration ensures, because the names use UChannels.Num.
        /// </summary>
        public WRTypes Type
        {
            get { return _Type; }
            set
            {
                _Type = value;

                // Types not handled by the switch keep these placeholder names.
                TypeName = @"WR_xx";             //Standard factory Initialisierung
                TypeNameChannels = @"WR_xx";
                switch (Type)
                {
                    case WRTypes.WR50_12:        //WR50 mit 12A Max.Strom (gilt auch für MR100)
                        // The DranoniaMR50 setting replaces the WR50 prefix with RM50. For
                        // example, WR50_12 with 3 channels gives "WR50-13", or "RM50-13" with that
                        // setting.
                        if (bDranoniaMR50)
                        {
                            TypeName = @"RM50";
                            TypeNameChannels = string.Format(@"RM50-1{0}", UChannels.Num);
                        }
                        else
                        {
                            TypeName = @"WR50-12";
                            TypeNameChannels = string.Format(@"WR50-1{0}", UChannels.Num);
                        }
                        break;

                    case WRTypes.WR50_2:        //WR50 mit 2A Max.Strom
                        if (bDranoniaMR50)
                        {
                            TypeName = @"RM50";
                            TypeNameChannels = string.Format(@"RM50-{0}", UChannels.Num);
                        }
                        else
                        {
                            TypeName = @"WR50-2";
                            TypeNameChannels = string.Format(@"WR50-2", UChannels.Num);
                        }
                        break;

                    case WRTypes.WR14:
                        // For WR14 the name comes from the device control's detected WR14 type, so
                        // the device control must already be available.
                        TypeName = DevControl.DeviceControl.GetInstance().WR14Type.Name;
                        TypeNameChannels = string.Format(@"{0}", TypeName, UChannels.Num);
                        break;

                    case WRTypes.WR100:
                        TypeName = @"WR100";
                        TypeNameChannels = string.Format(@"WR100-1{0}", UChannels.Num);
                        break;
                }

                // The display format depends only on whether the type is WR14.
                Format = DataAdapter.Format.FormatWR.FormatWRxx(bWR14);         //damit es das markierte Anzeigeformat WR50 stimmt

                //Grenzen neu eintragen mit Betra ber"cksichtigung!
                LoadConfigRanges();

            }
        }

        #endregion WRTypName

        #region OLD ChasisConfig/MUX

        /// <summary>
        /// With profiles on, this returns the stored measurement configuration. With profiles off,
        /// it returns the fixed 1, 2, 3 order, regardless of what the stored entry holds.
        /// </summary>
        public CfgInt32Arr WRMeasConfig1
        {
            get { return ProfilesOn.Value ? _WRMeasConfig1 : _WRNoProfil; }
        }

        #region MUX (Adapterbelegung)
        /// <summary>
        /// Name der Terminals, also die eintragenen WRMuxLabels im Config
        /// (C2 Relais)
        /// </summary>
        /// <param name="Kanal"></param>
        /// <param name="Terminal"></param>
        /// <returns></returns>
        public string TerminalName(DataAdapter.DataAdapter.WS ws, int Terminal)
        {
            // Only Primary, Secondary and Tertiary have label sets. The numeric value of ws minus
            // one selects WRMuxLabels1..3, and Terminal indexes into that set.
            try
            {
                switch (ws)
                {
                    case DataAdapter.DataAdapter.WS.Primary:
                    case DataAdapter.DataAdapter.WS.Secondary:
                    case DataAdapter.DataAdapter.WS.Tertiary:
                        return WRMuxLabels[(int)ws - 1].Value[Terminal];
                }
            }
            catch { }
            // Reached for any other ws value, or when an index is out of range, so the terminal
            // number itself becomes the name.
            return Terminal.ToString();
        }

        /// <summary>
        /// Name der Terminals aus Relaiscode X X X X (0..3), also die Namen der Klemmen
        /// </summary>
        /// <param name="Kanal"></param>
        /// <param name="Terminal"></param>
        /// <returns></returns>
        public string TerminalName(DataAdapter.DataAdapter.WS ws, string RelCode)
        {
            // Each digit 0..3 in the relay code is replaced by its terminal label, and all other
            // characters are copied. For example, if ws selects WRMuxLabels1 with its defaults,
            // "1-2" becomes "H1-H2".
            StringBuilder r = new StringBuilder();
            foreach (char c in RelCode)
                switch (c)
                {
                    case '0':
                    case '1':
                    case '2':
                    case '3':
                        r.Append(TerminalName(ws, c - '0'));
                        break;
                    default:
                        r.Append(c);
                        break;
                }
            return r.ToString();
        }
        #endregion MUX (Adaperbelegung)

        char[] muxletters = { 'a', 'b', 'c', 'd' };


        /// <summary>
        /// True when the mux configuration string contains a, b, c or d in either case. The default
        /// "xxx" gives false.
        /// </summary>
        public bool isMuxinConfigString
        {
            get { return MuxConfigString.Value.ToLower().IndexOfAny(muxletters) != -1; }
        }
        #endregion

        #region Gerätetyp

        public string TypeName { get; private set; }

        public string TypeNameChannels { get; private set; }


        /// <summary>
        /// True for WR100 and WR14 as well as WR50_12.
        /// </summary>
        public bool bWR50_12 { get { return Type == WRTypes.WR50_12 || Type == WRTypes.WR100 || Type == WRTypes.WR14; } }
        public bool bWR14 { get { return Type == WRTypes.WR14; } }

        public bool bDranoniaMR50
        {
            get { return DranoniaMR50.Value; }
            set { DranoniaMR50.Value = value; }
        }
        public bool PDU_KompB { get; set; }
        #endregion

        #region HRT Options
        /// <summary>
        /// Only ExtendedEditable reads as true. Writing false stores DisplayDetailed, so any other
        /// stored option value is replaced on the next write.
        /// </summary>
        public bool HRT_Extended_Edit
        {
            get { return _HRTExtendedEdit.Value == (int)eHRTTestOptions.ExtendedEditable; }
            set
            {
                if (value)
                    _HRTExtendedEdit.Value = (int)eHRTTestOptions.ExtendedEditable;
                else
                    _HRTExtendedEdit.Value = (int)eHRTTestOptions.DisplayDetailed;
            }
        }

        #endregion

        public Color VistaButtonForeColorDisabled
        {
            get { return Color.DarkGray; }
        }

        /// <summary>
        /// SD/USB-Speichay liegt an
        /// </summary>
        public bool DiskUSBAvaiable
        {
            get { return _DevNot.FlagKeyAvaiable; }
        }

        /// <summary>
        /// SD-Speichay liegt an (nicht privat)
        /// </summary>
        public bool DiskSDAvaiable
        {
            get { return _DevNot.FlagSDCardAvaiable; }
        }

        public Profil.DataAdapters.DataAdapterMeasurement CurrentTransformer
        {
            get { return Profil.DataAdapters.DataAdapterMeasurement.GetInstance; }
        }

        public cUChannels UChannels;

        /// <summary>
        /// Restores UserCurrent to its default and then re-applies the per-type ranges, so the
        /// defaults and limits of the current Type are in force afterwards.
        /// </summary>
        public override void ResetValuesApp()
        {
            UserCurrent.SetDefault();
            LoadConfigRanges();
        }

        [Obsolete(@"Nicht für WRxx", true)]
        public DataAdapter.TrafoProfilStructure.TRHeaderRow CurrentMeasurement
        {
            get
            {
                // The first measurement of the current transformer. Any failure, such as an empty
                // result, gives null.
                try
                { return CurrentTransformer.GetMeasurementsTR()[0]; }
                catch { return null; }
            }
        }
        public dsOperator.OperatorRow Operator
        {
            get { return Setup.OperatorName; }
        }

        public DateTime NoProfilLastResultDate
        {
            // Stored as whole days since the DateTime tick origin. A value of 2.5 days in ticks is
            // saved as 2, so the time of day is dropped. Reading multiplies back as a long so the
            // tick count does not overflow Int32.
            get { return new DateTime((long)(_NoProfilLastResultDate.Value * FactorDaysTick)); }
            set { _NoProfilLastResultDate.Value = (int)(value.Ticks / FactorDaysTick); }
        }

        public DataAdapter.Format.FormatWR Format { get; private set; }

        public string DeviceName
        {
            get { return TypeNameChannels; }
        }

        public override string GetLogFileName
        {
            get { return Path.Combine(Firmware.BaseBoards.ActualBoard.GetBoard.PathFirmware, @"WRxx.log"); }
        }

        private Library.TR.Devices.IDevice _TRDevice;
        /// <summary>
        /// Das TR-Gerät für Profile und Druck: der WR hat keine TR-Karte, es gilt das Gerät für
        /// unbekannte Typen.
        /// </summary>
        public Library.TR.Devices.IDevice TRDevice
        {
            get
            {
                // Created on first access and then reused.
                if (_TRDevice == null) _TRDevice = new Library.TR.Devices.TRUnkn();
                return _TRDevice;
            }
        }

        public bool DebugHostTrace { get; set; }

        /// <summary>
        /// Alle Einträge auf ihre Standardwerte, dann die Werte der Anwendung.
        /// </summary>
        public void ResetValues()
        {
            // SetDefaults comes first so that ResetValuesApp can then set the type-dependent
            // current defaults and ranges.
            SetDefaults();
            ResetValuesApp();
        }

        /// <summary>
        /// Meldet allen Empfängern jede Einstellung neu.
        /// </summary>
        public void FireAllOnChange()
        {
            // Walks every group in ArrConfig, so each entry of both registration arrays raises its
            // change notification again.
            foreach (Cfg[] group in ArrConfig)
                foreach (Cfg cfg in group)
                    cfg.FireOnChange();
        }

        /// <summary>
        /// Die neuen Farben sichern und anzeigen lassen.
        /// </summary>
        public void SetNewColor()
        {
            // Saves before raising OnColorChange, so handlers read the colours that were just
            // stored.
            Save();
            if (OnColorChange != null) OnColorChange();
        }

        public bool SimpleMode { get; set; }

        bool _SimulationActive;
        /// <summary>
        /// Both the runtime flag and the stored Simulation setting must be true. The setter stores
        /// the AND as well, so setting true while Simulation is off keeps the flag false even if
        /// Simulation is turned on later.
        /// </summary>
        public bool SimulationActive
        {
            get { return _SimulationActive & Simulation.Value; }
            set { _SimulationActive = value & Simulation.Value; }
        }

        public override Version GetApplicationVersion
        {
            get
            {
                // Version of the running firmware assembly. MakesVersionUpdates compares it with
                // the stored LastVersion.
                return Assembly
                    .GetExecutingAssembly()
                    .GetName()
                    .Version;
            }

        }

        /// <summary>
        /// Deletes three settings files at fixed flash-disk paths each time OnLoad runs.
        /// </summary>
        private void CheckForOldConfigurations()
        {
            //Alte Config löschen
            Library.CE.FileSystem.FileDelete(@"\FFSDISK\WR50_FIRMWARE\Settings.User.config");
            Library.CE.FileSystem.FileDelete(@"\FFSDISK\WR50_FIRMWARE\Settings.config");
            Library.CE.FileSystem.FileDelete(@"\FFSDISK\WR50_FIRMWARE\CONFIG\Settings.User.config");
        }





        protected override void SafeConfiguration()
        {
        }

        #region Multilanguage & Languages
        private LanguageDefinition[] _languages;
        /// <summary>
        /// Builds the list once and caches it, so later calls return the same array. Each candidate
        /// is passed to CheckCultureAvailable together with the list it may be added to.
        /// </summary>
        public override LanguageDefinition[] GetAvailableLanguages()
        {
            if (_languages == null)
            {
                List<LanguageDefinition> languages = new List<LanguageDefinition>();
                CheckCultureAvailable("Deutsch", "de", 2055, languages);

                CheckCultureAvailable("English", LANGUAGE_DEFAULT_CULTURE, LANGUAGE_DEFAULT_LCID, languages);
                CheckCultureAvailable("Français", "fr", 1036, languages);

                // The Turkish entry is tried first with the en-bz culture. The tr culture is
                // checked only when that first check returns false.
                if (!CheckCultureAvailable("Turkish", "en-bz", 10249, languages))
                    CheckCultureAvailable("Turkish", "tr", 10249, languages);


                CheckCultureAvailable("Italiano", "it", 1040, languages);
                CheckCultureAvailable("Español", "es", 3082, languages);
                CheckCultureAvailable("Russian", "ru", 1049, languages);

                _languages = languages.ToArray();
            }
            return _languages;
        }
        #endregion



        /// <summary>
        /// Holds the temperature-correction reference temperature in the active profile, not in a
        /// settings entry. The measurement adapter's profile is used when profiles are on, and the
        /// profile-less adapter's profile otherwise.
        /// </summary>
        public class TempRef
        {
            Config _cfg;


            public TempRef(Config cfg)
            {
                _cfg = cfg;
            }

            public float Value
            {
                get
                {
                    if (_cfg.ProfilesOn.Value)
                        return Profil.DataAdapters.DataAdapterMeasurement.GetInstance.Profil.WRTCRef;
                    else
                        return Profil.DataAdapters.DataAdapterProfileLess.GetInstance.Profil.WRTCRef;

                }
                // Writes the value into the selected profile and saves that profile at once, then
                // refreshes the display texts so TempCorrReferenceText shows the new value.
                set
                {

                    if (_cfg.ProfilesOn.Value)
                    {
                        Profil.DataAdapters.DataAdapterMeasurement.GetInstance.Profil.WRTCRef = value;
                        Profil.DataAdapters.DataAdapterMeasurement.GetInstance.SaveProfil();
                    }
                    else
                    {
                        Profil.DataAdapters.DataAdapterProfileLess.GetInstance.Profil.WRTCRef = value;
                        Profil.DataAdapters.DataAdapterProfileLess.GetInstance.SaveProfil();
                    }
                    UpdateTempVars();
                }
            }

            public override string ToString()
            {
                return Value.ToString();
            }
        }

        /// <summary>
        /// Stored as an int in _WRType. WR_ukn (0) is the state LoadConfiguration treats as "type
        /// not yet known".
        /// </summary>
        public enum WRTypes
        {
             WR_ukn = 0,
             WR50_2 = 1,
             WR50_12 = 2,
             WR100 = 3,
             WR14 = 4,
        }

        /// <summary>
        /// Kandidat für WRXX.Kernel
        /// </summary>
        public class cUChannels
        {
            /// <summary>
            /// A count outside 1..3 falls back to 2. The flags then follow the count, e.g. N = 2
            /// sets channels 1 and 2 active and channel 3 inactive.
            /// </summary>
            public cUChannels(int N)
            {
                if (N < 1 || N > 3)
                    N = 2;

                Num = N;
                isCh1Act = N >= 1;
                isCh2Act = N >= 2;
                isCh3Act = N >= 3;
            }

            #region Properties

            /// <summary>
            /// Anzahl der aktivierter bzw. verwendeter Kanï¿½le 1,2 oder 3
            /// </summary>
            public int Num { get; private set; }

            public bool isCh1Act { get; private set; }

            public bool isCh2Act { get; private set; }
       
            public bool isCh3Act { get; private set; }
            #endregion

        }
    }
}
