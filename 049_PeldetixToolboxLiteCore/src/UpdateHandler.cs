/*
 * Checks for updates to the application and to extra download files, using an XML document fetched
 * from a configured address, and hands the downloading to an external update.exe that sits beside
 * the assembly. HandleUpdate drives the path: it checks the setting and the updater, loads the
 * XML, then looks for an application update, and only when none is newer does it look at the
 * download entries. User questions go out as QuestionDialogMessages on the default messenger, and
 * the real work runs in their callbacks. The instance methods that read xmlDocument expect
 * LoadOnlineUpdateData to have returned true first.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.XPath;
using GalaSoft.MvvmLight.Messaging;
using log4net;
using Peldetix.Toolbox.Lite.Core.Properties;
using MessageBoxResult = System.Windows.MessageBoxResult;
using MessageBoxButton = System.Windows.MessageBoxButton;
using Peldetix.Toolbox.Library.Common;
using Peldetix.Toolbox.Library.MVVM.Extended;
using Settings = Peldetix.Toolbox.Lite.Core.Properties.Settings;

namespace Peldetix.Toolbox.Lite.Core
    {

    internal class UpdateHandler : IUpdateHandler
        {

        /// <summary>
        /// Command-line switch that selects the release candidate channel in GetUpdateType; it is
        /// assigned in the static constructor.
        /// </summary>
        public static readonly string RC;

        private const string APPDATA_VARIABLE = "%APPDATA%";

        private const string HEADER_BROWSER_DESCRIPTION = "Peldetix T-Base-Lite";

        private const string UPDATE_EXE_FILE = "update.exe";

        private const string USER_AGENT = "user-agent";

        private const string XML_NODE_DESCRIPTION = "description";

        private const string XML_NODE_DESTINATION = "destination";

        private const string XML_NODE_DOWNLOADS = "downloads";

        private const string XML_NODE_FILEMASK = "filemask";

        private const string XML_NODE_FILENAME_LITE = "filename-lite";

        private const string XML_NODE_FILENAME_LITE_RC = "filename-lite-rc";

        private const string XML_NODE_TARGET = "target";

        private const string XML_NODE_TARGET_VALUE_ANY = "ANY";

        private const string XML_NODE_TARGET_VALUE_TBASELITE = "TL";

        private const string XML_NODE_VERSION = "version";

        private const string XML_NODE_VERSION_LITE = "version-lite";

        private const string XML_NODE_VERSION_LITE_RC = "version-lite-rc";

        private const string XML_PLACEHOLDER = "*";

        private static readonly ILog log;

        private static readonly string updaterExecutable;

        /// <summary>
        /// The string form is passed to the updater and put in the request header; currentVersion
        /// holds the same value as a Version for comparisons.
        /// </summary>
        private readonly string currentApplicationVersion;

        private readonly string currentProcessName;

        private readonly Version currentVersion;

        /// <summary>
        /// Set in CheckForApplicationUpdates to UpdateFilesAddress plus the file name read from the
        /// XML.
        /// </summary>
        private string fileUrl;

        /// <summary>
        /// Setting XmlResolver to null stops LoadXml from fetching external resources that the
        /// document refers to.
        /// </summary>
        private readonly XmlDocument xmlDocument;

        static UpdateHandler ()
            {
            RC = "-rc";

            log = LogManager . GetLogger ( MethodBase . GetCurrentMethod () . DeclaringType );

            FileInfo assemblyFile = new FileInfo ( Assembly . GetExecutingAssembly () . Location );

            updaterExecutable = Path . Combine ( assemblyFile . DirectoryName, UPDATE_EXE_FILE );
            }

        public UpdateHandler ()
            {
            currentVersion = Assembly.GetExecutingAssembly () .GetName () .Version;

            currentProcessName = Process.GetCurrentProcess () .ProcessName;

            currentApplicationVersion = Assembly.GetExecutingAssembly () .GetName () .Version . ToString ();

            xmlDocument = new XmlDocument { XmlResolver = null };

            IsApplicationUpdateCanceled = false;

            }

        /// <summary>
        /// Assigned only when LoadOnlineUpdateData catches a WebException; otherwise it stays null.
        /// </summary>
        public string ErrorMessage { get ; private set; }

        /// <summary>
        /// Becomes true when the user gives any answer other than Yes to the application update
        /// question.
        /// </summary>
        public bool IsApplicationUpdateCanceled { get ; private set ; }

        /// <summary>
        /// Any command-line argument equal to "-rc", ignoring case, picks the release candidate
        /// channel: for example, "app.exe -RC" gives ToReleaseCandidateVersion. Otherwise the
        /// result is ToStableVersion.
        /// </summary>
        public static UpdateType GetUpdateType ()
            {

            UpdateType retValue = UpdateType . ToStableVersion;

            string [] args = Environment . GetCommandLineArgs ();

            if ( args != null && args . Length != 0 )
                {

                if ( args . Any (a => a . Equals ( RC, StringComparison . OrdinalIgnoreCase ) ) )
                    {
                    retValue = UpdateType . ToReleaseCandidateVersion;
                    }

                }

            return retValue;

            }

        /// <summary>
        /// Does nothing beyond logging unless the AutoUpdateServiceEnabled setting is on and
        /// update.exe exists, because every later step depends on that executable.
        /// </summary>
        public static async Task HandleUpdate ()
            {

            if ( Settings . Default . AutoUpdateServiceEnabled && CheckUpdateTool () )
                {

                log . Info ( "Automatic update check enabled. Starting updates search..." );

                UpdateType updateType = GetUpdateType ();

                var updater = new UpdateHandler ();

                bool loaded = await updater . LoadOnlineUpdateData ();

                // If the failure was an empty response and not a WebException, ErrorMessage is
                // null, and string.Format fills the placeholder with an empty string.
                if ( !loaded )
                    {
                    string message = string . Format
                                     (
                                      CultureInfo . InvariantCulture,
                                      Resources . AUTOMATIC_UPDATE_FAILED_MESSAGE,
                                      updater . ErrorMessage
                                     );
                    Messenger . Default . Send ( new WarningDialogMessage ( message ) );
                    return;

                    }

                // If updated applications, don't update other...
                if ( ! updater . CheckForApplicationUpdates ( true, updateType ) )
                    {
                    // Runs only when no newer application version is found.
                    // CheckForApplicationUpdates reports the version comparison, not the user's
                    // answer, so a declined application update still skips this step.
                    updater . CheckOtherUpdates ();
                    }

                }
             else
                {
                log . Warn ( "Automatic update search is disabled, aborting update search" );
                }

            }

        /// <summary>
        /// Passes "--multiple " followed by the argument string built in CheckOtherUpdates, and
        /// blocks the caller until the updater exits. A Win32Exception, for example when the file
        /// cannot be started, is shown as a warning.
        /// </summary>
        public static void StartMultiDownload ( string arg )
            {

            try
                {

                ProcessStartInfo processStartInfo = new ProcessStartInfo ( updaterExecutable )
                                                       {
                                                        Arguments = "--multiple "
                                                                          + arg
                                                       };

                Process process = Process . Start ( processStartInfo );
                process . WaitForExit ();

                }
            catch ( Win32Exception ex )
                {

                Messenger . Default . Send ( new WarningDialogMessage ( ex . Message ) );

                }

            }

        public bool CheckForApplicationUpdates ( bool autoStart, UpdateType updateType )
            {

            bool retValue = false;

            XmlNode versionNode = null;

            switch ( updateType )
                {

                case UpdateType . ToStableVersion :

                    log . Info ( "Checking update for the stable version" );
                    versionNode = xmlDocument . DocumentElement . SelectSingleNode ( XML_NODE_VERSION_LITE );
                    break;

                case UpdateType . ToReleaseCandidateVersion :

                    log . Info ( "Checking update for the test version" );
                    versionNode = xmlDocument . DocumentElement . SelectSingleNode ( XML_NODE_VERSION_LITE_RC );
                    break;

                }

            Version serverVersion = Version . Parse ( versionNode . InnerText );

            if ( serverVersion > currentVersion )
                {

                log . Info ( $"Application update found. Current version: {currentVersion}, new version: {serverVersion}" );

                retValue = true;

                // When autoStart is false, only the comparison result is returned and no dialog is
                // sent.
                if ( autoStart ) // Do not start updating, if function was called from elsewhere.
                    {

                    XmlNode downloadFileNameNode = null;

                    switch ( updateType )
                        {

                        case UpdateType . ToStableVersion :

                            downloadFileNameNode = xmlDocument . DocumentElement . SelectSingleNode ( XML_NODE_FILENAME_LITE );
                            break;

                        case UpdateType . ToReleaseCandidateVersion :

                            downloadFileNameNode = xmlDocument . DocumentElement . SelectSingleNode ( XML_NODE_FILENAME_LITE_RC );
                            break;

                        }

                    // The two parts are joined with no separator, so UpdateFilesAddress needs a
                    // trailing slash: a base ending in "/" plus "setup.exe" yields that base
                    // followed by setup.exe.
                    fileUrl = Settings.Default.UpdateFilesAddress + downloadFileNameNode.InnerText;

                    // The callback runs whenever the receiver answers the dialog, so this method
                    // can return before the user decides. Only Yes starts the update process.
                    Messenger . Default . Send ( new QuestionDialogMessage ( Resources . UPDATE_AVAILABLE, r =>
                        {

                        if ( r == MessageBoxResult . Yes )
                            {
                            StartApplicationUpdate ( downloadFileNameNode . InnerText, fileUrl );
                            }
                         else
                            {
                            IsApplicationUpdateCanceled = true;
                            }

                        }, MessageBoxButton . YesNo ) );

                    }

                }

            return retValue;

            }

        /// <summary>
        /// Each child of the downloads node whose target is ANY or TL is expected to have version,
        /// description, filemask, destination and url children. The "*" in the filemask is replaced
        /// by the version: for example, mask data_*.bin with version 5 gives data_5.bin. An entry
        /// whose file already exists in its destination is skipped. Otherwise every file matching
        /// the original mask is queued for deletion and a --multi segment is added.
        /// </summary>
        public void CheckOtherUpdates ()
            {

            log . Info ( "Checking other updates..." );

            XmlNode downloadsNode = xmlDocument . DocumentElement . SelectSingleNode ( XML_NODE_DOWNLOADS );

            StringBuilder stringBuilder = new StringBuilder ();

            List < string > fileList = new List < string > ();

            if ( downloadsNode != null && downloadsNode.HasChildNodes )
                {

                foreach ( XmlNode downloadNode in downloadsNode.ChildNodes )
                    {

                    string target = downloadNode . SelectSingleNode ( XML_NODE_TARGET ) . InnerText;

                    if ( target == XML_NODE_TARGET_VALUE_ANY ||
                            target == XML_NODE_TARGET_VALUE_TBASELITE )
                        {

                        string version = downloadNode . SelectSingleNode ( XML_NODE_VERSION ) .InnerText;

                        string description = downloadNode . SelectSingleNode ( XML_NODE_DESCRIPTION ) .InnerText;

                        string filemask = downloadNode . SelectSingleNode ( XML_NODE_FILEMASK ) .InnerText;

                        string serverFilename = filemask . Replace ( XML_PLACEHOLDER, version ) ;

                        log . Debug ( "Checking update file " + serverFilename );

                        DirectoryInfo directory = CheckDownloadDirectory (downloadNode .SelectSingleNode ( XML_NODE_DESTINATION ) .InnerText);

                        // The file name is used as a search pattern; with no wildcards it matches
                        // just that exact name.
                        bool fileExists = directory . GetFiles ( serverFilename ) . Any ();

                        if ( fileExists )
                            {

                            log . Debug ( serverFilename + " already exists, skipping..." );

                            continue;

                            }

                        log . Info ( serverFilename + " will be an update." );

                        // The mask still holds "*", so it matches files of any version in the
                        // folder; the new version was just shown to be absent, so these are the
                        // files that the new one replaces.
                        foreach ( FileInfo sameDayFiles in directory . GetFiles (filemask) . ToList () )
                            {

                            fileList . Add ( sameDayFiles . FullName );

                            }

                        // The url node text and the file name are joined with no separator added
                        // between them.
                        string url = downloadNode.SelectSingleNode("url").InnerText + serverFilename;

                        // Adds a segment of the form --multi "folder;file;url;description", with
                        // every double quote removed from the content so the quoted value stays
                        // one argument.
                        stringBuilder . Append ( " --multi \"" + ( directory.FullName + ";" + serverFilename + ";" + url + ";" + description ) . Replace ( "\"", string . Empty ) + "\"" ) ;
                        }
                    }
                }

            // Empty when no entry needs a download; RemoveExistingAndDoDownload then neither asks
            // nor deletes anything.
            string use2010Multiple = stringBuilder . ToString () ;

            RemoveExistingAndDoDownload ( fileList, use2010Multiple );

            }

        /// <summary>
        /// Runs only if update.exe exists, passes each value wrapped in quotes, and blocks until
        /// the updater exits. A Win32Exception is logged and shown as a warning.
        /// </summary>
        public void DownloadItem ( string destinationFolder, string downloadUrl, string filename )
            {

            try
                {

                if ( CheckUpdateTool() )
                    {

                    ProcessStartInfo processStartInfo = new ProcessStartInfo ( updaterExecutable )
                                                           {
                                                            Arguments = string . Format
                                                                              (
                                                                               CultureInfo . InvariantCulture,
                                                                               /* -p processname -v applicationversion -l downloaddestinationdirectory -u downloadurl -f serverfilename */
                                                                               "-p {0} -v {1} -l {2} -u {3} -f {4}",
                                                                               "\"" + currentProcessName + "\"",
                                                                               "\"" + currentApplicationVersion + "\"",
                                                                               "\"" + destinationFolder + "\"",
                                                                               "\"" + downloadUrl + "\"",
                                                                               "\"" + filename + "\""
                                                                              )
                                                           };

                    log . Info ( "Starting downloader with arguments: " + processStartInfo . Arguments );

                    Process process = Process . Start ( processStartInfo );
                    process . WaitForExit ();

                    }
                }
            catch ( Win32Exception ex )
                {

                log . Error ( ex.Message, ex );

                Messenger . Default . Send ( new WarningDialogMessage ( ex . Message ) );

                }
            }

        /// <summary>
        /// Appends "?=" and a fresh GUID to the configured address, so every request uses a
        /// different URL. It returns false on an empty body or a WebException, and true once the
        /// XML is loaded into xmlDocument. An XmlException from LoadXml is not caught here.
        /// </summary>
        public async Task<bool> LoadOnlineUpdateData ()
            {

            log . Info ( "Loading update info file..." );

            try
                {
                using ( var client = new WebClient() )
                    {

                    client . Encoding = Encoding . UTF8 ;

                    // The user-agent value is a fixed client name followed by the current version.
                    client.Headers.Add(USER_AGENT, "Peldetix T-Base-Lite " + currentApplicationVersion);

                    string url = string . Format ( "{0}?={1}", Settings . Default . UpdateXmlFileAddress, Guid . NewGuid () ) ;

                    log . Debug ( "Downloading, url: " + url );

                    string xmlString = await client.DownloadStringTaskAsync ( url );

                    if ( string . IsNullOrEmpty ( xmlString ) )
                        {

                        log . Warn ( "Failed to download update file from address \"" + url + "\", aborting update" );

                        return false;

                        }

                    xmlDocument . LoadXml ( xmlString );

                    log . Debug ( "Update info file loaded OK" );

                    return true;

                    }
                }
            catch ( WebException ex )
                {

                log . Error ( "Unable to download update data.", ex );

                ErrorMessage = ex . Message;

                return false;
                }
            }

        /// <summary>
        /// Builds a path "ray-" plus a GUID under the temp folder (this method does not create it)
        /// and starts update.exe with -v, -l, -f, -u and the -r -d flags. Unlike the other
        /// launches, it does not wait for the process to exit. A null process is logged as an
        /// error.
        /// </summary>
        public void StartApplicationUpdate ( string serverFilename, string downloadUrl )
            {

            log . Info ( "Starting application update: " + downloadUrl );

            try
                {

                string tmpDirectory = Path.Combine ( Path .GetTempPath () , string . Format ( "ray-{0}" , Guid.NewGuid () ) ) ;

                ProcessStartInfo processStartInfo = new ProcessStartInfo ( updaterExecutable )
                                                       {
                                                        Arguments = "-v " + currentApplicationVersion + " -l " + QuoteArgument ( tmpDirectory ) + " -f " + QuoteArgument ( serverFilename )
                                                                  + " -u " + QuoteArgument ( downloadUrl ) + " -r -d"
                                                       };

                log . Info ( "Update arguments: " + processStartInfo . Arguments + ", starting updater process..." );

                Process updateProcess = Process . Start ( processStartInfo );

                if ( updateProcess != null )
                    {

                    log . Info ( $"Update process with id {updateProcess.Id} started..." );

                    }
                else
                    {
                    log . Error ( "Update process is null. Failed to start update process. Check windows events for errors" );
                    }
                }
            catch ( Win32Exception ex )
                {

                Messenger . Default . Send ( new WarningDialogMessage ( ex . Message ) );

                }
            }

        /// <summary>
        /// Wraps the value in double quotes after removing any quotes inside it; null becomes "".
        /// For example, a"b gives "ab".
        /// </summary>
        private static string QuoteArgument ( string value )
            {
            return "\"" + ( value ?? string . Empty ) . Replace ( "\"", string . Empty ) + "\"";
            }

        /// <summary>
        /// If the path contains %APPDATA%, the greedy pattern replaces everything up to and
        /// including the last occurrence with the roaming AppData folder: for example,
        /// x%APPDATA%\Tool\Maps becomes &lt;AppData&gt;\Tool\Maps. Other paths are combined with
        /// the current directory, and Path.Combine leaves a rooted path unchanged. A missing
        /// directory is created.
        /// </summary>
        private static DirectoryInfo CheckDownloadDirectory ( string path )
            {
            log . Info ( "Checking target directory, argument: " + path );

            string directoryPath = null;
            if ( path . Contains ( APPDATA_VARIABLE ) )
                {
                string appData = Environment . GetFolderPath ( Environment . SpecialFolder . ApplicationData );
                string pattern = ".*" + APPDATA_VARIABLE;
                directoryPath = Regex . Replace ( path, pattern, appData );
                }
            else
                {
                directoryPath = Path . Combine ( Environment . CurrentDirectory, path );
                }

            log . Debug ( "Checking target directory " + directoryPath + "..." );

            var directoryInfo = new DirectoryInfo ( directoryPath );

            if ( ! directoryInfo . Exists )
                {
                log . Info ( "Target directory does not exists, creating " + directoryPath );

                directoryInfo . Create ();
                // Refresh updates the cached Exists value after Create, so the check below sees
                // the real state.
                directoryInfo . Refresh ();
                }
            else
                {
                log . Info ( "Target directory already exists OK" );
                }

            if ( ! directoryInfo . Exists )
                {
                throw new ToolboxException ( "Update service, failed to create directory" );
                }

            return directoryInfo;
            }

        /// <summary>
        /// An empty argument string returns without sending a dialog. After Yes, the old files are
        /// deleted before the multi-download starts.
        /// </summary>
        private static void RemoveExistingAndDoDownload ( List < string > filesToRemoveList, string downloadArgsString )
            {

            log . Info ( "Starting multiple download with argument: " + downloadArgsString );

            if ( ! String . IsNullOrEmpty ( downloadArgsString ) )
                {

                log . Debug ( "Sending question dialog message..." );

                var dialogMessage = new QuestionDialogMessage ( Resources . UPDATES_AVALIABLE, r =>
                    {

                    log . Info ( $"Dialog message result { r }" );

                    if ( r == MessageBoxResult . Yes )
                        {
                        RemoveFiles ( filesToRemoveList );
                        StartMultiDownload ( downloadArgsString );
                        }
                    else
                        {
                        log . Info ( "Updates download aborted by user." );
                        }

                    }, MessageBoxButton . YesNo );

                // Show dialog to update files
                Messenger . Default . Send ( dialogMessage );

                }
            }

        /// <summary>
        /// A null list is ignored. An UnauthorizedAccessException is logged and the loop moves on
        /// to the next file; other exceptions from File.Delete are not caught.
        /// </summary>
        private static void RemoveFiles ( IList < string > fileList )
            {

            if ( fileList != null )
                {

                foreach ( string filepath in fileList )
                    {
                    try
                        {

                        log . Info ( "Deleting " + filepath );

                        File . Delete ( filepath );

                        }
                    catch ( UnauthorizedAccessException ex )
                        {

                        log . Error ( ex.Message, ex );

                        }
                    }
                }

            }

        /// <summary>
        /// Checks that update.exe exists at the fixed path; HandleUpdate and DownloadItem skip
        /// their work when this returns false.
        /// </summary>
        private static bool CheckUpdateTool()
            {

            log . Info ( "Checking update tool (" + updaterExecutable + ")..." );

            bool retValue = File . Exists ( updaterExecutable );

            if ( retValue )
                {

                log . Info ( updaterExecutable + " found OK" ) ;

                }
             else
                {

                log . Fatal ( updaterExecutable + " could not be found!" ) ;

                }

            return retValue;
            }

        }
    }
