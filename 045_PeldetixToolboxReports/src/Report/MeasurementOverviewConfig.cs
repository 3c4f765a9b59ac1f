/*
 * Holds the report settings for one device group in a .cfg file named after the group and kept
 * beside the executable. The constructor builds a Library.Configuration for that path and loads it
 * at once, copying each key into a public field. Callers change the fields and call SafeConfig to
 * write them back and save.
 */
using System;
using System.Xml.Serialization;
using System.IO;
namespace Peldetix.Toolbox.Reports.Report
{
    public class MeasurementOverviewConfig
    {
        #region Members

        private const string USESTANDARDREPORT = "UseStandardReport";
        private const string PATHUSERDEFINEDREPORT = "PathUserDefinedReport";
        private const string MAXRATIODEV = "MaxRatioDev";
        private const string EXTHEADEREDITENABLE = "ExtHeaderEditEnable";
        private const string EXTHEADEREDITENABLEMODE = "ExtHeaderEditMode";
        private readonly Library.Configuration _cfg;

        #endregion
        #region Properties

        public bool _UseStandardReport;
        public string _PathUserDefinedReport;
        public float _MaxRatioDev;
        public bool _ExtHeaderEditEnable;
        public int _ExtHeaderEditEnableMode;
        #endregion
        #region Constructors

        public MeasurementOverviewConfig(string GroupName)
        {
            _cfg = new Library.Configuration(getConfigPath(GroupName));
            Load();
        }

        #endregion
        #region Methods

        /// <summary>
        /// Spaces become underscores, so "Measure Group" gives Measure_Group.cfg, joined to the
        /// executable's directory with a backslash.
        /// </summary>
        private string getConfigPath(string GroupName)
        {
            //lokalen Pfad des Programmes suchen und für Konfigurationsdatei ermitteln.
            string strPath = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            string sGroupName = GroupName.Replace(" ", "_");
            strPath += string.Format(@"\{0}.cfg", sGroupName);
            return strPath;
        }


        public bool Load()
        {
            // LoadConfig runs whether or not _cfg.Load succeeded; the result only reports that
            // load.
            bool bOK;
            bOK = _cfg.Load();
            LoadConfig();

            return bOK;
        }

        public void SafeConfig()
        {
            // Each field goes under the same key that LoadConfig reads, so a later load picks
            // these values back up.
            _cfg.SetValue(USESTANDARDREPORT, _UseStandardReport);
            _cfg.SetValue(PATHUSERDEFINEDREPORT, _PathUserDefinedReport);
            _cfg.SetValue(MAXRATIODEV, _MaxRatioDev);
            _cfg.SetValue(EXTHEADEREDITENABLE, _ExtHeaderEditEnable);
            _cfg.SetValue(EXTHEADEREDITENABLEMODE, _ExtHeaderEditEnableMode);

            _cfg.Save();
        }


        public void LoadConfig()
        {
            // Fallbacks passed to the getters are standard report on, empty user path, ratio
            // deviation 0.5, header editing on and mode 0.
            _UseStandardReport = _cfg.GetValueAsBool(USESTANDARDREPORT, true);
            _PathUserDefinedReport = _cfg.GetValueAsString(PATHUSERDEFINEDREPORT, "");
            _MaxRatioDev = _cfg.GetValueAsFloat(MAXRATIODEV, 0.5f);
            _ExtHeaderEditEnable = _cfg.GetValueAsBool(EXTHEADEREDITENABLE, true);
            _ExtHeaderEditEnableMode = _cfg.GetValueAsInt(EXTHEADEREDITENABLEMODE, 0);
        }


        #endregion
    }
}
