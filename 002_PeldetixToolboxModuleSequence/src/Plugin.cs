using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using Peldetix.Toolbox.Extensibility;
using Peldetix.Toolbox.Library.Helpers;
using Peldetix.Toolbox.Module.Sequence.Editors;
using Peldetix.Toolbox.Module.Sequence.Properties;
using Peldetix.Toolbox.Module.Sequence.View;
using Peldetix.Toolbox.Module.Sequence.ViewModel;
using Peldetix.Toolbox.Module.Profile.Common;
using log4net;

namespace Peldetix.Toolbox.Module.Sequence
{
    /// <summary>
    /// The image path here and in GetIcon must stay in step; both point at the same packed
    /// resource.
    /// </summary>
    [PluginMetadata("Sequence", "3.2.0", false, false, false, false, "pack://application:,,,/Peldetix.Toolbox.Module.Sequence;component/Images/flow_chart_64.png", "sequence")]
    public class Plugin : IPlugin
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(Plugin));

        public Plugin()
        {
            // Runs before anything else reads settings, so values carried over from a previous
            // install are in place first; skipped under unit tests.
            CheckIfSettingsUpgradeIsRequiredAndPerformIt();
            // A new id per plug-in instance; the settings dialog below copies it, so it must be
            // set before InitializeSettingsDialog runs.
            UniqueInstanceId = Guid.NewGuid().ToString();
            InitializeSettingsDialog();

            log.Info($"Sequence module with the ID {UniqueInstanceId} initialized.");
        }

        public string UniqueInstanceId { get; private set; }
        public ObservableCollection<RibbonTabBase> TabCollection { get; private set; }
        public IApplication Application { get; private set; }

        public IReadOnlyCollection<IStatusBarItem> StatusBarItemCollection
        {
            get
            {
                // No status bar items are offered; callers receive null rather than an empty
                // collection.
                return null;
            }
        }

        public IReadOnlyCollection<ISettingsDialog> SettingsDialogCollection { get; private set; }

        public void Initialize(params object[] parameter)
        {
        }

        /// <summary>
        /// Instantiates new instances of the sequence controller
        /// containing its view and viewmodel instances.
        /// </summary>
        /// <param name="args">An array containing the instance id [0].</param>
        /// <returns>sequence controller instances.</returns>
        public object[] GetValues(params object[] args)
        {
            // Expects args[0] to be a string id and args[1] an IModuleController; a shorter array
            // throws IndexOutOfRangeException, and a wrong type throws InvalidCastException.
            object[] controller = new SequenceController[] { new SequenceController((string)args[0], (Profile.Common.IModuleController)args[1])};
            return controller;
        }

        /// <summary>
        /// Makes it possible to perform a check before the program/module could be closed.
        /// </summary>
        /// <returns>true, if program/module can be closed, otherwise - false.</returns>
        public bool CanCloseApplication()
        {
            // The plug-in itself never blocks closing; per-workspace refusal goes through
            // SequenceController.CanClose.
            return true;
        }

        /// <summary>
        /// Initialize settings dialog's user control
        /// </summary>
        private void InitializeSettingsDialog()
        {
            var dialog = new SettingsDialog
            {
                ApplicationName = "Sequence",
                CurrentModuleID = this.UniqueInstanceId,
                DialogView = new SettingsView(),
                Title = "Sequencer",
                Icon = GetIcon()
            };

            var dialogCollection = new List<ISettingsDialog>
            {
                dialog
            };

            SettingsDialogCollection = new ReadOnlyCollection<ISettingsDialog>(dialogCollection);
        }

        private static Image GetIcon()
        {
            var bmpImage = new System.Windows.Media.Imaging.BitmapImage();
            // Properties of a BitmapImage may only be set between BeginInit and EndInit.
            bmpImage.BeginInit();
            bmpImage.UriSource = new Uri(
                @"pack://application:,,,/Peldetix.Toolbox.Module.Sequence;component/Images/flow_chart_64.png");
            bmpImage.EndInit();
            var newIcon = new Image { Source = bmpImage };
            return newIcon;
        }

        /// <summary>
        /// Checks if a settings upgrade is required and, if yes, performs it.
        /// </summary>
        private void CheckIfSettingsUpgradeIsRequiredAndPerformIt()
        {
            // The flag stays true in a fresh settings file, so Upgrade runs once after each update
            // and then the flag is cleared and saved.
            if (Settings.Default.IsSettingsUpgradeNeeded && !UnitTestDetector.IsInUnitTest)
            {
                Settings.Default.Upgrade();

                // No upgrade is needed for the next time.
                Settings.Default.IsSettingsUpgradeNeeded = false;

                // For this reason, save the current upgrade settings, so that every time 
                // the Save() method is called, an upgrade will not be performed now.
                Settings.Default.Save();
            }
        }
    }
}
