namespace Peldetix.Toolbox.Device.TRSpyMark2.Resources {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class MainRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal MainRes() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Peldetix.Toolbox.Device.TRSpyMark2.Resources.MainRes", typeof(MainRes).Assembly);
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
        ///   Looks up a localized string similar to The boot loader of the device is not supported..
        /// </summary>
        internal static string BOOT_LOADER_NOT_SUPPORTED {
            get {
                return ResourceManager.GetString("BOOT_LOADER_NOT_SUPPORTED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Communication error: the device does not answer..
        /// </summary>
        internal static string COMMUNICATIONERROR {
            get {
                return ResourceManager.GetString("COMMUNICATIONERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Erasing the flash memory.
        /// </summary>
        internal static string ERASE_FLASH {
            get {
                return ResourceManager.GetString("ERASE_FLASH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error.
        /// </summary>
        internal static string ERROR {
            get {
                return ResourceManager.GetString("ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The firmware file was not found..
        /// </summary>
        internal static string FIRMWARE_FILE_NOT_FOUND {
            get {
                return ResourceManager.GetString("FIRMWARE_FILE_NOT_FOUND", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The flash memory could not be erased..
        /// </summary>
        internal static string FIRMWARE_NOT_ERASED {
            get {
                return ResourceManager.GetString("FIRMWARE_NOT_ERASED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The monitor of the device is not ready or not supported..
        /// </summary>
        internal static string MONITOR_NOT_READY_OR_NOT_SUPPORTED {
            get {
                return ResourceManager.GetString("MONITOR_NOT_READY_OR_NOT_SUPPORTED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to *.spf.
        /// </summary>
        internal static string SPF_FILE_TYPE {
            get {
                return ResourceManager.GetString("SPF_FILE_TYPE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Checking the firmware file.
        /// </summary>
        internal static string STEP_1_DESCRIPTION {
            get {
                return ResourceManager.GetString("STEP_1_DESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Starting the monitor.
        /// </summary>
        internal static string STEP_2_DESCRIPTION {
            get {
                return ResourceManager.GetString("STEP_2_DESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Erasing the flash memory.
        /// </summary>
        internal static string STEP_3_DESCRIPTION {
            get {
                return ResourceManager.GetString("STEP_3_DESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Downloading the firmware.
        /// </summary>
        internal static string STEP_4_DESCRIPTION {
            get {
                return ResourceManager.GetString("STEP_4_DESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Checking the flash memory.
        /// </summary>
        internal static string STEP_5_DESCRIPTION {
            get {
                return ResourceManager.GetString("STEP_5_DESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Restarting the device.
        /// </summary>
        internal static string STEP_6_DESCRIPTION {
            get {
                return ResourceManager.GetString("STEP_6_DESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The firmware update is complete..
        /// </summary>
        internal static string STEP_8_DESCRIPTION {
            get {
                return ResourceManager.GetString("STEP_8_DESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unknown error..
        /// </summary>
        internal static string UNKNOWN_ERROR {
            get {
                return ResourceManager.GetString("UNKNOWN_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The firmware update was aborted. The device has no valid firmware; please repeat the update..
        /// </summary>
        internal static string UPDATE_ABORTED_MESSAGE {
            get {
                return ResourceManager.GetString("UPDATE_ABORTED_MESSAGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Firmware Update.
        /// </summary>
        internal static string UPDATE_ABORTED_TITLE {
            get {
                return ResourceManager.GetString("UPDATE_ABORTED_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The firmware download could not be started..
        /// </summary>
        internal static string UPDATE_ERROR {
            get {
                return ResourceManager.GetString("UPDATE_ERROR", resourceCulture);
            }
        }
    }
}
