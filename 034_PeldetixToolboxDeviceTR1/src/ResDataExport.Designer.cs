namespace Peldetix.Toolbox.Device.TR1 {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class ResDataExport {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal ResDataExport() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Peldetix.Toolbox.Device.TR1.ResDataExport", typeof(ResDataExport).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exports the measurements stored in the TR-1 to a text or Excel file..
        /// </summary>
        internal static string Description {
            get {
                return ResourceManager.GetString("Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The Excel file could not be created: {0}.
        /// </summary>
        internal static string ExcelFileCreationError {
            get {
                return ResourceManager.GetString("ExcelFileCreationError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Measurements.
        /// </summary>
        internal static string ExcelOverviewSheetName {
            get {
                return ResourceManager.GetString("ExcelOverviewSheetName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The file '{0}' could not be created..
        /// </summary>
        internal static string FileCreationFailed {
            get {
                return ResourceManager.GetString("FileCreationFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The text file could not be created: {0}.
        /// </summary>
        internal static string TextFileCreationError {
            get {
                return ResourceManager.GetString("TextFileCreationError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data Export.
        /// </summary>
        internal static string Title {
            get {
                return ResourceManager.GetString("Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The selected export format is not supported..
        /// </summary>
        internal static string UnknownExportFormat {
            get {
                return ResourceManager.GetString("UnknownExportFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Deviation [%].
        /// </summary>
        internal static string Tit_Diff {
            get {
                return ResourceManager.GetString("Tit_Diff", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Test current.
        /// </summary>
        internal static string Tit_Itest {
            get {
                return ResourceManager.GetString("Tit_Itest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Manufacturer.
        /// </summary>
        internal static string Tit_Manu {
            get {
                return ResourceManager.GetString("Tit_Manu", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Date of manufacture.
        /// </summary>
        internal static string Tit_ManuDate {
            get {
                return ResourceManager.GetString("Tit_ManuDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rated ratio.
        /// </summary>
        internal static string Tit_NomRatio {
            get {
                return ResourceManager.GetString("Tit_NomRatio", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data set.
        /// </summary>
        internal static string Tit_Number {
            get {
                return ResourceManager.GetString("Tit_Number", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Primary voltage.
        /// </summary>
        internal static string Tit_PV {
            get {
                return ResourceManager.GetString("Tit_PV", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Phase.
        /// </summary>
        internal static string Tit_Phase {
            get {
                return ResourceManager.GetString("Tit_Phase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ratio.
        /// </summary>
        internal static string Tit_Ratio {
            get {
                return ResourceManager.GetString("Tit_Ratio", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Serial number.
        /// </summary>
        internal static string Tit_SN {
            get {
                return ResourceManager.GetString("Tit_SN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Subscriber.
        /// </summary>
        internal static string Tit_Subscriber {
            get {
                return ResourceManager.GetString("Tit_Subscriber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Secondary voltage.
        /// </summary>
        internal static string Tit_SV {
            get {
                return ResourceManager.GetString("Tit_SV", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Test voltage.
        /// </summary>
        internal static string Tit_Utest {
            get {
                return ResourceManager.GetString("Tit_Utest", resourceCulture);
            }
        }
    }
}
