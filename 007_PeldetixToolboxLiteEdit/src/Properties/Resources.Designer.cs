namespace Peldetix.Toolbox.Lite.Edit.Properties {
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Peldetix.Toolbox.Lite.Edit.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Close the report viewer?.
        /// </summary>
        internal static string EXIT_CONFIRMATION_MESSAGE {
            get {
                return ResourceManager.GetString("EXIT_CONFIRMATION_MESSAGE", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to will be overwritten. Continue?.
        /// </summary>
        internal static string FILE_OVERWRITE_CONFIRMATION {
            get {
                return ResourceManager.GetString("FILE_OVERWRITE_CONFIRMATION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Loading, please wait....
        /// </summary>
        internal static string LOADING_WAIT_MESSAGE {
            get {
                return ResourceManager.GetString("LOADING_WAIT_MESSAGE", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Report viewer.
        /// </summary>
        internal static string REPORT_VIEWER {
            get {
                return ResourceManager.GetString("REPORT_VIEWER", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Saving, please wait....
        /// </summary>
        internal static string SAVING_WAIT_MESSAGE {
            get {
                return ResourceManager.GetString("SAVING_WAIT_MESSAGE", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cleaning working directory....
        /// </summary>
        internal static string STATUS_CLEANING_DIRECTORY {
            get {
                return ResourceManager.GetString("STATUS_CLEANING_DIRECTORY", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Extracting database file....
        /// </summary>
        internal static string STATUS_EXTRACTING_DATABASE_FILE {
            get {
                return ResourceManager.GetString("STATUS_EXTRACTING_DATABASE_FILE", resourceCulture);
            }
        }
    }
}
