namespace Peldetix.Toolbox.DataExport.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "16.10.0.0")]
    public sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Reporting\\TrReport.rpt")]
        public string TurnRationReportFile {
            get {
                return ((string)(this["TurnRationReportFile"]));
            }
            set {
                this["TurnRationReportFile"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Reporting\\WRxxReport.rpt")]
        public string WindingResistanceReportFile {
            get {
                return ((string)(this["WindingResistanceReportFile"]));
            }
            set {
                this["WindingResistanceReportFile"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Reporting\\CTxxReport.rpt")]
        public string CTReportFile {
            get {
                return ((string)(this["CTReportFile"]));
            }
            set {
                this["CTReportFile"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Reporting\\CAPOReport.rpt")]
        public string CAPOReportFile {
            get {
                return ((string)(this["CAPOReportFile"]));
            }
            set {
                this["CAPOReportFile"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ReportLogoImage {
            get {
                return ((string)(this["ReportLogoImage"]));
            }
            set {
                this["ReportLogoImage"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool UsaNercCompatible {
            get {
                return ((bool)(this["UsaNercCompatible"]));
            }
            set {
                this["UsaNercCompatible"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool AutoOpenAfterSave {
            get {
                return ((bool)(this["AutoOpenAfterSave"]));
            }
            set {
                this["AutoOpenAfterSave"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool PdfDirectExport {
            get {
                return ((bool)(this["PdfDirectExport"]));
            }
            set {
                this["PdfDirectExport"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool WordDirectExport {
            get {
                return ((bool)(this["WordDirectExport"]));
            }
            set {
                this["WordDirectExport"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ExcelDirectExport {
            get {
                return ((bool)(this["ExcelDirectExport"]));
            }
            set {
                this["ExcelDirectExport"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool RtfDirectExport {
            get {
                return ((bool)(this["RtfDirectExport"]));
            }
            set {
                this["RtfDirectExport"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool HtmlDirectExport {
            get {
                return ((bool)(this["HtmlDirectExport"]));
            }
            set {
                this["HtmlDirectExport"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool CsvDirectExport {
            get {
                return ((bool)(this["CsvDirectExport"]));
            }
            set {
                this["CsvDirectExport"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool TextDirectExport {
            get {
                return ((bool)(this["TextDirectExport"]));
            }
            set {
                this["TextDirectExport"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool CrystalDirectExport {
            get {
                return ((bool)(this["CrystalDirectExport"]));
            }
            set {
                this["CrystalDirectExport"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Turn Ratio Test Report")]
        public string TrReportTitel {
            get {
                return ((string)(this["TrReportTitel"]));
            }
            set {
                this["TrReportTitel"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Winding Resistance Test Report")]
        public string WrReportTitel {
            get {
                return ((string)(this["WrReportTitel"]));
            }
            set {
                this["WrReportTitel"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("CT Test Report")]
        public string CtReportTitel {
            get {
                return ((string)(this["CtReportTitel"]));
            }
            set {
                this["CtReportTitel"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Capacitance and Dissipation Factor Test Report")]
        public string CapoReportTitel {
            get {
                return ((string)(this["CapoReportTitel"]));
            }
            set {
                this["CapoReportTitel"] = value;
            }
        }
    }
}
