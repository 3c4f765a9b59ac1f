namespace Peldetix.Toolbox.Device.WR50 {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class FirmwareUpdate_Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal FirmwareUpdate_Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Peldetix.Toolbox.Device.WR50.FirmwareUpdate_Resources", typeof(FirmwareUpdate_Resources).Assembly);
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
        ///   Looks up a localized string similar to zip.
        /// </summary>
        internal static string DefaultExtension {
            get {
                return ResourceManager.GetString("DefaultExtension", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Loads new firmware into the device..
        /// </summary>
        internal static string Description {
            get {
                return ResourceManager.GetString("Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Firmware update|.
        /// </summary>
        internal static string Filter {
            get {
                return ResourceManager.GetString("Filter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Checking the firmware file.
        /// </summary>
        internal static string Step1Description {
            get {
                return ResourceManager.GetString("Step1Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The file '{0}' is not a valid firmware file..
        /// </summary>
        internal static string Step1InvalidFirmwareFile {
            get {
                return ResourceManager.GetString("Step1InvalidFirmwareFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Creating the update folder on the device.
        /// </summary>
        internal static string Step2Description {
            get {
                return ResourceManager.GetString("Step2Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The folder '{0}' could not be created on the device..
        /// </summary>
        internal static string Step2DirectoryError {
            get {
                return ResourceManager.GetString("Step2DirectoryError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Clearing the update folder on the device.
        /// </summary>
        internal static string Step3Description {
            get {
                return ResourceManager.GetString("Step3Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The folder '{0}' on the device could not be cleared..
        /// </summary>
        internal static string Step3DirectoryClearError {
            get {
                return ResourceManager.GetString("Step3DirectoryClearError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Copying the firmware file to the device.
        /// </summary>
        internal static string Step4Description {
            get {
                return ResourceManager.GetString("Step4Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The file '{0}' could not be copied to '{1}' on the device..
        /// </summary>
        internal static string Step4CopyError {
            get {
                return ResourceManager.GetString("Step4CopyError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Extracting the firmware on the device.
        /// </summary>
        internal static string Step5Description {
            get {
                return ResourceManager.GetString("Step5Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The file '{0}' could not be extracted on the device..
        /// </summary>
        internal static string Step5TempFileExtractionFailed {
            get {
                return ResourceManager.GetString("Step5TempFileExtractionFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Deleting the temporary file on the device.
        /// </summary>
        internal static string Step6Description {
            get {
                return ResourceManager.GetString("Step6Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The temporary file '{0}' could not be deleted..
        /// </summary>
        internal static string Step6TempFileDeleteError {
            get {
                return ResourceManager.GetString("Step6TempFileDeleteError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Restarting the device.
        /// </summary>
        internal static string Step7Description {
            get {
                return ResourceManager.GetString("Step7Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The device could not be restarted..
        /// </summary>
        internal static string Step7RebootError {
            get {
                return ResourceManager.GetString("Step7RebootError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The firmware update is complete..
        /// </summary>
        internal static string Step8Description {
            get {
                return ResourceManager.GetString("Step8Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Firmware Update.
        /// </summary>
        internal static string Title {
            get {
                return ResourceManager.GetString("Title", resourceCulture);
            }
        }
    }
}
