namespace Peldetix.Toolbox.Library.Common.Ressources {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class CommonMessages {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal CommonMessages() {
        }

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Peldetix.Toolbox.Library.Common.Ressources.CommonMessages", typeof(CommonMessages).Assembly);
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
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Action aborted by user..
        /// </summary>
        public static string ACTION_ABORTED_BY_USER {
            get {
                return ResourceManager.GetString("ACTION_ABORTED_BY_USER", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Application Error.
        /// </summary>
        public static string APPLICATION_ERROR {
            get {
                return ResourceManager.GetString("APPLICATION_ERROR", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The Excel file could not be created: {0}.
        /// </summary>
        public static string EXCEL_FILE_CREATION_ERROR {
            get {
                return ResourceManager.GetString("EXCEL_FILE_CREATION_ERROR", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Exports the measurement data of the {0} to a file..
        /// </summary>
        public static string EXPORT_DESCRIPTION {
            get {
                return ResourceManager.GetString("EXPORT_DESCRIPTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The file '{0}' could not be created..
        /// </summary>
        public static string FILE_CREATION_FAILED {
            get {
                return ResourceManager.GetString("FILE_CREATION_FAILED", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The report add-in was not found..
        /// </summary>
        public static string REPORT_ADDIN_NOT_FOUND {
            get {
                return ResourceManager.GetString("REPORT_ADDIN_NOT_FOUND", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error.
        /// </summary>
        public static string SMTP_ERROR_TITLE {
            get {
                return ResourceManager.GetString("SMTP_ERROR_TITLE", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to System Inspector.
        /// </summary>
        public static string SYSTEM_INSPECTOR_TITLE {
            get {
                return ResourceManager.GetString("SYSTEM_INSPECTOR_TITLE", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The text file '{0}' could not be created..
        /// </summary>
        public static string TEXT_FILE_CREATION_ERROR {
            get {
                return ResourceManager.GetString("TEXT_FILE_CREATION_ERROR", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Data Export.
        /// </summary>
        public static string TITLE_DATA_EXPORT {
            get {
                return ResourceManager.GetString("TITLE_DATA_EXPORT", resourceCulture);
            }
        }
    }
}
