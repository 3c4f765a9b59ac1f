/*
 * Holds the device's persisted application settings as typed setting objects, in a single lazily
 * created instance. The private constructor creates each setting with the key it is stored under
 * and its default. It then registers the settings in the base class lists ArrConfig and
 * ArrConfigWithDefault, which drive the default reset and ListParameter. GetInstance creates the
 * config folder, builds and loads the instance, and applies defaults when the config file is
 * absent. It then reconciles the oil correction state and publishes the instance to both the base
 * static _config and _this. The remaining properties read through DeviceControl and the
 * measurement data adapter singleton, and some of them create data rows on first access.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Peldetix.Library.CE.DeviceManage;
using Peldetix.Library.CE.Settings;
using Peldetix.Library.CTD;

namespace Peldetix.Firmware
{
    /// <summary>
    /// Application configuration of the device
    /// </summary>
    public class Config : Peldetix.Library.CE.Settings.Config
    {
        /// <summary>
        /// Besides bounding voltages, this value is one entry of the VoltSweepValues0b default
        /// list, between 7500 and 12000.
        /// </summary>
        public const float MaxVoltagekV = 10000f;
        public const int MaxTotalTapPosition = 500;

        /// <summary>
        /// Each Cfg field is bound in the constructor to a key string, and several keys differ from
        /// the field names (this one uses "AskOperatorPowerUp"). Renaming a field leaves stored
        /// data alone, but editing a key string changes which stored entry the setting binds to.
        /// </summary>
        public CfgBool AskOperatorPowerOn;
        public CfgBool ShowStartupWarning;
        public CfgInt32 SnapScreen;
        /// <summary>
        /// Stored as an int with bounds 0 to 2; bShow_PF is true only for DisplayMode.PF, so tand
        /// and any other value count as tan delta.
        /// </summary>
        public CfgDisplayMode ShowPowerFactor;
        public CfgBool ShowTand_Percent;
        public CfgBool ShowSeriesValue;
        public CfgBool NoSingleAutoStore;
        /// <summary>
        /// Kept as an int rather than a bool; bShow_QualAssist treats any value above 0 as on, and
        /// the default is 1.
        /// </summary>
        public CfgInt32 ShowQualityAssistant;
        public CfgBool Simulation;
        /// <summary>
        /// Text form of the current test frequency (default "50 Hz"), stored beside an int array
        /// for the sweep case, which starts empty.
        /// </summary>
        public CfgString ActualTestFreq;
        public CfgInt32Arr ActualTestFreqSweep;
        public CfgString ActualTestVolt;
        public CfgInt32Arr ActualTestVoltSweep;
        public CfgInt32 ActualTestMode;
        public CfgString UserVolts;
        public CfgString UserFreqs;
        public CfgBool NoVoltageAdjust;
        public CfgString ActualCaption;
        public CfgBool ShowOilCorrection;
        public CfgBool ShowLengthCorrection;
        public CfgInt32 LenCorrType;
        public CfgFloat LenCorrLengthDUT;
        public CfgBool OilCorrectionActive;
        public CfgString OilCorrectionTableName;
        public CfgBool LastCapoDetect12;
        /// <summary>
        /// Created with bounds 0 and 9, next to the voltage sweep lists below (0a, 0b and 1 to 9);
        /// how an index maps to a list is not decided here.
        /// </summary>
        public CfgInt32 VoltSweepSelect;
        public CfgFloatDynArr VoltSweepValues0a;
        public CfgFloatDynArr VoltSweepValues0b;
        public CfgFloatDynArr VoltSweepValues1;
        public CfgFloatDynArr VoltSweepValues2;
        public CfgFloatDynArr VoltSweepValues3;
        public CfgFloatDynArr VoltSweepValues4;
        public CfgFloatDynArr VoltSweepValues5;
        public CfgFloatDynArr VoltSweepValues6;
        public CfgFloatDynArr VoltSweepValues7;
        public CfgFloatDynArr VoltSweepValues8;
        public CfgFloatDynArr VoltSweepValues9;
        public CfgInt32 FreqSweepSelect;
        public CfgFloatDynArr FreqSweepValues0a;
        public CfgFloatDynArr FreqSweepValues1a;
        public CfgFloatDynArr FreqSweepValues2;
        public CfgFloatDynArr FreqSweepValues3;
        public CfgFloatDynArr FreqSweepValues4;
        public CfgFloatDynArr FreqSweepValues5;
        public CfgFloatDynArr FreqSweepValues6;
        public CfgFloatDynArr FreqSweepValues7;
        public CfgFloatDynArr FreqSweepValues8;
        public CfgFloatDynArr FreqSweepValues9;
        public CfgInt32 ModeSweepSelect;
        public CfgString ModeSweepValues0;
        public CfgString ModeSweepValues1;
        public CfgString ModeSweepValues2;
        public CfgString ModeSweepValues3;
        public CfgString ModeSweepValues4;
        public CfgString ModeSweepValues5;
        public CfgString ModeSweepValues6;
        public CfgString ModeSweepValues7;
        public CfgString ModeSweepValues8;
        public CfgString ModeSweepValues9;
        public CfgInt32 InterferenceSuppresion;
        /// <summary>
        /// Plain bool rather than a Cfg, so it is not in the registered list and is neither reset
        /// to defaults nor listed by ListParameter.
        /// </summary>
        public bool bShow_inductive;
        public CfgBool AutoPrintResults;
        public CfgBool RotateDisplay;
        public CfgString CSVSep;
        /// <summary>
        /// Private because the public Standard property exposes it as the DataAdapter.Standards
        /// enum by casting the stored int.
        /// </summary>
        private CfgInt32 _Standard;
        public CfgInt32 ExtraAverageTime;
        public CfgFloat LineFreq;

        /// <summary>
        /// Exposed as CAPOTypes.eTypes through SimulationDevice; the stored int is cast in both
        /// directions without range checks.
        /// </summary>
        private CfgInt32 _SimulationDevice;
        /// <summary>
        /// Volatile so that threads doing the unlocked null check in GetInstance see a fully
        /// constructed instance once the reference is set.
        /// </summary>
        private static volatile Config _this;
        private CEDeviceNotificator _DevNot;
        public OilCorrection OilCorrection;
        /// <summary>
        /// Cache filled on the first GetAvailableLanguages call and reused afterwards.
        /// </summary>
        private LanguageDefinition[] _languages;

        /// <summary>
        /// Zero-length array shared as the default for voltage lists 1 to 9, so those lists start
        /// empty unless a value has been stored.
        /// </summary>
        public static readonly float[] VoltSweepValues = new float[0];
        public static readonly float[] FreqSweepValues = new float[0];
        /// <summary>
        /// Lock object that serialises the first construction in GetInstance.
        /// </summary>
        private static object Mutex = new object();

        /// <summary>
        /// Looks the entry up again on each access from the current LenCorrType value, so a changed
        /// setting takes effect without any refresh.
        /// </summary>
        public Peldetix.Library.CTD.LengthCorrection.LengthCorrection.LenCorrItem LenCorrection
        {
            get
            {
                return Peldetix.Library.CTD.LengthCorrection.LengthCorrection.GetLenCorrection(LenCorrType.Value);
            }
        }

        public bool bShow_PF
        {
            get { return ShowPowerFactor.Value == DisplayMode.PF; }
        }

        public bool bShow_QualAssist
        {
            get { return ShowQualityAssistant.Value > 0; }
        }

        /// <summary>
        /// Private so that instances come only from GetInstance, which also loads the stored values
        /// and applies defaults.
        /// </summary>
        private Config()
        {
            AskOperatorPowerOn = new CfgBool("AskOperatorPowerUp");
            ShowStartupWarning = new CfgBool("StartUpWaring", false);
            SnapScreen = new CfgInt32("SnapScreen");
            ShowPowerFactor = new CfgDisplayMode("ShowPowerFactor", DisplayMode.tand);
            ShowTand_Percent = new CfgBool("ShowTandPercent", false);
            ShowSeriesValue = new CfgBool("ShowSeriesValue", false);
            NoSingleAutoStore = new CfgBool("NoSingleAutoStore", false);
            ShowQualityAssistant = new CfgInt32("QualityAssistant", 1);
            Simulation = new CfgBool("Simulation", false);
            ActualTestFreq = new CfgString("ActualTestFreq", "50 Hz");
            ActualTestFreqSweep = new CfgInt32Arr("ActualTestFreqSweep", new int[0]);
            ActualTestVolt = new CfgString("ActualTestVolt", "2000");
            ActualTestVoltSweep = new CfgInt32Arr("ActualTestVoltSweep", new int[0]);
            ActualTestMode = new CfgInt32("ActualTestMode", 0);
            UserVolts = new CfgString("UserVolts", "");
            UserFreqs = new CfgString("UserFreqs", "");
            NoVoltageAdjust = new CfgBool("NoVoltageAdjust", false);
            ActualCaption = new CfgString("ActualString", "");
            ShowOilCorrection = new CfgBool("ShowOilCorrection", false);
            ShowLengthCorrection = new CfgBool("ShowLengthCorrection", false);
            LenCorrType = new CfgInt32("LenCorrType", 0);
            LenCorrLengthDUT = new CfgFloat("LenCorrLengthDUT", 1f);
            OilCorrectionActive = new CfgBool("OilCorr", false);
            OilCorrectionTableName = new CfgString("OilCorrName", "");
            LastCapoDetect12 = new CfgBool("LastCapoDetect12", false);

            // Each selector and its preset lists are created together; only 0a and 0b have
            // built-in values, and lists 1 to 9 default to empty.
            VoltSweepSelect = new CfgInt32("VoltSweepSelect", 0, 0, 9);
            VoltSweepValues0a = new CfgFloatDynArr("VoltSweepValues0a", new float[] { 100f, 250f, 500f, 750f, 1000f, 1300f, 1700f, 2000f, 2250f, 2500f });
            VoltSweepValues0b = new CfgFloatDynArr("VoltSweepValues0b", new float[] { 100f, 250f, 500f, 1000f, 2000f, 3000f, 5000f, 7500f, MaxVoltagekV, 12000f });
            VoltSweepValues1 = new CfgFloatDynArr("VoltSweepValues1", VoltSweepValues);
            VoltSweepValues2 = new CfgFloatDynArr("VoltSweepValues2", VoltSweepValues);
            VoltSweepValues3 = new CfgFloatDynArr("VoltSweepValues3", VoltSweepValues);
            VoltSweepValues4 = new CfgFloatDynArr("VoltSweepValues4", VoltSweepValues);
            VoltSweepValues5 = new CfgFloatDynArr("VoltSweepValues5", VoltSweepValues);
            VoltSweepValues6 = new CfgFloatDynArr("VoltSweepValues6", VoltSweepValues);
            VoltSweepValues7 = new CfgFloatDynArr("VoltSweepValues7", VoltSweepValues);
            VoltSweepValues8 = new CfgFloatDynArr("VoltSweepValues8", VoltSweepValues);
            VoltSweepValues9 = new CfgFloatDynArr("VoltSweepValues9", VoltSweepValues);

            FreqSweepSelect = new CfgInt32("FreqSweepSelect", 0, 0, 9);
            // Built-in frequency presets: 0a holds 10 steps from 11 to 400, and 1a holds 17 finer
            // steps over the same span.
            FreqSweepValues0a = new CfgFloatDynArr("FreqSweepValues0a", new float[] { 11f, 17f, 27f, 41f, 51f, 61f, 97f, 155f, 249f, 400f });
            FreqSweepValues1a = new CfgFloatDynArr("FreqSweepValues1a", new float[] { 11f, 13f, 17f, 21f, 27f, 34f, 44f, 51f, 61f, 72f, 91f, 117f, 150f, 191f, 245f, 313f, 400f });
            FreqSweepValues2 = new CfgFloatDynArr("FreqSweepValues2", FreqSweepValues);
            FreqSweepValues3 = new CfgFloatDynArr("FreqSweepValues3", FreqSweepValues);
            FreqSweepValues4 = new CfgFloatDynArr("FreqSweepValues4", FreqSweepValues);
            FreqSweepValues5 = new CfgFloatDynArr("FreqSweepValues5", FreqSweepValues);
            FreqSweepValues6 = new CfgFloatDynArr("FreqSweepValues6", FreqSweepValues);
            FreqSweepValues7 = new CfgFloatDynArr("FreqSweepValues7", FreqSweepValues);
            FreqSweepValues8 = new CfgFloatDynArr("FreqSweepValues8", FreqSweepValues);
            FreqSweepValues9 = new CfgFloatDynArr("FreqSweepValues9", FreqSweepValues);

            ModeSweepSelect = new CfgInt32("ModeSweepSelect", 0, 0, 9);
            // Mode sequence held as one semicolon-separated string; the other mode slots are
            // created with a key only.
            ModeSweepValues0 = new CfgString("ModeSweepValues0", "USTA;USTB;USTB;USTA");
            ModeSweepValues1 = new CfgString("ModeSweepValues1");
            ModeSweepValues2 = new CfgString("ModeSweepValues2");
            ModeSweepValues3 = new CfgString("ModeSweepValues3");
            ModeSweepValues4 = new CfgString("ModeSweepValues4");
            ModeSweepValues5 = new CfgString("ModeSweepValues5");
            ModeSweepValues6 = new CfgString("ModeSweepValues6");
            ModeSweepValues7 = new CfgString("ModeSweepValues7");
            ModeSweepValues8 = new CfgString("ModeSweepValues8");
            ModeSweepValues9 = new CfgString("ModeSweepValues9");

            // Bounds are 0 to 2; the key string is spelled differently from the field name and
            // must stay as it is to match stored data.
            InterferenceSuppresion = new CfgInt32("InterferenceSuppersion", 0, 0, 2);
            AutoPrintResults = new CfgBool("AutoPrintResults", false);
            RotateDisplay = new CfgBool("RotateDisplay", false);
            CSVSep = new CfgString("CSVSep", ";");
            // Defaults to IEC; the value is stored as an int and read back as an enum through
            // Standard.
            _Standard = new CfgInt32("Standard", (int)Peldetix.DataAdapter.DataAdapter.Standards.IEC);
            // 0: normale Mittelung, 1: verlängert (Service-Code)
            ExtraAverageTime = new CfgInt32("ExtraAverageTime", 0);
            // Netzfrequenz der Störunterdrückung
            LineFreq = new CfgFloat("LineFreq", 50f);
            // Default 1, which SimulationDevice casts to CAPOTypes.eTypes.
            _SimulationDevice = new CfgInt32("SimulationDevice", 1);
            OilCorrection = new OilCorrection();
            _DevNot = CEDeviceNotificator.GetInstance();

            // Every Cfg field declared above appears in this array. A new setting must be added
            // here too, or GetInstance skips it when applying defaults and ListParameter leaves it
            // out.
            Cfg[] items = new Cfg[]
            {
                AskOperatorPowerOn, SnapScreen, Simulation, _SimulationDevice, ActualTestFreq, ActualTestVolt,
                ActualTestMode, ActualTestFreqSweep, ActualTestVoltSweep, ActualCaption, UserVolts, UserFreqs,
                NoVoltageAdjust, OilCorrectionActive, OilCorrectionTableName, ShowStartupWarning, ShowPowerFactor,
                ShowQualityAssistant, ShowOilCorrection, ShowSeriesValue, LastCapoDetect12,
                VoltSweepSelect, VoltSweepValues0a, VoltSweepValues0b, VoltSweepValues1, VoltSweepValues2,
                VoltSweepValues3, VoltSweepValues4, VoltSweepValues5, VoltSweepValues6, VoltSweepValues7,
                VoltSweepValues8, VoltSweepValues9,
                FreqSweepSelect, FreqSweepValues0a, FreqSweepValues1a, FreqSweepValues2, FreqSweepValues3,
                FreqSweepValues4, FreqSweepValues5, FreqSweepValues6, FreqSweepValues7, FreqSweepValues8,
                FreqSweepValues9,
                ModeSweepSelect, ModeSweepValues0, ModeSweepValues1, ModeSweepValues2, ModeSweepValues3,
                ModeSweepValues4, ModeSweepValues5, ModeSweepValues6, ModeSweepValues7, ModeSweepValues8,
                ModeSweepValues9,
                ShowLengthCorrection, LenCorrType, LenCorrLengthDUT, NoSingleAutoStore, ShowTand_Percent,
                InterferenceSuppresion, AutoPrintResults, RotateDisplay, CSVSep, _Standard, ExtraAverageTime, LineFreq
            };
            // ArrConfig receives an empty group ahead of the real one, so the settings sit in its
            // second group; ArrConfigWithDefault holds only the real group.
            Cfg[] empty = new Cfg[0];
            ArrConfig.Add(empty);
            ArrConfig.Add(items);
            ArrConfigWithDefault.Add(items);

            // Sets the USB key flag from whether the board's USB key path exists at construction
            // time; DiskUSBAvaiable later reads this flag.
            _DevNot.FlagKeyAvaiable = Directory.Exists(BaseBoards.ActualBoard.GetBoard.PathUSBKey);
        }

        /// <summary>
        /// Double-checked locking: the outer check avoids taking the lock once the instance exists,
        /// and the inner check stops two racing callers from both constructing it.
        /// </summary>
        public static Config GetInstance
        {
            get
            {
                if (_this == null)
                {
                    lock (Mutex)
                    {
                        if (_this == null)
                        {
                            // A failure to create the config folder only shows a message box;
                            // construction and loading still go ahead.
                            if (!Peldetix.Library.CE.FileSystem.CheckAndCreateTransformerFolder(BaseBoards.ActualBoard.GetBoard.PathConfig))
                            {
                                Peldetix.Library.CE.Forms.MessageBox1.Show(string.Format("Can not create {0}", BaseBoards.ActualBoard.GetBoard.PathConfig));
                            }

                            Config config = new Config();
                            // Load runs before the file check. When no config file exists yet, the
                            // loop below resets every registered setting to its default.
                            config.Load();

                            if (!File.Exists(config.CONFIG_FILE))
                            {
                                foreach (Cfg[] group in config.ArrConfigWithDefault)
                                {
                                    foreach (Cfg item in group)
                                    {
                                        item.SetDefault();
                                    }
                                }
                            }

                            // With oil correction shown, the named table is looked up only when
                            // correction is active, and an empty name is passed otherwise. With it
                            // hidden, correction is forced off and the table cleared.
                            if (config.ShowOilCorrection.Value)
                            {
                                config.OilCorrection.FindTable(config.OilCorrectionActive.Value ? config.OilCorrectionTableName.Value : "");
                            }
                            else
                            {
                                config.OilCorrectionActive.Value = false;
                                config.OilCorrection.ActualTable = null;
                                // Fired after both the flag and the table are cleared, so a change
                                // handler sees both updates.
                                config.OilCorrectionActive.FireOnChange();
                            }

                            // The base class static is set before _this, so any thread that passes
                            // the unlocked check also finds the base _config in place.
                            Peldetix.Library.CE.Settings.Config._config = config;
                            _this = config;
                        }
                    }
                }
                return _this;
            }
        }

        public bool DiskUSBAvaiable
        {
            get { return _DevNot.FlagKeyAvaiable; }
        }

        public bool DiskSDAvaiable
        {
            get { return _DevNot.FlagSDCardAvaiable; }
        }

        /// <summary>
        /// Copies the COM port assignments from the current board and applies the loaded Culture to
        /// the main resources and to DataAdapter.
        /// </summary>
        protected override void OnLoad()
        {
            BaseBoards.IBoard board = BaseBoards.ActualBoard.GetBoard;
            ComPortDevice = board.ComPortDevice;
            ComPortPC = board.ComPortPC;
            ComPortPrinter = board.ComPortPrinter;
            ComPortUSB = board.ComPortUSBSerial;
            Res.MainRes.Culture = Culture;
            Peldetix.DataAdapter.DataAdapter.Culture = Culture;
        }

        protected override void LoadConfiguration()
        {
        }

        protected override void SafeConfiguration()
        {
        }

        public override void ResetValuesApp()
        {
        }

        /// <summary>
        /// Version handling only records the running assembly version as LastVersion; no stored
        /// values are migrated.
        /// </summary>
        protected override void MakesVersionUpdates()
        {
            LastVersion = GetApplicationVersion;
        }

        /// <summary>
        /// Fixed value, not a stored setting.
        /// </summary>
        public int ComPortPCBaudrate
        {
            get { return 38400; }
        }

        public CAPOTypes.eTypes SimulationDevice
        {
            get { return (CAPOTypes.eTypes)_SimulationDevice.Value; }
            set { _SimulationDevice.Value = (int)value; }
        }

        public Capo.DataAdapters.DataAdapterMeasurement CurrentTransformer
        {
            get { return Capo.DataAdapters.DataAdapterMeasurement.GetInstance; }
        }

        /// <summary>
        /// Returns null when the measurement adapter instance is null; otherwise returns its
        /// Profil, which may itself be null.
        /// </summary>
        public Peldetix.DataAdapter.TrafoProfilStructure.ProfilesRow CurrentTransformerProfil
        {
            get
            {
                if (CurrentTransformer != null)
                {
                    return CurrentTransformer.Profil;
                }
                return null;
            }
        }

        /// <summary>
        /// Getter with a side effect: when the adapter holds no trafo check, it calls AddTrafoCheck
        /// with the current operator's first and last name and returns that result.
        /// </summary>
        public Peldetix.DataAdapter.TrafoProfilStructure.TrafoCheckRow CurrentTrafoCheck
        {
            get
            {
                Capo.DataAdapters.DataAdapterMeasurement measurement = Capo.DataAdapters.DataAdapterMeasurement.GetInstance;
                if (measurement.TrafoChecks.Length > 0)
                {
                    return measurement.TrafoChecks[0];
                }
                return measurement.AddTrafoCheck(Operator.FirstName, Operator.LastName);
            }
        }

        /// <summary>
        /// Returns the first CAPO header or creates one. Creating a header also goes through
        /// CurrentTrafoCheck, which can create a trafo check as well, and it needs DeviceControl
        /// for the serial number, device name and Cn text.
        /// </summary>
        public Peldetix.DataAdapter.TrafoProfilStructure.CAPOHeaderRow CurrentMeasurement
        {
            get
            {
                Capo.DataAdapters.DataAdapterMeasurement measurement = Capo.DataAdapters.DataAdapterMeasurement.GetInstance;
                if (measurement._structure.CAPOHeader.Count > 0)
                {
                    return measurement._structure.CAPOHeader[0];
                }
                return measurement.AddCapoHeader(CurrentTrafoCheck, SerialNumberDash, DeviceName, Cn_pF_text, "");
            }
        }

        /// <summary>
        /// The log sits under the board's disk path in a "log" subfolder, joined with a backslash
        /// separator.
        /// </summary>
        public override string GetLogFileName
        {
            get { return Path.Combine(BaseBoards.ActualBoard.GetBoard.PathDisk, "log\\CAPO.log"); }
        }

        public IDeviceControl DeviceControl { get; set; }

        /// <summary>
        /// Needs DeviceControl, its Device and Equip to be set, and Equip to be an HWFW, because
        /// nothing here guards the chain.
        /// </summary>
        public string DeviceName
        {
            get { return ((HWFW)DeviceControl.Device.Equip).Name; }
        }

        public Peldetix.Library.CTD.Devices.IDevice Device
        {
            get { return DeviceControl.Device.CapoDevice; }
        }

        public bool DebugMessages { get; set; }

        public bool SimpleMode { get; set; }

        public float Cn_pF
        {
            get { return DeviceControl.Device.Equip.Cn_pF; }
        }

        /// <summary>
        /// Two decimals in the current culture; for example, a Cn_pF of 1000.456 gives
        /// "Cn=1000.46pF" where the decimal separator is a point.
        /// </summary>
        public string Cn_pF_text
        {
            get { return string.Format("Cn={0:F2}pF", Cn_pF); }
        }

        /// <summary>
        /// Config file "capo.cfg" in the board's config path, the folder that GetInstance tries to
        /// create before loading.
        /// </summary>
        protected override string CONFIG_FILE
        {
            get { return Path.Combine(BaseBoards.ActualBoard.GetBoard.PathConfig, "capo.cfg"); }
        }

        protected override string CONFIG_GROUP
        {
            get { return "CAPO"; }
        }

        /// <summary>
        /// Unlike iSerialNumber, this getter has no null checks and requires a connected HWFW
        /// device.
        /// </summary>
        public override string SerialNumber
        {
            get { return ((HWFW)DeviceControl.Device.Equip).strSN; }
        }

        /// <summary>
        /// Returns 0 when DeviceControl, its Device or its Equip is missing, so it can be read
        /// before a device is attached.
        /// </summary>
        public override int iSerialNumber
        {
            get
            {
                if (DeviceControl != null && DeviceControl.Device != null && DeviceControl.Device.Equip != null)
                {
                    return ((HWFW)DeviceControl.Device.Equip).iSN;
                }
                return 0;
            }
        }

        public bool DisplayVoltageRatio { get; set; }

        /// <summary>
        /// Host-Befehle mitschreiben (DebugMonitor); gilt bis zum Neustart.
        /// </summary>
        public bool DebugHostTrace { get; set; }

        /// <summary>
        /// Casts the stored int to and from DataAdapter.Standards without validating the range.
        /// </summary>
        public Peldetix.DataAdapter.DataAdapter.Standards Standard
        {
            get { return (Peldetix.DataAdapter.DataAdapter.Standards)_Standard.Value; }
            set { _Standard.Value = (int)value; }
        }

        /// <summary>
        /// Alle Einträge als "Schlüssel=Wert"-Zeilen, z. B. für den Fehlerbericht.
        /// </summary>
        public void ListParameter(System.Text.StringBuilder sb)
        {
            // Walks every ArrConfig group, including the empty first group added by the
            // constructor, and appends each setting to sb.
            foreach (Cfg[] group in ArrConfig)
                CfgColor.ListParameter(group, sb);
        }

        public override Version GetApplicationVersion
        {
            get { return Assembly.GetExecutingAssembly().GetName().Version; }
        }

        /// <summary>
        /// The list is built once and then cached in _languages. Each language is added only if
        /// CheckCultureAvailable finds its culture.
        /// </summary>
        public override LanguageDefinition[] GetAvailableLanguages()
        {
            if (_languages == null)
            {
                List<LanguageDefinition> languages = new List<LanguageDefinition>();
                CheckCultureAvailable("Deutsch", "de", 2055, languages);
                CheckCultureAvailable("English", "en", 1033, languages);
                CheckCultureAvailable("Polski", "pl", 1050, languages);
                // The "tr" culture is tried only when the "en-bz" check returns false, so Turkish
                // is added at most once.
                if (!CheckCultureAvailable("Turkish", "en-bz", 1055, languages))
                {
                    CheckCultureAvailable("Turkish", "tr", 1055, languages);
                }
                _languages = languages.ToArray();
            }
            return _languages;
        }

        public override bool IsEvalBoard
        {
            get { return false; }
        }

        public dsOperator.OperatorRow Operator
        {
            // Read from Capo.Setup on each access; CurrentTrafoCheck uses it when it creates a
            // trafo check.
            get { return Capo.Setup.OperatorName; }
        }

        /// <summary>
        /// Setting that holds the display mode (tan delta or power factor)
        /// </summary>
        public class CfgDisplayMode : CfgInt32
        {
            /// <summary>
            /// Bounds 0 to 2 are passed to the base, one more than the two values the DisplayMode
            /// enum defines.
            /// </summary>
            public CfgDisplayMode(string Name, DisplayMode Default)
                : base(Name, (int)Default, 0, 2)
            {
            }

            /// <summary>
            /// Hides the int Value of the base with the enum type; code that holds this setting as
            /// a CfgInt32 still sees the raw int.
            /// </summary>
            public new DisplayMode Value
            {
                get { return (DisplayMode)base.Value; }
                set { base.Value = (int)value; }
            }
        }

        /// <summary>
        /// The stored values 0 and 1 select tan delta or power factor display, as tested by
        /// bShow_PF.
        /// </summary>
        public enum DisplayMode
        {
            tand = 0,
            PF = 1
        }
    }
}
