// The strings DeviceController reads (Resources.resx), written by hand in the shape of a
// StronglyTypedResourceBuilder class.
namespace Peldetix.Toolbox.Lite.Device.Properties {
    
    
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Peldetix.Toolbox.Lite.Device.Properties.Resources", typeof(Resources).Assembly);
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
        ///   Looks up a localized string similar to A firmware update is available for the device. Update now?.
        /// </summary>
        internal static string FIRMWARE_UPDATE_QUESTION {
            get {
                return ResourceManager.GetString("FIRMWARE_UPDATE_QUESTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The device firmware has no valid licence for T-Base Lite.
        /// </summary>
        internal static string INVALID_LICENCE_MESSAGE {
            get {
                return ResourceManager.GetString("INVALID_LICENCE_MESSAGE", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Connected.
        /// </summary>
        internal static string STATUS_CONNECTED {
            get {
                return ResourceManager.GetString("STATUS_CONNECTED", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Connecting....
        /// </summary>
        internal static string STATUS_CONNECTING {
            get {
                return ResourceManager.GetString("STATUS_CONNECTING", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Not connected.
        /// </summary>
        internal static string STATUS_NOT_CONNECTED {
            get {
                return ResourceManager.GetString("STATUS_NOT_CONNECTED", resourceCulture);
            }
        }
    }
}
