namespace Peldetix.Toolbox.Library.Driver {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class DriverBase_Resources {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal DriverBase_Resources() {
        }

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Peldetix.Toolbox.Library.Driver.DriverBase_Resources", typeof(DriverBase_Resources).Assembly);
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
        ///   Looks up a localized string similar to The ActiveSync connection to the device failed..
        /// </summary>
        internal static string ActiveSyncConnectionFailed {
            get {
                return ResourceManager.GetString("ActiveSyncConnectionFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to No device found. Please check the USB connection..
        /// </summary>
        internal static string CheckUSBConnection {
            get {
                return ResourceManager.GetString("CheckUSBConnection", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The device is already connected..
        /// </summary>
        internal static string DeviceAlreadyConnected {
            get {
                return ResourceManager.GetString("DeviceAlreadyConnected", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Internal connection error..
        /// </summary>
        internal static string InternalConnectionError {
            get {
                return ResourceManager.GetString("InternalConnectionError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The property PortName is not set..
        /// </summary>
        internal static string MissingPropertyPortName {
            get {
                return ResourceManager.GetString("MissingPropertyPortName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to No communication with the device on the serial port..
        /// </summary>
        internal static string NoComDeviceCommunication {
            get {
                return ResourceManager.GetString("NoComDeviceCommunication", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The TCP/IP socket could not be opened..
        /// </summary>
        internal static string TCPIPSocketFailed {
            get {
                return ResourceManager.GetString("TCPIPSocketFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unknown error..
        /// </summary>
        internal static string UnknownError {
            get {
                return ResourceManager.GetString("UnknownError", resourceCulture);
            }
        }
    }
}
