namespace Peldetix.Toolbox.Core.StaticResources {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class StaticUi {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal StaticUi() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Peldetix.Toolbox.Core.StaticResources.StaticUi", typeof(StaticUi).Assembly);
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
        ///   Looks up a localized string similar to All data in the database will be deleted. Do you want to continue?.
        /// </summary>
        internal static string ACTION_CONFIRMATION {
            get {
                return ResourceManager.GetString("ACTION_CONFIRMATION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The application is already running..
        /// </summary>
        internal static string APPLICATION_ALREADY_RUNNING_ERROR {
            get {
                return ResourceManager.GetString("APPLICATION_ALREADY_RUNNING_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The automatic update check failed:
        ///{0}.
        /// </summary>
        internal static string AUTOMATIC_UPDATE_FAILED_MESSAGE {
            get {
                return ResourceManager.GetString("AUTOMATIC_UPDATE_FAILED_MESSAGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Checking USB device....
        /// </summary>
        internal static string CHECKING_USB_DEVICE {
            get {
                return ResourceManager.GetString("CHECKING_USB_DEVICE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do you want to move the database to the new folder "{0}"?.
        /// </summary>
        internal static string CONFIRM_DATABASE_MOVE {
            get {
                return ResourceManager.GetString("CONFIRM_DATABASE_MOVE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The folder "{0}" already contains a database. Do you want to overwrite it with the current database?.
        /// </summary>
        internal static string CONFIRM_DATABASE_OVERWRITE {
            get {
                return ResourceManager.GetString("CONFIRM_DATABASE_OVERWRITE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Copying files....
        /// </summary>
        internal static string COPY_FILES {
            get {
                return ResourceManager.GetString("COPY_FILES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The USB device does not contain the latest firmware files. Do you want to copy them to the device?.
        /// </summary>
        internal static string COPY_FIRMWARE_FILES_QUESTION {
            get {
                return ResourceManager.GetString("COPY_FIRMWARE_FILES_QUESTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A critical error occurred. The application will be closed..
        /// </summary>
        internal static string CRITICAL_ERROR_APPLICATION_CLOSE {
            get {
                return ResourceManager.GetString("CRITICAL_ERROR_APPLICATION_CLOSE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The connection to the database failed..
        /// </summary>
        internal static string DATABASE_CONNECTION_FAILED {
            get {
                return ResourceManager.GetString("DATABASE_CONNECTION_FAILED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data import.
        /// </summary>
        internal static string DATA_IMPORT {
            get {
                return ResourceManager.GetString("DATA_IMPORT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Measurement data was found on the USB device {0}. Do you want to import it?.
        /// </summary>
        internal static string DATA_IMPORT_QUESTION {
            get {
                return ResourceManager.GetString("DATA_IMPORT_QUESTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There are open device connections. Close all connections and exit the application?.
        /// </summary>
        internal static string EXIT_APPLICATION_CLOSE_CONNECTIONS_QUESTION {
            get {
                return ResourceManager.GetString("EXIT_APPLICATION_CLOSE_CONNECTIONS_QUESTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do you want to exit the application?.
        /// </summary>
        internal static string EXIT_APPLICATION_QUESTION {
            get {
                return ResourceManager.GetString("EXIT_APPLICATION_QUESTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} file(s) copied to the USB device:{1}.
        /// </summary>
        internal static string FIRMWARE_COPY_REPORT {
            get {
                return ResourceManager.GetString("FIRMWARE_COPY_REPORT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to T-Base Pro {0}.
        /// </summary>
        internal static string MAIN_WINDOW_TITLE {
            get {
                return ResourceManager.GetString("MAIN_WINDOW_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The settings will be applied after a restart of the application. Do you want to restart now?.
        /// </summary>
        internal static string RESTART_TO_APPLY_SETTINGS_CONFIRMATION {
            get {
                return ResourceManager.GetString("RESTART_TO_APPLY_SETTINGS_CONFIRMATION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The external database is empty. Do you want to create the database structure now?.
        /// </summary>
        internal static string REWRITE_REMOTE_DB_SHEMA_QUESTION {
            get {
                return ResourceManager.GetString("REWRITE_REMOTE_DB_SHEMA_QUESTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Settings changed. Please restart the application to apply them..
        /// </summary>
        internal static string SETTINGS_CHANGED_LABEL_TEXT {
            get {
                return ResourceManager.GetString("SETTINGS_CHANGED_LABEL_TEXT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The connection to the SQL Server was established successfully..
        /// </summary>
        internal static string SQL_SERVER_CONNECTION_SUCCESS {
            get {
                return ResourceManager.GetString("SQL_SERVER_CONNECTION_SUCCESS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Updates are available. Do you want to download and install them now?.
        /// </summary>
        internal static string UPDATES_AVALIABLE {
            get {
                return ResourceManager.GetString("UPDATES_AVALIABLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A new version of the application is available. Do you want to install it now?.
        /// </summary>
        internal static string UPDATE_AVAILABLE {
            get {
                return ResourceManager.GetString("UPDATE_AVAILABLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Checking for updates....
        /// </summary>
        internal static string UPDATE_CHECK {
            get {
                return ResourceManager.GetString("UPDATE_CHECK", resourceCulture);
            }
        }
    }
}
