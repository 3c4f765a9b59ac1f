/*
 * Holds the CT-T1 firmware settings as a lazily built singleton whose Cfg fields are loaded from
 * and saved to a config file by the base class. GetInstance waits for the config directory,
 * constructs the object, calls Load and publishes it to the base class. The constructor registers
 * which fields persist, and OnLoad then sets COM ports and culture and tidies the
 * current-transformer value lists. Some wrappers, like Ux_V_max, keep no value themselves but read
 * and write the current measurement header or transformer profile through GetInstance. Settings
 * can also be read and written by field name through reflection.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using Peldetix.Firmware.BaseBoards;
using Peldetix.Library.CE;
using Peldetix.Library.CE.Forms;
using Peldetix.Library.CE.Settings;
using Peldetix.Library.CT1;

namespace Peldetix.Firmware {
    public class Config : Peldetix.Library.CE.Settings.Config {

        public const int MaxTotalTapPosition = 500;

        /// <summary>
        /// The numeric values 0 to 4 index MeasurementTypesStrings and are the ints stored in
        /// MeasResTypesDisp, so the order here must match both.
        /// </summary>
        public enum eMeasurementType {
            none,
            ASA1050,
            IEEE30,
            IEEE45,
            TurnsRatio
        };
        
        public enum eNormalizeType {
            No,
            Current,
            Voltage
        };

        public enum ePrintSelection {
            All,
            Selected
        };

        public enum ePrintType {
            Summary,
            Details
        };

        public enum eMeasureMode {
            ExciTR,
            Exci,
            TR,
            Imp
        };

        /// <summary>
        /// Default ACT list used when the stored list is empty; OnLoad sorts and deduplicates
        /// whatever is loaded, so the order here does not change the result.
        /// </summary>
        public readonly static float[] ACTDefaultValues = new float[] {0.001f, 0.002f, 0.003f, 0.004f, 0.005f, 0.006f, 0.007f, 0.008f, 0.009f,
                                                                     0.01f, 0.015f,0.02f, 0.03f, 0.04f, 0.05f, 0.06f, 0.07f, 0.08f, 0.09f,
                                                                     0.1f, 0.15f, 0.2f, 0.3f, 0.4f, 0.5f, 0.6f, 0.7f, 0.8f, 0.9f,
                                                                     1, 2, 3, 4, 5};

        /// <summary>
        /// Default AVT list, handled by OnLoad the same way as ACTDefaultValues.
        /// </summary>
        public readonly static float[] AVTDefaultValues = new float[] {1, 1.5f, 2f, 3f, 5f, 7.5f, 10f, 15f, 20f, 30f, 50f, 75f,
		                                                             100f, 150f, 200f, 300f, 500f};

        /// <summary>
        /// The key stored in the file is "AskOperatorPowerUp", while GetParameter and SetParameter
        /// find this setting by the field name AskOperatorPowerOn.
        /// </summary>
        public Peldetix.Library.CE.Settings.CfgBool AskOperatorPowerOn = new Peldetix.Library.CE.Settings.CfgBool("AskOperatorPowerUp");
        public Peldetix.Library.CE.Settings.CfgInt32 SnapScreen = new CfgInt32("SnapScreen");
        public Peldetix.Library.CE.Settings.CfgBool Simulation = new CfgBool("Simulation", false);
        public Peldetix.Library.CE.Settings.CfgBool AdjOnly = new CfgBool("AdjOnly", false);
        /// <summary>
        /// Persisted defaults behind the Ux_V_max, Ix_A_max and MaxRatioDev wrappers; being
        /// private, they cannot be reached by name through GetParameter or SetParameter.
        /// </summary>
        private CfgFloat _Ux_V_def = new CfgFloat("Ux_V_def", 400.0f, 1, 2000);
        private CfgFloat _Ix_A_def = new CfgFloat("Ix_A_def", 5.0f, 0.01f, 10.0f);
        private CfgFloat _MaxRatioDev_def = new CfgFloat("MaxRatioDef", 0.5f, 0f, 5.0f);
        /// <summary>
        /// Built in the constructor; its value lives in the current transformer profile, not in
        /// this object.
        /// </summary>
        public Peldetix.Firmware.CT1.Settings.ConfigHelper.CfgUser MaxRatioDev;
        public CfgBool AlwaysGotoLimit = new CfgBool("Always_Goto_Limit", false);
        public CfgInt32Arr MeasResTypesDisp = new CfgInt32Arr("MeasurementResultTypesDisplay", new int []{1,2,3,4} );
        public CfgInt32Arr MeasTimingStepSize = new CfgInt32Arr("TimingStepSize", new int[] { 10, 10 });
        public CfgFloat Ux_V_safety = new CfgFloat("Ux_V_safety", 50f, 20.0f, 250.0f);
        public CfgFloatDynArr ACTValues = new CfgFloatDynArr("ACTValues", ACTDefaultValues);
        public CfgFloatDynArr AVTValues = new CfgFloatDynArr("AVTValues", AVTDefaultValues);

        public Peldetix.Firmware.CT1.Settings.ConfigHelper.Cfg_eNormalizeType NormalizeTo = new Peldetix.Firmware.CT1.Settings.ConfigHelper.Cfg_eNormalizeType("NormValues", eNormalizeType.No);
        public Peldetix.Library.CE.Settings.CfgBool PrintGraph = new Peldetix.Library.CE.Settings.CfgBool("PrintGraph", true);
        public Peldetix.Library.CE.Settings.CfgBool PrintACT = new Peldetix.Library.CE.Settings.CfgBool("PrintACT", true);
        public Peldetix.Library.CE.Settings.CfgBool PrintImp = new Peldetix.Library.CE.Settings.CfgBool("PrintImp", true);
        public Peldetix.Library.CE.Settings.CfgBool PrintTR = new Peldetix.Library.CE.Settings.CfgBool("PrintTR", true);
        public Peldetix.Firmware.CT1.Settings.ConfigHelper.Cfg_ePrintSelection PrintSelection = new Peldetix.Firmware.CT1.Settings.ConfigHelper.Cfg_ePrintSelection("PrintSelection", ePrintSelection.All);
        public Peldetix.Firmware.CT1.Settings.ConfigHelper.Cfg_ePrintType PrintSummary = new Peldetix.Firmware.CT1.Settings.ConfigHelper.Cfg_ePrintType("PrintSummary", ePrintType.Summary);

        /// <summary>
        /// Plain properties such as this one are not Cfg fields, so they are not saved and start
        /// from their initial value on each run.
        /// </summary>
        public bool ShowKneePointInGraph { get; set; }

        public CfgBool Recalibration = new CfgBool("Recalibration", false);
        public CfgBool AutoPrintResults = new CfgBool("AutoPrintResults", false);
        public CfgBool CursorVisible = new CfgBool("CursorVisible", false);
        public CfgBool RotateDisplay = new CfgBool("RotateDisplay", false);
        public CfgString CSVSep = new CfgString("CSVSep", ";");
        /// <summary>
        /// Kept as an int so it can be stored; the Standard property casts it to and from the
        /// DataAdapter enum.
        /// </summary>
        private CfgInt32 _Standard = new CfgInt32("Standard", (int)Peldetix.DataAdapter.DataAdapter.Standards.IEC);
        public bool DebugHostTrace { get; set; }

        /// <summary>
        /// Werte von SnapScreen: 0 aus, 1 Bildschirmfoto auf den USB-Stick, 2 zusätzlich drucken.
        /// </summary>
        public enum ESnap {
            None = 0,
            Screenshot = 1,
            Printer = 2
        };

        /// <summary>
        /// Werte von ExciGraphSize: 0 volle Größe, 1 vergrößerter Graph (Service-Code "Zoom Graph").
        /// </summary>
        public enum Graphsize {
            Normal = 0,
            Zoom = 1
        };

        public Peldetix.DataAdapter.DataAdapter.Standards Standard {
            get { return (Peldetix.DataAdapter.DataAdapter.Standards)this._Standard.Value; }
            set { this._Standard.Value = (int)value; }
        }

        /// <summary>
        /// Ten winding flags; by default only the first is selected.
        /// </summary>
        public Peldetix.Library.CE.Settings.CfgBoolArr SelectedWindings = new CfgBoolArr("SelectedWindings", new bool[] { true, false, false, false, false, false, false, false, false, false });
        public Peldetix.Firmware.CT1.Settings.ConfigHelper.Cfg_eMeasureMode MeasureMode = new Peldetix.Firmware.CT1.Settings.ConfigHelper.Cfg_eMeasureMode("MeasMode", eMeasureMode.Exci);
        public Peldetix.Library.CE.Settings.CfgInt32 ExciGraphSize = new CfgInt32("ExciGraphSize");
        public Peldetix.Library.CE.Settings.CfgBool StartWithTR = new Peldetix.Library.CE.Settings.CfgBool("StartWithTR", false);

        public bool ShowZCosB = true;
        public bool ShowTRAngle = true;

        /// <summary>
        /// Singleton instance, set once by GetInstance while holding Mutex.
        /// </summary>
        static Config _this;

        private static object Mutex = new object();

        private Peldetix.Library.CE.DeviceManage.CEDeviceNotificator _DevNot;

        private readonly LanguageDefinition[] _languages = new LanguageDefinition[] { 
            new LanguageDefinition("English", "en", 1033),
        };

        public string[] MeasurementTypesStrings;
        public static Config GetInstance {
            get {
                // Checked again inside the lock, so only the first thread to enter builds an
                // instance.
                if(_this == null) {
                    lock(Mutex) {
                        if (_this != null) return _this;
                        int i = 0;
                        // Waits for the config directory for up to 1001 rounds of 10 ms, about 10
                        // s; on a T20 CPU each round also tries to create the folder. On timeout a
                        // message is shown and construction goes on anyway.
                        while (!Directory.Exists(ActualBoard.GetBoard.PathConfig)) {
                            if (Peldetix.Library.CE.BaseBoards.ColibriT20.isCpuT20) { Peldetix.Library.CE.FileSystem.CheckAndCreateTransformerFolder(ActualBoard.GetBoard.PathConfig); }
                            System.Threading.Thread.Sleep(10);
                            i++;
                            if(i > 1000) {
                                MessageBox1.Show("SD Card not found");
                                break;
                            }
                        }
                        // Load runs after _this is assigned, and the base class's static _config
                        // is then pointed at the same object.
                        _this = new Config();
                        _this.Load();
                        Peldetix.Library.CE.Settings.Config._config = _this;
                    }
                }
                return _this;
            }
        }

        public Peldetix.Firmware.CT1.Settings.ConfigHelper.CfgUser Ux_V_max;
        public Peldetix.Firmware.CT1.Settings.ConfigHelper.CfgUser Ix_A_max;

        private Config() {
            _DevNot = Peldetix.Library.CE.DeviceManage.CEDeviceNotificator.GetInstance();
            // The lambdas call GetInstance only when the value is read or written, so they run
            // after construction; the value is kept as text in the current measurement header with
            // one decimal, e.g. 400 becomes "400.0", and is parsed back with Convert.ToSingle.
            Ux_V_max = new Peldetix.Firmware.CT1.Settings.ConfigHelper.CfgUser("Um_V_max", 333, 1, 2000, _Ux_V_def) {
                ValueGet = () => Convert.ToSingle(GetInstance.CurrentMeasurement.Umax),
                ValueSet = (s) => GetInstance.CurrentMeasurement.Umax = s.ToString("F1")
            };
            // Same as Ux_V_max but stored with two decimals, e.g. 3 becomes "3.00".
            Ix_A_max = new Peldetix.Firmware.CT1.Settings.ConfigHelper.CfgUser("Ix_A_max", 3.0f, 0.01f, 10.0f, _Ix_A_def) {
                ValueGet = () => Convert.ToSingle(GetInstance.CurrentMeasurement.Imax),
                ValueSet = (s) => GetInstance.CurrentMeasurement.Imax = s.ToString("F2")
            };

            // Reads and writes MaxRatioDev of the current transformer profile directly as a float.
            MaxRatioDev = new Peldetix.Firmware.CT1.Settings.ConfigHelper.CfgUser("maxratiodev", 0.5f, 0f, 5.0f, _MaxRatioDev_def) {
                ValueGet = () => GetInstance.CurrentTransformerProfil.MaxRatioDev,
                ValueSet = (s) => GetInstance.CurrentTransformerProfil.MaxRatioDev = s
            };
            // Only the fields listed here are loaded and saved by the base class; a new Cfg field
            // must be added to this array to persist. The Ux_V_max, Ix_A_max and MaxRatioDev
            // wrappers are left out.
            var arr = new Cfg[] {AskOperatorPowerOn, SnapScreen, Simulation, AdjOnly, _Ux_V_def, _Ix_A_def, MeasTimingStepSize, Ux_V_safety,
                                 MeasResTypesDisp, ACTValues, AVTValues, _MaxRatioDev_def,
                                 PrintGraph, PrintACT, SelectedWindings, NormalizeTo, MeasureMode,
                                 PrintImp, PrintTR, PrintSelection, PrintSummary, ExciGraphSize, 
                                 StartWithTR,
                                 AutoPrintResults, CursorVisible, RotateDisplay, CSVSep, _Standard};

            // An empty group is added ahead of arr, so ArrConfig holds two groups and
            // ListParameter walks both, the first adding nothing.
            var arr2 = new Cfg[] { };
            ArrConfig.Add(arr2);

            ArrConfig.Add(arr);
            this.ArrConfigWithDefault.Add(arr);

            // USB key availability is seeded from whether its path exists at construction time.
            _DevNot.FlagKeyAvaiable = Directory.Exists(ActualBoard.GetBoard.PathUSBKey);
        }

        public bool DiskUSBAvaiable { get { return _DevNot.FlagKeyAvaiable; } }
        public bool DiskSDAvaiable { get { return _DevNot.FlagSDCardAvaiable; } }

        protected override void OnLoad() {
            // IsEvalBoard returns false in this class, so the ports come from the actual board.
            if(this.IsEvalBoard) {
                this.ComPortDevice = 3;
                this.ComPortPC = 0;
                this.ComPortPrinter = 2;
                this.ComPortUSB = 4;
            } else {
                var brd = ActualBoard.GetBoard;
                this.ComPortDevice = brd.ComPortDevice;
                this.ComPortPC = brd.ComPortPC;
                this.ComPortPrinter = brd.ComPortPrinter;
                this.ComPortUSB = brd.ComPortUSBSerial;
            }
            // Resource strings follow the configured culture.
            Peldetix.Firmware.CT1.Res.MainResCT.Culture = this.Culture;
            if (ACTValues.Value.Count() == 0) {
                ACTValues.SetDefault();
            }

            if (AVTValues.Value.Count() == 0) {
                AVTValues.SetDefault();
            }

            // Drops zero and negative values, sorts ascending and removes duplicates, e.g. {0.5,
            // 0, 0.1, 0.5} becomes {0.1, 0.5}.
            ACTValues.Value = ACTValues.Value.Where(v => v > 0).OrderBy(v => v).Distinct().ToArray();
            AVTValues.Value = AVTValues.Value.Where(v => v > 0).OrderBy(v => v).Distinct().ToArray();
            // Index order matches eMeasurementType; the array stays null until OnLoad has run.
            MeasurementTypesStrings = new string[] { "None", "ASA 10/50", "IEEE 30°", "IEEE 45°", "Turns Ratio" };
        }

        protected override void LoadConfiguration() {
        }

        protected override void SafeConfiguration() {
        }

        public override void ResetValuesApp() {
        }

        /// <summary>
        /// Alle gespeicherten Einstellungen auf ihre Vorgabe zurücksetzen.
        /// </summary>
        public void ResetValues() {
            // In this class ResetValuesApp does nothing, so only SetDefaults has an effect here.
            SetDefaults();
            ResetValuesApp();
        }

        /// <summary>
        /// Schreibt alle Einstellungen (Name und Wert) in sb.
        /// </summary>
        public void ListParameter(System.Text.StringBuilder sb) {
            foreach (Cfg[] group in ArrConfig)
                CfgColor.ListParameter(group, sb);
        }

        protected override void MakesVersionUpdates() {
            // Records the running version as the last one; no other update steps are made.
            this.LastVersion = GetApplicationVersion;
        }

        public int ComPortPCBaudrate {
            get { return 38400; }
        }

        public override string GetLogFileName {
            get {
                return Path.Combine(ActualBoard.GetBoard.PathConfig, "CTT1.log"); ;
            }
        }

        public Peldetix.Library.CT1.IDeviceControl DeviceControl { get; set; }

        public string DeviceName { get { return "CT-T1"; } }

        public Peldetix.Library.CT1.Devices.IDevice CTDevice { get { return DeviceControl.Device.CTDevice; } }

        public bool DebugMessages { get; set; }

        public bool SimpleMode { get; set; }

        public Peldetix.Firmware.CT1.DataAdapters.DataAdapterMeasurement CurrentTransformer {
            get { return Peldetix.Firmware.CT1.DataAdapters.DataAdapterMeasurement.GetInstance; }
        }

        public Peldetix.DataAdapter.TrafoProfilStructure.ProfilesRow CurrentTransformerProfil {
            get {
                if (this.CurrentTransformer != null) {
                    return this.CurrentTransformer.Profil;
                }
                return null;
            }
        }

        public Peldetix.DataAdapter.TrafoProfilStructure.TrafoCheckRow CurrentTrafoCheck {
            // The getter has a side effect: with no trafo check yet, it adds one named after the
            // current operator and returns it.
            get {
                var DAMeas = CurrentTransformer;
                if (DAMeas.TrafoChecks.Length > 0) {
                    return DAMeas.TrafoChecks[0];
                } else {
                    return DAMeas.AddTrafoCheck(this.Operator.FirstName, this.Operator.LastName);
                }
            }
        }

        public Peldetix.DataAdapter.TrafoProfilStructure.CTHeaderRow CurrentMeasurement {
            // Returns the first CT header or adds one; adding goes through CurrentTrafoCheck, so a
            // first access can create both a trafo check and a header.
            get {
                var DAMeas = CurrentTransformer;
                if (DAMeas._structure.CTHeader.Count > 0) {
                    return DAMeas._structure.CTHeader[0];
                } else {
                    return DAMeas.AddCTHeader(this.CurrentTrafoCheck, SerialNumberDash, this.DeviceName, "", "", "", false);
                }
            }
        }
        protected override string CONFIG_FILE { get { return Path.Combine(ActualBoard.GetBoard.PathConfig, "ctt1.cfg"); } }
        protected override string CONFIG_GROUP {
            get { return "CT-T1"; }
        }

        public override string SerialNumber {
            get {
                // Needs DeviceControl to be set and its Equip to be an HWFW, else the access or
                // the cast fails.
                return ((Peldetix.Library.CT1.HWFW)this.DeviceControl.Device.Equip).strSN;
            }
        }
        public override int iSerialNumber { get { return ((Peldetix.Library.CT1.HWFW)this.DeviceControl.Device.Equip).iSN; } }

        public bool DisplayVoltageRatio { get; set; }

        public override Version GetApplicationVersion { get { return System.Reflection.Assembly.GetExecutingAssembly().GetName().Version; } }

        public override LanguageDefinition[] GetAvailableLanguages() {
            return _languages;
        }

        public override bool IsEvalBoard {
            get {
                return false;
            }
        }


        public Color VistaButtonForeColorDisabled { get { return Color.DarkGray; } }

        public Peldetix.Library.CE.Settings.dsOperator.OperatorRow Operator
        {
            get { return Peldetix.Firmware.CT1.Settings.Setup.OperatorName; }
        }

        public string GetMeasurementTypeString(eMeasurementType mtype) {
            // none and values above TurnsRatio give an empty string; e.g. IEEE30 is 2 and yields
            // "IEEE 30°".
            if(mtype == eMeasurementType.none || mtype > eMeasurementType.TurnsRatio) return "";
            return MeasurementTypesStrings[(int)mtype];
        }

        public bool isMeasurementTypeSelected(eMeasurementType mtype) {
            // Linear scan; true if any display line shows mtype.
            foreach (int m in MeasResTypesDisp.Value) {
                if (m == (int)mtype) {
                    return true;
                }
            }
            return false;
        }

        public eMeasurementType GetMeasurementType(int Line) {
            if(Line < 0 || Line >= MeasResTypesDisp.Value.Length) return eMeasurementType.none;
            return (eMeasurementType)MeasResTypesDisp.Value[Line];
        }

        public void SetMeasurementType(int Line, eMeasurementType mtype) {
            // Out-of-range lines are ignored; otherwise the entry in the Value array is
            // overwritten in place.
            if(Line < 0 || Line >= MeasResTypesDisp.Value.Length) return;
            MeasResTypesDisp.Value[Line] = (int)mtype;
        }


        public string GetParameter(string Name) {
            // GetField finds only public fields by their C# name, so private settings and
            // properties such as Standard are not reachable; a public field that is not a Cfg,
            // such as ShowZCosB, yields null.
            System.Reflection.FieldInfo obj = this.GetType().GetField(Name);
            var objx = (obj.GetValue(this) as Peldetix.Library.CE.Settings.Cfg);
            if (objx != null) {
                return objx.ToString();
            }
            return null;
        }

        public bool SetParameter(string Name, string Value) {
            // Same lookup as GetParameter; the Cfg parses the text itself, and true is returned
            // whenever the field is a Cfg.
            System.Reflection.FieldInfo obj = this.GetType().GetField(Name);
            var objx = (obj.GetValue(this) as Peldetix.Library.CE.Settings.Cfg);
            if (objx != null) {
                objx.Parse(Value);
                return true;
            }
            return false;
        }

    }
}
