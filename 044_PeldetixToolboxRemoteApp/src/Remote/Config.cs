/*
 * Holds the RemoteApp settings in memory as one shared instance. The settings are loaded from the
 * library configuration store, under the RemoteApp section, when the instance is first created,
 * and are written back only when SaveConfig is called. Callers get the instance through
 * getInstance, then read or change the properties, which act on private fields and not on the
 * store. Report template choices combine a directory and a file name, and the use-standard flags
 * fall back to true whenever that combined file is missing. Rent-time licenses are kept as two
 * parallel string collections of serials and license codes, checked through the RentTime service
 * before being added or accepted.
 */
namespace Peldetix.Toolbox.RemoteApp.Remote
{
    public class Config
    {
        #region Data Stores
        /// <summary>
        /// Shared library configuration store, obtained once in the constructor and used by both
        /// LoadConfig and SaveConfig.
        /// </summary>
        private Peldetix.Toolbox.Library.Config cfg;
        #endregion

        /// <summary>
        /// Lazily created single instance returned by getInstance.
        /// </summary>
        private static Config _this;

        /// <summary>
        /// Section name under which every key below is read and written.
        /// </summary>
        private const string SubPath = "RemoteApp";

        #region Value strings
        /// <summary>
        /// Store keys; each pairs with the value field of the matching name below, so renaming a
        /// key changes where an existing saved setting is looked up.
        /// </summary>
        private const string sStandard = "STANDARD";
        private const string sMaxRatioDev = "MAXRATIODEV";
        private const string sMaxResDev = "MAXRESDEV";
        private const string sStandardReportTurnRatio = "STANDARDREPORTTURNRATIO";
        private const string sAddReportTurnRatio = "ADDREPORTTURNRATIO";
        private const string sReportDirTR = "REPORTDIRTURNRATIO";
        private const string sStandardReportWindingRes = "STANDARDREPORTWINDINGRES";
        private const string sAddReportWindingRes = "ADDREPORTWINDINGRES";
        private const string sReportDirWR = "REPORTDIRWINDINGRES";
        private const string sRentTimeDevices = "RENTTIMEDEVICES";
        private const string sRentTimeLicenses = "RENTTIMELICENSES";
        private const string sDataBaseFolder = "DATABASEFOLDER";
        #endregion

        #region Values to save
        /// <summary>
        /// In-memory copies of the settings; the properties read and write these, and only
        /// SaveConfig pushes them to the store.
        /// </summary>
        private Peldetix.DataAdapter.DataAdapter.Standards vStandard;
        private float vMaxRatioDev;
        private float vMaxResDev;
        private bool vStandardReportTurnRatio;
        private string vAddReportTurnRatio;
        private string vReportDirTR;
        private bool vStandardReportWindingRes;
        private string vAddReportWindingRes;
        private string vReportDirWR;
        /// <summary>
        /// Parallel lists: entry i of the devices list is the serial whose license code is entry i
        /// of the licenses list.
        /// </summary>
        private System.Collections.Specialized.StringCollection vRentTimeDevices;
        private System.Collections.Specialized.StringCollection vRentTimeLicenses;
        private string vDataBaseFolder;
        #endregion

        #region Constructor and instance
        /// <summary>
        /// Private so instances come only from getInstance; settings are loaded at once, so the
        /// instance is filled before its first use.
        /// </summary>
        private Config()
        {
            #region Initialize Data Stores
            cfg = Peldetix.Toolbox.Library.Config.GetInstance();
            #endregion
            LoadConfig();
        }

        /// <summary>
        /// Creates the instance on the first call and returns the same one afterwards, so all
        /// callers share one set of settings and any unsaved changes.
        /// </summary>
        public static Config getInstance()
        {
            if (_this == null)
            {
                _this = new Config();
            }
            return _this;
        }
        #endregion

        #region Save-/LoadConfig
        /// <summary>
        /// Writes every field to the store under SubPath; the enum is stored as its integer value,
        /// which LoadConfig reads back as an integer.
        /// </summary>
        public void SaveConfig()
        {
            cfg.SetValue(SubPath, sStandard, (int)vStandard);
            cfg.SetValue(SubPath, sMaxRatioDev, vMaxRatioDev);
            cfg.SetValue(SubPath, sMaxResDev, vMaxResDev);
            cfg.SetValue(SubPath, sStandardReportTurnRatio, vStandardReportTurnRatio);
            cfg.SetValue(SubPath, sAddReportTurnRatio, vAddReportTurnRatio);
            cfg.SetValue(SubPath, sReportDirTR, vReportDirTR);
            cfg.SetValue(SubPath, sStandardReportWindingRes, vStandardReportWindingRes);
            cfg.SetValue(SubPath, sAddReportWindingRes, vAddReportWindingRes);
            cfg.SetValue(SubPath, sReportDirWR, vReportDirWR);
            cfg.SetValue(SubPath, sRentTimeDevices, vRentTimeDevices);
            cfg.SetValue(SubPath, sRentTimeLicenses, vRentTimeLicenses);
            cfg.SetValue(SubPath, sDataBaseFolder, vDataBaseFolder);
        }
        /// <summary>
        /// Reads each field again, overwriting any unsaved changes. Both deviation limits default
        /// to 0.5, and the folders default to subfolders of ApplicationPath; for example, with a
        /// data folder of D:\Data the turn ratio report directory becomes
        /// D:\Data\Reports\TurnRatio.
        /// </summary>
        public void LoadConfig()
        {
            // The stored integer is cast straight back to Standards, the reverse of the int cast
            // in SaveConfig.
            vStandard = (Peldetix.DataAdapter.DataAdapter.Standards)cfg.GetValueAsInteger(SubPath, sStandard);
            vMaxRatioDev = cfg.GetValueAsFloat(SubPath, sMaxRatioDev, (float)0.5);
            vMaxResDev = cfg.GetValueAsFloat(SubPath, sMaxResDev, (float)0.5);
            vStandardReportTurnRatio = cfg.GetValueAsBoolean(SubPath, sStandardReportTurnRatio);
            vAddReportTurnRatio = cfg.GetValueAsString(SubPath, sAddReportTurnRatio);
            vReportDirTR = cfg.GetValueAsString(SubPath, sReportDirTR, ApplicationPath + @"\Reports\TurnRatio");
            vStandardReportWindingRes = cfg.GetValueAsBoolean(SubPath, sStandardReportWindingRes);
            vAddReportWindingRes = cfg.GetValueAsString(SubPath, sAddReportWindingRes);
            vReportDirWR = cfg.GetValueAsString(SubPath, sReportDirWR, ApplicationPath + @"\Reports\WindingRes");
            vRentTimeDevices = cfg.GetValueAsArrayList(SubPath, sRentTimeDevices);
            vRentTimeLicenses = cfg.GetValueAsArrayList(SubPath, sRentTimeLicenses);
            vDataBaseFolder = cfg.GetValueAsString(SubPath, sDataBaseFolder, ApplicationPath + @"\DataBase");
        }
        #endregion

        #region Properties
        /// <summary>
        /// Returns path of application
        /// </summary>
        public string ApplicationPath
        {
            get
            {
                // A new SystemInspector is built on each read, and LoadConfig reads this property
                // for three of its defaults.
                var si = new Peldetix.Toolbox.Library.Common.SystemInspector();
                return si.FolderToSaveData;
            }
        }

        /// <summary>
        /// Standard used to calculate TurnRatios and WindingRes
        /// </summary>
        public Peldetix.DataAdapter.DataAdapter.Standards Standard { get { return vStandard; } set { vStandard = value; } }
        /// <summary>
        /// Highest accepted deviation for ratio measurement
        /// </summary>
        public float MaxRatioDev { get { return vMaxRatioDev; } set { vMaxRatioDev = value; } }
        /// <summary>
        /// Highest accepted deviation for winding resistance measurement
        /// </summary>
        public float MaxResDev { get { return vMaxResDev; } set { vMaxResDev = value; } }
        /// <summary>
        /// Uses Standard Report Template if true
        /// </summary>
        public bool UseStandardReportTurnRatio
        {
            get
            {
                // A missing template file forces the flag to true and stores that in the field, so
                // the override outlasts this read and is written by the next SaveConfig even if
                // the file appears later.
                if (!System.IO.File.Exists(AddReportTurnRatioFile))
                {
                    vStandardReportTurnRatio = true;
                }
                return vStandardReportTurnRatio;
            }
            set
            {
                vStandardReportTurnRatio = value;
            }
        }
        /// <summary>
        /// Additional report template 4 Turn Ratios
        /// </summary>
        public string AddReportTurnRatio { get { return vAddReportTurnRatio; } set { vAddReportTurnRatio = value; } }
        /// <summary>
        /// Full Path to additional report template file for Turn Ratios
        /// </summary>
        public string AddReportTurnRatioFile
        {
            get
            {
                // Joins the directory and the file name with a backslash; with no file name set,
                // the result ends in a backslash and names no file, so the matching use-standard
                // flag turns true.
                return ReportDirTurnRatio + @"\" + AddReportTurnRatio;
            }
        }
        /// <summary>
        /// Directory of additional report templates for Turn Ratios
        /// </summary>
        public string ReportDirTurnRatio { get { return vReportDirTR; } set { vReportDirTR = value; } }
        /// <summary>
        /// Uses Standard Report Template if true
        /// </summary>
        public bool UseStandardReportWindingRes
        {
            get
            {
                // Same fallback as the turn ratio flag, based on AddReportWindingResFile.
                if (!System.IO.File.Exists(AddReportWindingResFile))
                {
                    vStandardReportWindingRes = true;
                }
                return vStandardReportWindingRes;
            }
            set
            {
                vStandardReportWindingRes = value;
            }
        }
        /// <summary>
        /// Additional report template for Winding Res
        /// </summary>
        public string AddReportWindingRes { get { return vAddReportWindingRes; } set { vAddReportWindingRes = value; } }
        /// <summary>
        /// Full Path to additional report template file for Winding Res
        /// </summary>
        public string AddReportWindingResFile
        {
            get
            {
                return ReportDirWindingRes + @"\" + AddReportWindingRes;
            }
        }
        /// <summary>
        /// Directory of additional report templates for Winding Res
        /// </summary>
        public string ReportDirWindingRes { get { return vReportDirWR; } set { vReportDirWR = value; } }
        /// <summary>
        /// List of devices with rent time license
        /// </summary>
        private System.Collections.Specialized.StringCollection RentTimeDevices { get { return vRentTimeDevices; } set { vRentTimeDevices = value; } }
        /// <summary>
        /// List of rent time licenses
        /// </summary>
        private System.Collections.Specialized.StringCollection RentTimeLicenses { get { return vRentTimeLicenses; } set { vRentTimeLicenses = value; } }
        /// <summary>
        /// Directory of reports database
        /// </summary>
        public string DataBaseFolder { get { return vDataBaseFolder; } set { vDataBaseFolder = value; } }
        /// <summary>
        /// List of licenses read from config (serial, license)
        /// </summary>
        public System.Collections.ArrayList Licenses
        {
            get
            {
                // Builds a fresh list on each read, pairing entries by index from the two parallel
                // collections, so changes to the returned list do not reach the stored
                // collections; when no devices are stored it returns an empty list.
                var ret = new System.Collections.ArrayList();
                if (RentTimeDevices != null)
                {
                    for (int i = 0; i < RentTimeDevices.Count; i++)
                    {
                        ret.Add(new LicenseType(RentTimeDevices[i], RentTimeLicenses[i]));
                    }
                }
                return ret;
            }
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Adds License into the list
        /// </summary>
        /// <param name="License"></param>
        /// <returns></returns>
        public bool AddLicense(LicenseType License)
        {
            // If either collection is missing, both start empty, so the two lists stay in step
            // from index zero.
            if (RentTimeDevices == null || RentTimeLicenses == null)
            {
                RentTimeDevices = new System.Collections.Specialized.StringCollection();
                RentTimeLicenses = new System.Collections.Specialized.StringCollection();
            }

            // Check if license is valid
            if (CheckLicense(License.Serial, License.License))
            {
                // Only a license that passes CheckLicense is added, serial and code together so
                // their indexes stay aligned; no check for an existing serial is made, and the
                // addition stays in memory until SaveConfig.
                RentTimeDevices.Add(License.Serial);
                RentTimeLicenses.Add(License.License);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Checks for one License and only if given license is valid
        /// </summary>
        /// <param name="Serial"></param>
        /// <param name="License"></param>
        /// <returns></returns>
        public bool CheckLicense(string Serial, string License)
        {
            Peldetix.DataAdapter.License.RentTimeCommand cmd;
            Peldetix.DataAdapter.License.RentTimeOption opt;
            short divider;
            long timeLeft;

            // Only the command out value is used; divider, option and time left are discarded.
            Peldetix.DataAdapter.License.RentTime.GetInstance().CheckLicense(Serial, License,
                                                                            out cmd, out divider, out opt,
                                                                            out timeLeft);
            // The license counts as valid only when the returned command, taken as an integer,
            // equals 0x0100.
            return (int)cmd == 0x0100;
        }

        /// <summary>
        /// Checks if device with given serial has a license in cfg
        /// </summary>
        /// <param name="Serial"></param>
        /// <returns></returns>
        public bool CheckLicense(string Serial)
        {
            // Walks the stored pairs in order; a serial listed more than once is accepted if any
            // of its entries holds a valid license, and with no stored licenses the result is
            // false.
            foreach (LicenseType lic in Licenses)
            {
                if (lic.Serial == Serial && CheckLicense(lic.Serial, lic.License))
                {
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region Structs
        /// <summary>
        /// Pairs a device serial with its license code, as built by Licenses and taken by
        /// AddLicense.
        /// </summary>
        public struct LicenseType
        {
            public string Serial;
            public string License;
            public LicenseType(string Serial, string License)
            {
                this.License = License;
                this.Serial = Serial;
            }
        }
        #endregion
    }
}
