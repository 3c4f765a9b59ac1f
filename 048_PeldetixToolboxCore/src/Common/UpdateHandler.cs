/*
 * Checks an online XML manifest for a newer application build and for extra downloadable files,
 * and hands the actual downloading to an external updater executable. HandleUpdate runs the whole
 * sequence on a background task. LoadOnlineUpdateData fills the shared XmlDocument, which
 * CheckForApplicationUpdates and CheckOtherUpdates then read, so loading must come first and
 * succeed. The user is asked through messenger dialogs before anything is installed or deleted.
 * The answers arrive in callbacks, so an update check returns before the user decides.
 */
namespace Peldetix.Toolbox.Core.Common
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Xml;
    using GalaSoft.MvvmLight.Messaging;
    using Peldetix.Toolbox.Core.StaticResources;
    using Peldetix.Toolbox.Library.Common;
    using Peldetix.Toolbox.Library.Helpers;
    using Peldetix.Toolbox.Library.MVVM;
    using Peldetix.Toolbox.Library.MVVM.CommonMessages;
    using Peldetix.Toolbox.Library.MVVM.Extended;
    using log4net;
    using Peldetix.Toolbox.Core.Properties;

    internal class UpdateHandler : IUpdateHandler
    {
        /// <summary>
        /// Command-line switch, matched case-insensitively, that selects the release-candidate
        /// channel.
        /// </summary>
        public static readonly string RC = "-rc";

        private const string APPDATA_VARIABLE = "%APPDATA%";
        private const string HEADER_BROWSER_DESCRIPTION = "Peldetix T-Base";
        private const string UPDATE_EXE_FILE = "update.exe";
        private const string USER_AGENT = "user-agent";
        private const string XML_NODE_DESCRIPTION = "description";
        private const string XML_NODE_DESTINATION = "destination";

        private const string XML_NODE_DOWNLOADS = "downloads";
        private const string XML_NODE_FILEMASK = "filemask";
        private const string XML_NODE_FILENAME_PRO_RC = "filename-pro-rc";
        private const string XML_NODE_FILENAME_PRP = "filename-pro";
        private const string XML_NODE_TARGET = "target";
        private const string XML_NODE_TARGET_VALUE_ANY = "ANY";
        private const string XML_NODE_TARGET_VALUE_TBASEPRO = "TP";
        private const string XML_NODE_VERSION = "version";
        private const string XML_NODE_VERSION_PRO = "version-pro";
        private const string XML_NODE_VERSION_PRO_RC = "version-pro-rc";
        private const string XML_PLACEHOLDER = "*";

        private static readonly ILog log;
        /// <summary>
        /// Path of the external updater, fixed once by the static constructor and used by every
        /// updater start in this class.
        /// </summary>
        private static readonly string updaterExecutable;
        /// <summary>
        /// Holds the same assembly version as currentVersion, kept as text for the user-agent
        /// header and the updater's -v argument; currentVersion is the comparable Version.
        /// </summary>
        private readonly string currentApplicationVersion;
        private readonly string currentProcessName;
        private readonly Version currentVersion;
        /// <summary>
        /// Set only when CheckForApplicationUpdates finds a newer build with autoStart on: the
        /// configured update files address followed by the server file name.
        /// </summary>
        private string fileUrl;
        /// <summary>
        /// Shared manifest filled by LoadOnlineUpdateData; the null XmlResolver keeps loading from
        /// fetching any external DTD or entity.
        /// </summary>
        private readonly XmlDocument xmlDocument;

        static UpdateHandler()
        {
            log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

            // get directory of core lib to retrieve update executable
            var fileInfo = new FileInfo(Assembly.GetExecutingAssembly().Location);
            // The updater is looked up beside the executing assembly, not in the working
            // directory, so it must ship in the same folder as this library.
            updaterExecutable = Path.Combine(fileInfo.DirectoryName, UPDATE_EXE_FILE);
            log.Info("Set update executable to " + updaterExecutable);
        }

        public UpdateHandler()
        {
            currentVersion = Assembly.GetExecutingAssembly().GetName().Version;
            currentProcessName = Process.GetCurrentProcess().ProcessName;
            currentApplicationVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            xmlDocument = new XmlDocument { XmlResolver = null };
            IsApplicationUpdateCanceled = false;
        }

        public string ErrorMessage { get; private set; }

        public bool IsApplicationUpdateCanceled { get; private set; }

        /// <summary>
        ///     Gets the type of the update.
        /// </summary>
        /// <param name="commandArgs">The command args.</param>
        /// <returns></returns>
        public static UpdateType GetUpdateType(string[] commandArgs)
        {
            // An argument equal to -rc, in any case and at any position, picks the
            // release-candidate channel. Null, empty or other arguments give the stable one, so
            // None is never returned.
            var updateType = UpdateType.ToStableVersion;
            if (commandArgs != null && commandArgs.Length > 0)
            {
                if (commandArgs.Any(a => a.Equals(RC, StringComparison.OrdinalIgnoreCase)))
                {
                    updateType = UpdateType.ToReleaseCandidateVersion;
                }
            }
            return updateType;
        }

        public static void HandleUpdate(string[] args)
        {
            log.Info("Starting async update handler...");

            TaskHelper.OnFaultedTaskContinueAction(
                Task.Factory
                    .StartNew(
                        t =>
                        {
                            // One message object with one random id is sent to register the
                            // progress display and sent again from finally to remove it, so the
                            // same entry is shown and then deleted.
                            var startMessage = new StatusProgressMessage(Guid.NewGuid().ToString())
                            {
                                Text = StaticUi.UPDATE_CHECK,
                                IsContinuos = true,
                                Action = ShowProgressAction.RegisterAndShow
                            };

                            Messenger.Default.Send(startMessage);
                            try
                            {
                                Thread.Sleep(2000);

                                var updateType = GetUpdateType(args);

                                // With the setting off nothing is checked, but the progress entry
                                // is still shown and removed.
                                if (Settings.Default.AutoUpdateServiceEnabled)
                                {
                                    var updateHandler = new UpdateHandler();
                                    // A failed download stops here with a warning; the return
                                    // still runs the finally block.
                                    if (!updateHandler.LoadOnlineUpdateData())
                                    {
                                        var errorMessage = string.Format(
                                            CultureInfo.InvariantCulture, StaticUi.AUTOMATIC_UPDATE_FAILED_MESSAGE,
                                            updateHandler.ErrorMessage);
                                        Messenger.Default.Send(new WarningDialogMessage(errorMessage));
                                        return;
                                    }

                                    // Other downloads are checked here only when no newer build
                                    // exists. When one does, CheckForApplicationUpdates checks
                                    // them itself if the user declines the update.
                                    if (!updateHandler.CheckForApplicationUpdates(true, updateType, true))
                                    {
                                        updateHandler.CheckOtherUpdates();
                                    }
                                }
                            }
                            finally
                            {
                                // Normal exit or unhandled exception
                                startMessage.Action = ShowProgressAction.DeleteAndHide;
                                Messenger.Default.Send(startMessage);
                            }
                        }, TaskCreationOptions.PreferFairness),
                        typeof(AppControllerHelper),
                        "HandleUpdate");
        }

        public static void StartMultiDownload(string arg)
        {
            try
            {
                // Unlike StartApplicationUpdate, this waits for the updater to exit. The arg
                // string already begins with the ' --multi' segments built by CheckOtherUpdates. A
                // Win32Exception, such as a missing updater, becomes a warning.
                Process.Start(
                new ProcessStartInfo(updaterExecutable)
                {
                    Arguments = "--multiple " + arg
                }).WaitForExit();
            }
            catch (Win32Exception e)
            {
                Messenger.Default.Send(new WarningDialogMessage(e.Message));
            }
        }

        /// <summary>
        ///     Checks for main application updates.
        /// </summary>
        /// <param name="autoStart">if set to <c>true</c> [auto start].</param>
        /// <param name="updateType">The update type.</param>
        /// <param name="checkOtherUpdatesOnCancel">if set to <c>true</c> [check other updates on cancel].</param>
        /// <returns></returns>
        public bool CheckForApplicationUpdates(bool autoStart, UpdateType updateType, bool checkOtherUpdatesOnCancel)
        {
            bool newUpdateFound = false;
            XmlNode node = null;

            switch (updateType)
            {
                case UpdateType.ToStableVersion:
                    log.Info("Checking update for the stable version");
                    node = xmlDocument.DocumentElement.SelectSingleNode(XML_NODE_VERSION_PRO);
                    break;
                case UpdateType.ToReleaseCandidateVersion:
                    log.Info("Checking update for the test version");
                    node = xmlDocument.DocumentElement.SelectSingleNode(XML_NODE_VERSION_PRO_RC);
                    break;
            }
            var serverVersion = Version.Parse(node.InnerText);

            if (serverVersion > currentVersion)
            {
                newUpdateFound = true;
                log.Info(string.Format("Application update found. Current version: {0}, new version: {1}", currentVersion, serverVersion));

                // Without autoStart the method only reports whether a newer build exists. With it,
                // node is reused for the matching file-name element, and the dialog callback later
                // reads that element's text as the server file name.
                if (autoStart)
                {
                    switch (updateType)
                    {
                        case UpdateType.ToStableVersion:
                            node = xmlDocument.DocumentElement.SelectSingleNode(XML_NODE_FILENAME_PRP);
                            break;
                        case UpdateType.ToReleaseCandidateVersion:
                            node = xmlDocument.DocumentElement.SelectSingleNode(XML_NODE_FILENAME_PRO_RC);
                            break;
                    }
                    fileUrl = Settings.Default.UpdateFilesAddress + node.InnerText;

                    // The question goes to the UI dispatcher and is answered asynchronously, so
                    // this method returns true before the user decides. Yes starts the updater; No
                    // marks the update as canceled and, if requested, goes on to the other
                    // downloads.
                    ExtendedDispatcher.CheckBeginInvokeOnUI(
                        () =>
                        Messenger.Default.Send(new QuestionDialogMessage(StaticUi.UPDATE_AVAILABLE, dialogResult =>
                        {
                            if (dialogResult == System.Windows.MessageBoxResult.Yes)
                            {
                                StartApplicationUpdate(node.InnerText, fileUrl);
                            }
                            else
                            {
                                IsApplicationUpdateCanceled = true;
                                if (checkOtherUpdatesOnCancel)
                                {
                                    CheckOtherUpdates();
                                }
                            }
                        }, System.Windows.MessageBoxButton.YesNo)));
                }
            }

            return newUpdateFound;
        }

        public void CheckOtherUpdates()
        {
            var downloadsNode = xmlDocument.DocumentElement.SelectSingleNode(XML_NODE_DOWNLOADS);
            var downloadArgsBuilder = new StringBuilder();
            var filesToRemoveList = new List<string>();

            if (downloadsNode != null)
            {
                if (downloadsNode.HasChildNodes)
                {
                    foreach (XmlNode updateNode in downloadsNode.ChildNodes)
                    {
                        // Only entries targeted at ANY or TP are considered; each needs target,
                        // version, description, filemask, destination and url elements.
                        var target = updateNode.SelectSingleNode(XML_NODE_TARGET).InnerText;
                        if ((target == XML_NODE_TARGET_VALUE_ANY) || (target == XML_NODE_TARGET_VALUE_TBASEPRO))
                        {
                            var version = updateNode.SelectSingleNode(XML_NODE_VERSION).InnerText;
                            var description = updateNode.SelectSingleNode(XML_NODE_DESCRIPTION).InnerText;
                            var sourceFileMaskWithVersion = updateNode.SelectSingleNode(XML_NODE_FILEMASK).InnerText;
                            // The mask's '*' is replaced by the entry's version: filemask
                            // plugin-*.zip with version 1.4 gives plugin-1.4.zip, while the
                            // original mask still matches every version.
                            var localFileMaskWithVersion = sourceFileMaskWithVersion.Replace(XML_PLACEHOLDER, version);

                            var directoryInfo = CheckDownloadDirectory(updateNode.SelectSingleNode(XML_NODE_DESTINATION).InnerText);
                            // A file matching the exact versioned name means this entry is
                            // current, and the entry is skipped.
                            var directoryFiles = directoryInfo.GetFiles(localFileMaskWithVersion);

                            // if no file with expected version found, then delete old files and download new one
                            if ((directoryFiles == null) || (directoryFiles.Length == 0))
                            {
                                // prepare files to delete
                                foreach (var fileInfo in directoryInfo.GetFiles(sourceFileMaskWithVersion).ToList())
                                {
                                    // Every file matching the unversioned mask is queued for
                                    // removal, but deletion waits for the user's Yes.
                                    filesToRemoveList.Add(fileInfo.FullName);
                                }

                                // prepare arguments for update tool
                                var remoteFileUrl = updateNode.SelectSingleNode("url").InnerText + localFileMaskWithVersion;
                                // Each outdated entry appends one quoted ' --multi
                                // "folder;file;url;description"' segment. In the example, the file
                                // part is plugin-1.4.zip and the URL is the entry's url text
                                // followed by that name.
                                downloadArgsBuilder.Append(" --multi \"" + directoryInfo.FullName + ";" + localFileMaskWithVersion + ";" + remoteFileUrl + ";" + description + "\"");
                            }
                        }
                    }
                }
            }

            // if there are arguments, then ask user to run update tool and install other updates
            var downloadArgsString = downloadArgsBuilder.ToString();
            // An empty builder means nothing is outdated and no dialog appears. On Yes, the old
            // files are deleted first and the updater then downloads the new ones.
            if (!string.IsNullOrEmpty(downloadArgsString))
            {
                var dialog = new QuestionDialogMessage(StaticUi.UPDATES_AVALIABLE, r =>
                {
                    if (r == System.Windows.MessageBoxResult.Yes)
                    {
                        RemoveFiles(filesToRemoveList);
                        UpdateHandler.StartMultiDownload(downloadArgsString);
                    }
                }, System.Windows.MessageBoxButton.YesNo);
                Messenger.Default.Send(dialog);
            }
        }

        public bool LoadOnlineUpdateData()
        {
            try
            {
                using (var wc = new System.Net.WebClient())
                {
                    wc.Encoding = System.Text.Encoding.UTF8;
                    wc.Headers.Add(USER_AGENT, HEADER_BROWSER_DESCRIPTION + " " + currentApplicationVersion);
                    // A new Guid in the query makes every request URL unique, so a cached copy of
                    // an earlier manifest is not returned.
                    var urlAddress = string.Format("{0}?={1}", Settings.Default.UpdateXmlFileAddress, Guid.NewGuid());
                    log.Debug("Downloading, url: " + urlAddress);
                    var xmlText = wc.DownloadString(urlAddress);

                    // An empty response returns false without setting ErrorMessage.
                    if (string.IsNullOrEmpty(xmlText))
                    {
                        log.Warn("Invalid XML file on the server");
                        return false;
                    }
                    xmlDocument.LoadXml(xmlText);
                    return true;
                }
            }
            catch (System.Net.WebException e)
            {
                // Only a WebException is turned into false with ErrorMessage set; HandleUpdate
                // shows that message in its warning.
                log.Error("Unable to download update data.", e);
                ErrorMessage = e.Message;
                return false;
            }
        }

        public void StartApplicationUpdate(string serverFilename, string downloadUrl)
        {
            log.Info("Starting application update: " + downloadUrl);
            // A fresh Guid folder under the temp path gives each update run its own working
            // directory. It is quoted in the arguments because the temp path may contain spaces.
            var tempDirectory = Path.Combine(Path.GetTempPath(), string.Format("ray-{0}", Guid.NewGuid()));

            var updateProcess = new ProcessStartInfo(updaterExecutable);
            updateProcess.Arguments = string.Format(
                CultureInfo.InvariantCulture,
                "-v {0} -l \"{1}\" -f {2} -u {3} -r -d",
                currentApplicationVersion, tempDirectory, serverFilename, downloadUrl);

            // The updater is started without waiting for it, unlike StartMultiDownload.
            Process.Start(updateProcess);
        }

        /// <summary>
        /// Resolves a manifest destination to a directory that exists, creating it when needed. The
        /// greedy pattern drops everything up to the last %APPDATA%, so 'x\%APPDATA%\Tool\Plugins'
        /// becomes the roaming application-data folder followed by \Tool\Plugins. Other paths are
        /// combined with the current directory, and an absolute path replaces that directory
        /// entirely.
        /// </summary>
        private static DirectoryInfo CheckDownloadDirectory(string path)
        {
            string finalPath = null;
            if (path.Contains(APPDATA_VARIABLE))
            {
                string appdataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                string regexp = ".*%APPDATA%";
                finalPath = Regex.Replace(path, regexp, appdataPath);
            }
            else
            {
                finalPath = Path.Combine(Environment.CurrentDirectory, path);
            }
            DirectoryInfo directoryInfo = new DirectoryInfo(finalPath);
            if (!directoryInfo.Exists)
            {
                directoryInfo.Create();
                // Refresh is needed because DirectoryInfo caches Exists; without it, the check
                // below would still see false after a successful Create.
                directoryInfo.Refresh();
            }
            if (!directoryInfo.Exists)
            {
                throw new ToolboxException("Update service, failed to create directory");
            }
            return directoryInfo;
        }

        /// <summary>
        /// A null list is ignored. An UnauthorizedAccessException is logged for that file, and the
        /// loop goes on to delete the rest.
        /// </summary>
        private static void RemoveFiles(IList<string> fileList)
        {
            if (fileList != null)
            {
                for (int i = 0; i < fileList.Count; i++)
                {
                    var filename = fileList[i];
                    try
                    {
                        File.Delete(filename);
                    }
                    catch (UnauthorizedAccessException e)
                    {
                        log.Error(e.Message, e);
                    }
                }
            }
        }

        /// <summary>
        /// Reports whether the updater executable exists at the resolved path, logging info when
        /// found and a fatal entry when not.
        /// </summary>
        private static bool CheckUpdateTool()
        {
            log.Info("Checking update tool (" + updaterExecutable + ")...");
            bool updateToolFound = File.Exists(updaterExecutable);
            if (updateToolFound)
            {
                log.Info(updaterExecutable + " found OK");
                return updateToolFound;
            }
            log.Fatal(updaterExecutable + " could not be found!");
            return updateToolFound;
        }
    }
}
