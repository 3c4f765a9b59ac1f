/*
 * Keeps the firmware settings in one lazily created object built on the library Config base.
 * GetInstance waits for the board's config directory, builds the object, and calls Load. Building
 * it registers each typed Cfg entry in ArrConfig, in two groups. OnLoad copies the board's COM
 * port numbers and passes the configured culture to MainRes and DataAdapter. Other properties read
 * through to the shared measurement data adapter and to DeviceControl, so DeviceControl must be
 * set before the name, serial number or TRDevice properties are read. The language list is built
 * once and then cached.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Drawing;
using System.Linq;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Schema;
using System.Xml.Serialization;
using Microsoft.Win32;

using Peldetix.DataAdapter;

using Peldetix.Firmware.BaseBoards;
using Peldetix.Firmware.TR.DataAdapters;
using Peldetix.Firmware.TR.MeasurementData;
using Peldetix.Firmware.TR.Res;


using Peldetix.Library.CE;
using Peldetix.Library.CE.BaseBoards;
using Peldetix.Library.CE.DeviceManage;
using Peldetix.Library.CE.Settings;

using static Peldetix.Library.TR.TRTypes;
using Peldetix.Library.TR;

namespace Peldetix.Firmware.TR
{
    /// <summary>
    /// Derives from the library class of the same name, so inside this namespace Config means this
    /// class and the base has to be written fully qualified.
    /// </summary>
    public class Config : Peldetix.Library.CE.Settings.Config
    {
        #region Cfg options

        public const float MaxVoltagekV = 10000;                // kv
        public const int MaxTotalTapPosition = 500;

        /// <summary>
        /// Each Cfg field is created in the constructor under the key it is stored with. The public
        /// fields are used directly, while _SimulationDevice and _Standard are reached only through
        /// the enum-typed properties SimulationDevice and Standard.
        /// </summary>
        public CfgBool AskOperatorPowerOn;
        public CfgBool TrexSignNeg;
        public CfgBool TCOutRelaisAsWarning;
        public CfgInt32 TapStepIndex;
        public CfgInt32 SnapScreen;
        public CfgFloat MaxRatioDev;
        public CfgBool Simulation;
        public CfgBool Option250V;
        private CfgInt32 _SimulationDevice;
        public CfgFloat Rwirecomp_mohm;
        public CfgBool AutoPrintResults;
        public CfgBool CursorVisible;
        public CfgBool RotateDisplay;
        public CfgInt32 TapChangerWaitTime;
        public CfgString CSVSep;
        private CfgInt32 _Standard;
        #endregion 

        /// <summary>
        /// Werte von SnapScreen: 0 aus, 1 Bildschirmfoto als Datei auf den USB-Stick, 2 zusätzlich drucken.
        /// </summary>
        public enum eSnapShot
        {
            None = 0,
            File = 1,
            Printer = 2
        }

        /// <summary>
        /// The single instance, created only inside GetInstance while Mutex is held.
        /// </summary>
        private static Config _this;
        private CEDeviceNotificator _DevNot;
        private LanguageDefinition[] _languages;

        private static Object Mutex = new Object();

        /// <summary>
        /// Private, so instances come only from GetInstance. The string given to each Cfg
        /// constructor is its key, and several keys differ from the field names: AskOperatorPowerOn
        /// is stored as AskOperatorPowerUp, TrexSignNeg as TResSign and Rwirecomp_mohm as
        /// Rwire_mOhm. Look entries up by key.
        /// </summary>
        private Config()
        {
            AskOperatorPowerOn=new Peldetix.Library.CE.Settings.CfgBool("AskOperatorPowerUp");
            TrexSignNeg = new Peldetix.Library.CE.Settings.CfgBool("TResSign");
            TCOutRelaisAsWarning = new CfgBool("TCOutRelaisWarning");
            TapStepIndex = new Peldetix.Library.CE.Settings.CfgInt32("TapStepIndex");
            SnapScreen = new Peldetix.Library.CE.Settings.CfgInt32("SnapScreen");
            MaxRatioDev = new Peldetix.Library.CE.Settings.CfgFloat("MaxRatioDev", 0.5f, 0f, 5f);
            Simulation = new Peldetix.Library.CE.Settings.CfgBool("Simulation", false);
            Option250V = new Peldetix.Library.CE.Settings.CfgBool("Option250V", false);
            _SimulationDevice = new CfgInt32("SimulationDevice", 2);
            Rwirecomp_mohm = new Peldetix.Library.CE.Settings.CfgFloat("Rwire_mOhm", 70f);
            AutoPrintResults = new CfgBool("AutoPrintResults", false);
            CursorVisible = new CfgBool("CursorVisible", false);
            RotateDisplay = new CfgBool("RotateDisplay", false);
            TapChangerWaitTime = new CfgInt32("TapChangerWaitTime", 10);
            CSVSep = new CfgString("CSVSep", ";");
            _Standard = new CfgInt32("Standard", (int)Peldetix.DataAdapter.DataAdapter.Standards.IEC);
            // Cached notifier whose flags back DiskUSBAvaiable and DiskSDAvaiable.
            _DevNot = CEDeviceNotificator.GetInstance();
            
            //
            //  defaults will be saved !!!
            //

            Cfg[] arrCfgWithDefaultSave = new Cfg[]
            {
                AskOperatorPowerOn, 
                TrexSignNeg, 
                TapStepIndex, 
                SnapScreen,
                MaxRatioDev,
                Simulation,
                _SimulationDevice,
                TCOutRelaisAsWarning
            };

            Cfg[] arrCfgWithoutDefaultSave = new Cfg[]
            {
                Option250V,
                Rwirecomp_mohm,
                AutoPrintResults,
                CursorVisible,
                RotateDisplay,
                TapChangerWaitTime,
                CSVSep,
                _Standard
            };
            
            // Both groups go into ArrConfig, which ListParameter walks in this order,
            // without-default group first. Only the first-declared group is also added to
            // ArrConfigWithDefault.
            ArrConfig.Add(arrCfgWithoutDefaultSave);
            ArrConfig.Add(arrCfgWithDefaultSave);
            
            ArrConfigWithDefault.Add(arrCfgWithDefaultSave);
        }

        public static Config GetInstance
        {
            get
            {
                // The lock makes the check and the creation run once even if several threads ask
                // at the same time. Later calls just return the cached object.
                lock (Mutex)
                {
                    if (_this == null)
                    {
                        int loops = 0;
                        
                        // Polls every 10 ms for the board's config directory, which also holds
                        // Firmware.cfg. On the two named CPU types it also tries to create the
                        // folder on each pass.
                        while (!Directory.Exists(ActualBoard.GetBoard.PathConfig))
                        {
                            if (ColibriT20.isCpuT20 || ColibriiMX6.isCpuT20iMX6)
                            {
                                FileSystem.CheckAndCreateTransformerFolder(ActualBoard.GetBoard.PathConfig);
                            }
                            System.Threading.Thread.Sleep(10);
                            loops++;
                            // The loop gives up after 1001 sleeps of 10 ms, about ten seconds or
                            // more. It then shows the message, and construction and loading go
                            // ahead anyway.
                            if (loops > 1000)
                            {
                                Peldetix.Library.CE.Forms.MessageBox1.Show("SD Card not found");
                                break;
                            }
                        }
                        // The object is loaded before it is stored in _config and handed out.
                        _this = new Config();
                        _this.Load();
                        _config = _this;

                        // A loaded value of exactly 0.07F is replaced through SetDefault, while
                        // any other value, 70 included, is kept. The constructor passes 70f for
                        // this entry. The check runs only when the instance is first built.
                        if (_this.Rwirecomp_mohm.Value == 0.07F)
                        {
                            _this.Rwirecomp_mohm.SetDefault();
                        }
                    }
                }
                return _this;
            }
        }

        public bool DiskUSBAvaiable
        {
            get{ return _DevNot.FlagKeyAvaiable; }
        }

        public bool DiskSDAvaiable
        {
            get{ return _DevNot.FlagSDCardAvaiable; }
        }

        /// <summary>
        /// Port numbers come from the current board unless IsEvalBoard is true, in which case fixed
        /// numbers are used.
        /// </summary>
        protected override void OnLoad()
        {
            if (IsEvalBoard)
            {
                ComPortDevice = 3;              
                ComPortPC = 0;
                ComPortPrinter = 2;
                ComPortUSB = 4;                
            }
            else
            {
                IBoard board = ActualBoard.GetBoard;
                ComPortDevice = board.ComPortDevice;
                ComPortPC = board.ComPortPC;
                ComPortPrinter = board.ComPortPrinter;
                ComPortUSB = board.ComPortUSBSerial;
            }
            
            // Resource text and DataAdapter formatting follow the configured culture. The explicit
            // cast throws if Culture does not hold a CultureInfo.
            MainRes.Culture = Culture;
            Peldetix.DataAdapter.DataAdapter.Culture = (CultureInfo)Culture;
        }

        /// <summary>
        /// This function should contain all settings of the devcie-usercontrols!
        /// </summary>
        protected override void LoadConfiguration()
        {
        }

        protected override void SafeConfiguration()
        {
        }

        /// <summary>
        /// Empty here, so ResetValues amounts to SetDefaults.
        /// </summary>
        public override void ResetValuesApp()
        {
        }

        /// <summary>
        /// No migration steps run; the stored last version is set to the running assembly version.
        /// </summary>
        protected override void MakesVersionUpdates()
        {
            LastVersion = GetApplicationVersion;
        }
        /// <summary>
        /// Stored as an int under the key SimulationDevice (default 2) and cast to eTypes in both
        /// directions, so an int with no matching member passes through unchanged.
        /// </summary>
        public Peldetix.Library.TR.TRTypes.eTypes SimulationDevice
        {
            get { return (Peldetix.Library.TR.TRTypes.eTypes)_SimulationDevice.Value; }
            set { _SimulationDevice.Value = (int)value; }
        }

        /// <summary>
        /// Each read returns DataAdapterMeasurement.GetInstance, and the profile, winding and
        /// measurement properties below all go through it.
        /// </summary>
        public DataAdapterMeasurement CurrentTransformer
        {
            get
            {
                return DataAdapterMeasurement.GetInstance;
            }
        }

        public Peldetix.DataAdapter.TrafoProfilStructure.ProfilesRow CurrentTransformerProfil
        {
            get
            {
                // Any exception, for example when no profile is loaded, becomes null, so callers
                // must check for null.
                try
                {
                    return CurrentTransformer.Profil;
                }
                catch
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Same null-on-exception pattern, selecting the winding system by its WS value; the
        /// secondary and tertiary properties differ only in that value.
        /// </summary>
        public Peldetix.DataAdapter.TrafoProfilStructure.WindingSystemRow CurrentTransformerWPrim
        {
            get
            {
                try
                {
                    return CurrentTransformer.GetWindingSystem(Peldetix.DataAdapter.DataAdapter.WS.Primary);
                }
                catch
                {
                    return null;
                }
             }
        }

        public Peldetix.DataAdapter.TrafoProfilStructure.WindingSystemRow CurrentTransformerWSec
        {
            get
            {
                try
                {
                    return CurrentTransformer.GetWindingSystem(Peldetix.DataAdapter.DataAdapter.WS.Secondary);
                }
                catch
                {
                    return null;
                }
            }
        }

        public Peldetix.DataAdapter.TrafoProfilStructure.WindingSystemRow CurrentTransformerWTer
        {
            get
            {
                try
                {
                    return CurrentTransformer.GetWindingSystem(Peldetix.DataAdapter.DataAdapter.WS.Tertiary);
                }
                catch
                {
                    return null;
                }
            }
        }

        public Peldetix.DataAdapter.TrafoProfilStructure.TRHeaderRow CurrentMeasurement
        {
            get
            {
                try
                {
                    // Returns the first TR header row. Indexing an empty result throws and is
                    // caught, so null also covers the case where no measurement exists.
                    return CurrentTransformer.GetMeasurementsTR()[0];
                }
                catch
                {
                    return null;
                }
            }
        }

        public override string GetLogFileName
        {
            // The log file sits in the firmware path, not in the config directory.
            get { return Path.Combine(ActualBoard.GetBoard.PathFirmware, "TRMarkIII.log");}
        }

        /// <summary>
        /// Assigned from outside. DeviceName, TRDevice, SerialNumber and iSerialNumber all
        /// dereference it and throw while it is still null.
        /// </summary>
        public Peldetix.Library.TR.IDeviceControl DeviceControl
        {
            get;
            set;
        }

        public string DeviceName
        {
            get{ return DeviceControl.Device.Equip.DeviceName;}
        }

        public Peldetix.Library.TR.Devices.IDevice TRDevice
        {
            get { return DeviceControl.Device.TRDevice; }
        }

        public bool DebugMessages
        {
            get;
            set;
        }

        /// <summary>
        /// Host-Befehle mitschreiben (DebugMonitor); gilt bis zum Neustart.
        /// </summary>
        public bool DebugHostTrace
        {
            get;
            set;
        }

        /// <summary>
        /// Temperaturmessung des Baseboards (ADS1240) beim Start; Main schaltet sie aus.
        /// </summary>
        public bool StartBBTemp
        {
            get;
            set;
        }

        public Peldetix.DataAdapter.DataAdapter.Standards Standard
        {
            get { return (Peldetix.DataAdapter.DataAdapter.Standards)_Standard.Value; }
            set { _Standard.Value = (int)value; }
        }

        /// <summary>
        /// Baudrate der PC-Schnittstelle (Host); die USB-Schnittstelle hat feste 38400.
        /// </summary>
        public int ComPortPCBaudrate
        {
            // Fixed value, not read from the settings.
            get { return 38400; }
        }

        /// <summary>
        /// Alle Einträge (ohne Farben) als "Schlüssel=Wert"-Zeilen, z. B. für den Fehlerbericht.
        /// </summary>
        public void ListParameter(System.Text.StringBuilder sb)
        {
            // Each group is handed to the static CfgColor.ListParameter, which writes into sb, in
            // the order the constructor added the groups.
            foreach (Cfg[] group in ArrConfig)
                CfgColor.ListParameter(group, sb);
        }

        /// <summary>
        /// Alle Einträge auf ihre Standardwerte, dann die Werte der Anwendung.
        /// </summary>
        public void ResetValues()
        {
            SetDefaults();
            ResetValuesApp();
        }

        public bool SimpleMode
        {
            get;
            set;
        }

        protected override string CONFIG_FILE
        {
            // Lives in the same directory GetInstance waits for at startup.
            get{ return Path.Combine(ActualBoard.GetBoard.PathConfig, "Firmware.cfg");}
        }

        protected override string CONFIG_GROUP
        {
            get{ return "WR50"; }
        }

        public override string SerialNumber
        {
            get { return DeviceControl.Device.Equip.strSN; }
        }

        public override int iSerialNumber
        {
            get { return DeviceControl.Device.Equip.iSN; }
        }
        /// <summary>
        /// Displays U rather than Kr on the device
        /// </summary>
        public bool DisplayVoltageRatio
        {
            get;
            set;
        } 
        public override Version GetApplicationVersion 
        {
            get { return Assembly.GetExecutingAssembly().GetName().Version;}
        }
        /// <summary>
        /// Returns false, so OnLoad takes its port numbers from ActualBoard.GetBoard.
        /// </summary>
        public override bool IsEvalBoard
        {
            get { return false; }
        }

        public Color VistaButtonForeColorDisabled
        {
            get { return Color.DarkGray; }
        }

        public Peldetix.Library.CE.Settings.dsOperator.OperatorRow Operator
        {
            get{ return Setup.OperatorName; }
        }

        public override Config.LanguageDefinition[] GetAvailableLanguages()
        {
                // Built on the first call only; later calls return the same array.
                if (_languages == null)
                {
                    List<Peldetix.Library.CE.Settings.Config.LanguageDefinition> languages = new List<Peldetix.Library.CE.Settings.Config.LanguageDefinition>();

                    CheckCultureAvailable("English", "en", 1033, languages);
                    CheckCultureAvailable("Deutsch", "de", 2055, languages);
                    CheckCultureAvailable("Français", "fr", 1036, languages);
                    // The second culture name is tried only when CheckCultureAvailable returns
                    // false for the first one.
                    if(!CheckCultureAvailable("Turkish", "en-bz", 10249, languages)) CheckCultureAvailable("Turkish", "tr", 10249, languages);
                    CheckCultureAvailable("Polski", "pl", 1045, languages);
                    // Chinese is offered only when the registry font link for Arial exists and its
                    // text contains simsun; it uses the same try-then-fallback pattern.
                    Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\FontLink\\SystemLink");
                    if (rk != null && rk.GetValue("Arial") != null && ((String)rk.GetValue("Arial")).Contains("simsun") )
                    {
                        if (!CheckCultureAvailable("Chinese", "en-tt", 11273, languages)) 
                            CheckCultureAvailable("Chinese", "zh-chs", 11273, languages);
                    }
                    CheckCultureAvailable("Russian", "ru", 1049, languages);
                    
                    // The array keeps the order of the calls above.
                    _languages = languages.ToArray();                    
                }
                return _languages;
        }
    }
}
