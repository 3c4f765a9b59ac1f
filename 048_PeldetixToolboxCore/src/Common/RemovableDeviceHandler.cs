/*
 * Watches for connected removable drives that hold a PELDETIX\DATA folder with at least one
 * subfolder. For each such drive it asks, through the messenger, whether to import its data. A
 * background task then offers to copy missing files from the application's Firmware folder to the
 * drive root. StartWatching and StopWatching only attach and detach the handler; the watcher is
 * created in the constructor and disposed on application exit.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using GalaSoft.MvvmLight.Messaging;
using Peldetix.Toolbox.Component.Dialog;
using Peldetix.Toolbox.Core.StaticResources;
using Peldetix.Toolbox.Library.Helpers;
using Peldetix.Toolbox.Library.MVVM;
using Peldetix.Toolbox.Library.MVVM.CommonMessages;
using Peldetix.Toolbox.Library.MVVM.Extended;
using Peldetix.Toolbox.Library.USB;

namespace Peldetix.Toolbox.Core.Common
{
    [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable", Justification = "Application lifetime")]
    internal class RemovableDeviceHandler
    {
        private const string PELDETIX_DATA_DIR = "PELDETIX\\DATA";
        private readonly IRemovableDeviceWatcher watcher;

        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "Disposing objct on application exit")]
        public RemovableDeviceHandler()
        {
            // Without a running WPF application no Exit hook is registered, so this class never
            // disposes the watcher.
            if (Application.Current != null)
            {
                Application.Current.Exit += ApplicationExit;
            }

            watcher = new RemovableDeviceWatcher(RemovableDeviceEventType.Arrival | RemovableDeviceEventType.VolumeChange);
        }

        private void ApplicationExit(object sender, ExitEventArgs e)
        {
            try
            {
                watcher.Dispose();
            }
            finally
            {
                Application.Current.Exit -= ApplicationExit;
            }
        }

        public void StartWatching()
        {
            watcher.OnDeviceConnected += WatchOnDeviceConnectedAsync;
        }

        public void StopWatching()
        {
            watcher.OnDeviceConnected -= WatchOnDeviceConnectedAsync;
        }

        private async void WatchOnDeviceConnectedAsync(object sender, RemovableDeviceEventArgs e)
        {
            var drive = new DriveInfo(e.DriveName);
            // Only removable drives that hold the PELDETIX\DATA folder qualify.
            if ((drive.DriveType == DriveType.Removable) && Directory.Exists(e.DriveName + "\\" + PELDETIX_DATA_DIR))
            {
                // An empty PELDETIX\DATA folder with no subfolders triggers nothing.
                var dataDir = new DirectoryInfo(e.DriveName).GetDirectories(PELDETIX_DATA_DIR).FirstOrDefault();
                if ((dataDir != null) && (dataDir.GetDirectories().Length != 0))
                {
                    // For a drive labelled USBSTICK at E:\ this yields "USBSTICK (E:\)", which
                    // fills the question's format placeholder.
                    var driveInfo = drive.VolumeLabel + " (" + drive.Name + ")";
                    var question = string.Format(CultureInfo.InvariantCulture, StaticUi.DATA_IMPORT_QUESTION, driveInfo);

                    await StartImportAndCheckFilesAsync(dataDir, question);
                }
            }
        }

        private async Task StartImportAndCheckFilesAsync(DirectoryInfo dataDir, string dialogText)
        {
            // The callback carries the full data path so the import view can open on it. The
            // firmware check starts right after this message is sent.
            var question = new QuestionDialogMessage(dialogText, r => DialogCallback(r, dataDir.FullName), MessageBoxButton.YesNo);
            Messenger.Default.Send(question);

            await TaskHelper.RunSimpleTaskAsync(CheckFirmwareFilesOnDrive, dataDir, GetType(), "WatchOnDeviceConnectedAsync");
        }

        private static void DialogCallback(MessageBoxResult result, string directoryName)
        {
            if (result == MessageBoxResult.Yes)
            {
                var importView = new ProfileImportView(directoryName);
                var dialogMessage = new CustomContentDialog(StaticUi.DATA_IMPORT, new Size(640, 536), importView, r => { });
                Messenger.Default.Send(dialogMessage);
            }
        }

        private void CheckFirmwareFilesOnDrive(DirectoryInfo directory)
        {
            if (!directory.Exists)
            {
                return;
            }

            // Both status messages are created with this id, taken from the handler's hash code.
            var id = GetHashCode().ToString(CultureInfo.InvariantCulture);

            var statusMessage = StatusProgressMessageFactory(id, StaticUi.CHECKING_USB_DEVICE);
            StatusProgressMessage finishMessage = null;

            Messenger.Default.Send(statusMessage);

            try
            {
                const string FIRMWARE_DIR = "Firmware";
                // Resolved against the process's current directory. If this folder is missing,
                // GetFiles throws DirectoryNotFoundException, which the catch below treats as
                // nothing to copy.
                var firmwareDir = Path.Combine(Environment.CurrentDirectory, FIRMWARE_DIR);
                var directoryFiles = new DirectoryInfo(firmwareDir).GetFiles("*.*", SearchOption.AllDirectories);
                // Searches the whole drive from its root, not just the data folder.
                var driveFiles = directory.Root.GetFiles("*.*", SearchOption.AllDirectories);
                // A firmware file is copied only when no file anywhere on the drive has the same
                // name, compared case-sensitively; fw.bin in any drive subfolder blocks its copy.
                var copyFiles = directoryFiles.Where(file => !driveFiles.Any(f => f.Name.Equals(file.Name, StringComparison.Ordinal))).ToList();

                if (copyFiles.Count > 0)
                {
                    var result = MessageBoxResult.None;
                    var question = new QuestionDialogMessage(StaticUi.COPY_FIRMWARE_FILES_QUESTION, r => { result = r; }, MessageBoxButton.YesNo);
                    Messenger.Default.Send(question);

                    // Off the main thread, this loop polls every millisecond until the dialog
                    // callback sets result. On the main thread, result is read as it stands after
                    // Send.
                    if (TaskHelper.IsNotMainThread(Thread.CurrentThread))
                    {
                        while (result == MessageBoxResult.None)
                        {
                            Thread.Sleep(1);
                        }
                    }

                    if (result == MessageBoxResult.Yes)
                    {
                        // The checking indicator is hidden before the copying one is shown, with a
                        // 100 ms pause between the two messages.
                        statusMessage.Action = ShowProgressAction.Hide;
                        Messenger.Default.Send(statusMessage);

                        Thread.Sleep(100);

                        finishMessage = StatusProgressMessageFactory(id, StaticUi.COPY_FILES);
                        Messenger.Default.Send(finishMessage);

#pragma warning disable CA1806 // Do not ignore method results
                        // Each file lands in the drive root under its bare name, dropping any
                        // subfolder it had under Firmware.
                        copyFiles.ForEach(f => File.Copy(f.FullName, directory.Root.FullName + "\\" + f.Name));
#pragma warning restore CA1806 // Do not ignore method results

                        SendCopyReportMessage(copyFiles);
                    }
                }
            }
            catch (DirectoryNotFoundException)
            {
                //normal behavior in case of drive without firmware dir
            }
            finally
            {
                // Hide messages go out on every exit path, so the checking message may be hidden
                // twice.
                statusMessage.Action = ShowProgressAction.Hide;
                Messenger.Default.Send(statusMessage);

                if (finishMessage != null)
                {
                    finishMessage.Action = ShowProgressAction.Hide;
                    Messenger.Default.Send(finishMessage);
                }
            }
        }

        private static StatusProgressMessage StatusProgressMessageFactory(string id, string text)
        {
            // Builds a shown, continuous status message; callers set Action to Hide and resend the
            // same instance to close it.
            return new StatusProgressMessage(id)
            {
                Action = ShowProgressAction.Show,
                IsContinuos = true,
                Text = text
            };
        }

        private static void SendCopyReportMessage(ICollection<FileInfo> copiedFiles)
        {
            var report = new StringBuilder();
            report.AppendLine();

            var names = copiedFiles.Select(f => f.Name).ToArray();
            for (int i = 0; i < names.Length; i++)
            {
                // Numbering starts at zero, giving lines like "0 fw.bin".
                report.AppendLine(string.Format("{0} {1}", i, names[i]));
            }

            // The format receives the file count and the newline-led list.
            var reportText = string.Format(CultureInfo.InvariantCulture, StaticUi.FIRMWARE_COPY_REPORT, copiedFiles.Count(), report);

            // The information dialog is sent through the UI dispatcher.
            ExtendedDispatcher.CheckBeginInvokeOnUI(() =>
            {
                var message = new InformationDialogMessage(reportText, null);
                Messenger.Default.Send(message);
            });
        }
    }
}
