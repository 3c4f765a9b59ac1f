using System;
using System.Windows.Forms;
using System.IO;

using Peldetix.Toolbox.Library.Controls;
using Peldetix.Toolbox.Library.Common.Ressources;
using Peldetix.Toolbox.Library.Common.Exceptions;

namespace Peldetix.Toolbox.Library.Common
{
    /// <summary>
    /// Represents a class to record current environment and system properties, like Operating System version.
    /// </summary>
    public class SystemInspector
    {
        #region ATTRIBUTES

        /// <summary>
        /// Represents the information about operating systems, such as name and
        /// kernel version.
        /// </summary>
        private string osVersion;

        /// <summary>
        /// Caches the location of "My Documents" folder for the user.
        /// </summary>
        private string userMyDocumentsPath;

        #endregion

        #region CONSTANTS

        /// <summary>
        /// Caches the string "5.1" to identify a Windows XP based operating system.
        /// </summary>
        private const string WIN_XP = "5.1";
        /// <summary>
        /// Caches the string "5.2" to identify a Windows Server 2003 based
        /// operating system.
        /// </summary>
        private const string WIN_SERVER_2003 = "5.2";
        /// <summary>
        /// Caches the string "6.0" to identify a Windows Vista or a Windows
        /// Server 2008 based operating system.
        /// </summary>
        private const string WIN_VISTA_AND_SERVER_2008 = "6.0";
        /// <summary>
        /// Caches the string "6.1" to identify a Windows 7 or a Windows
        /// Server 2008 R2 based operating system.
        /// </summary>
        private const string WIN_7_AND_SERVER_2008_R2 = "6.1";
        
        /// <summary>
        /// Caches the string for the complete path to the remote application
        /// data directory.
        /// </summary>
        private const string REMOTE_APP_DATA_PATH = "\\RemoteAppData";

        /// <summary>
        /// File name for the log file that is created in Peldetix folder
        /// </summary>
        private const string LOG_FILE_NAME = "\\toolbox.log";

        #endregion

        #region CONSTRUCTOR

        /// <summary>
        /// Default constructor.
        /// Caches and prepares all available system properties.
        /// </summary>
        public SystemInspector()
        {
            // The version is detected once here; a failure during detection shows a dialog from
            // inside this constructor.
            this.osVersion = GetOperatingSystemVersion();
            // Cached, but UserDocumentSettingsPath queries the folder again on each call instead
            // of using this value.
            this.userMyDocumentsPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);          
        }

        #endregion

        #region PROPERTIES

        /// <summary>
        /// Gets a string with the current operating system, such as Windows XP, Windows 7,
        /// Windows Vista, etc.
        /// </summary>
        public string GetOSVersion
        {
            get { return this.osVersion; }
        }

        /// <summary>
        /// Gets the platform-specific path where user documents are stored,
        /// such as "My Documents" folder.
        /// </summary>
        public string UserDocumentSettingsPath
        {
            get 
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }
        }

        /// <summary>
        /// Gets the path where the executable for the standalone application is located.
        /// </summary>
        /// <returns>Path where the executable for the application is located.</returns>
        public string GetApplicationPath()
        {
            return Application.StartupPath;
        }

        /// <summary>
        /// Gets the file name that contains the fired exceptions that have occurred in this embedded library
        /// </summary>
        public string LogFileName
        {
            get
            {
                // Strips the leading backslash so only the bare file name "toolbox.log" is
                // returned.
                return LOG_FILE_NAME.Substring(1);
            }
        }

        /// <summary>
        /// Gets the path of the folder that holds the log file that contains the fired exceptions.
        /// </summary>
        public string LogFilePath
        {
            get
            {
                // Application.UserAppDataPath includes company, product and version, so the folder
                // changes with each application version.
                return Application.UserAppDataPath + @"\Peldetix";
            }
        }

        /// <summary>
        /// Gets the complete path, totally good to read or write the log file.
        /// </summary>
        /// <returns>Full path that ends with the log file name</returns>
        public string LogFileFullName
        {
            get
            {
                // LOG_FILE_NAME already starts with a backslash, so the parts join without an
                // extra separator.
                return String.Format("{0}{1}{2}", Application.UserAppDataPath, @"\Peldetix", LOG_FILE_NAME);
            }
        }

        /// <summary>
        /// Gets the location in the file system where all system data files should be
        /// saved.
        /// </summary>
        /// <returns>
        /// Absolute path where system settings files should be saved.
        /// </returns>
        public string FolderToSaveData
        {
            get
            {
                // XP, Server 2003, Vista, Server 2008, Windows 7 and Server 2008 R2 all map to the
                // same folder under the startup path.
                if (osVersion.Equals(OSVersion.WindowsXP))
                    return Application.StartupPath + REMOTE_APP_DATA_PATH;

                else if (osVersion.Equals(OSVersion.WindowsVista) || osVersion.Equals(OSVersion.Windows_7))
                    return Application.StartupPath + REMOTE_APP_DATA_PATH;

                // Any other system, including newer Windows versions, gets an empty path and
                // callers must handle it.
                return String.Empty;
            }
        }

        #endregion

        #region CLASS METHODS

        /// <summary>
        /// Gets a string with the current operating system version.
        /// Eg. Windows XP, Windows Vista, Windows 7, etc.
        /// </summary>
        /// <returns>Current operating system version identification</returns>
        private string GetOperatingSystemVersion()
        {
            String strOperatingSystem = String.Empty;
            try
            {

                // Matching uses substrings of the full version string, so any text containing
                // "5.1" elsewhere, such as in the build or service pack, could match.
                strOperatingSystem = Environment.OSVersion.VersionString;

                // The order of checks matters: the first version found in the string wins.
                if (strOperatingSystem.Contains(WIN_XP) || strOperatingSystem.Contains(WIN_SERVER_2003))
                {
                    return OSVersion.WindowsXP;
                }
                else if (strOperatingSystem.Contains(WIN_VISTA_AND_SERVER_2008))
                {
                    return OSVersion.WindowsVista;
                }
                else if (strOperatingSystem.Contains(WIN_7_AND_SERVER_2008_R2))
                {
                    return OSVersion.Windows_7;              
                }
                else return String.Empty;

            }
            catch (Exception ex)
            {
                // Errors are shown in a modal dialog and logged, so this needs a UI thread and
                // blocks until the user closes it.
                using (InfoBox info = new InfoBox(CommonMessages.SYSTEM_INSPECTOR_TITLE, ex.Message, ex.StackTrace, LogType.Error))
                {
                    info.addToLog(this.GetType(), "GetOperationSystemVersion", ex.Message, ex.StackTrace);
                    info.ShowDialog();
                }
                return String.Empty;
            }
        }
        #endregion
    }
}
