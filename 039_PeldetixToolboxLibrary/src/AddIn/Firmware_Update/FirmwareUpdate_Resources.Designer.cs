namespace Peldetix.Toolbox.Library.AddIn.Firmware_Update {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class FirmwareUpdate_Resources {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal FirmwareUpdate_Resources() {
        }

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Peldetix.Toolbox.Library.AddIn.Firmware_Update.FirmwareUpdate_Resources", typeof(FirmwareUpdate_Resources).Assembly);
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
        ///   Looks up a localized string similar to Firmware Update.
        /// </summary>
        internal static string FIRMWARE_UPDATE {
            get {
                return ResourceManager.GetString("FIRMWARE_UPDATE", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The firmware update failed: .
        /// </summary>
        internal static string FirmwareUpdateFailed {
            get {
                return ResourceManager.GetString("FirmwareUpdateFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Firmware Update.
        /// </summary>
        internal static string FirmwareUpdateMsgTitle {
            get {
                return ResourceManager.GetString("FirmwareUpdateMsgTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The firmware was updated successfully..
        /// </summary>
        internal static string FirmwareUpdateSuccessfully {
            get {
                return ResourceManager.GetString("FirmwareUpdateSuccessfully", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Invalid firmware file.
        /// </summary>
        internal static string InvalidFirmwareFile {
            get {
                return ResourceManager.GetString("InvalidFirmwareFile", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Step {0} of {1}.
        /// </summary>
        internal static string ProgressMsg {
            get {
                return ResourceManager.GetString("ProgressMsg", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to ({0}).
        /// </summary>
        internal static string ProgressText {
            get {
                return ResourceManager.GetString("ProgressText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Do you really want to cancel the firmware update?.
        /// </summary>
        internal static string QUESTION_CANCEL_UPDATE {
            get {
                return ResourceManager.GetString("QUESTION_CANCEL_UPDATE", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The firmware was updated successfully. Please restart the device..
        /// </summary>
        internal static string RebootAfterFirmwareUpdateMsg {
            get {
                return ResourceManager.GetString("RebootAfterFirmwareUpdateMsg", resourceCulture);
            }
        }
    }
}
