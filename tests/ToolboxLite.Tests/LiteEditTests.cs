/*
 * Exercises the profile editor's internal types through reflection. It checks the compiled XAML
 * resources, the turn ratio property grid model that writes edits through to a
 * ReportParameterContainer, and the report window model's steps for saving and reading
 * report.config. Call invokes non-public instance or static methods of the report window model and
 * rethrows the inner exception, so a failure shows its real cause.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using Peldetix.Toolbox.Component.Common.Models;
using Peldetix.Toolbox.Database.Entities;
using Peldetix.Toolbox.Library.Helpers;
using Xunit;

namespace ToolboxLite.Tests
{
    /// <summary>
    /// profedit.exe (007): the profile editor's property grid model and the report settings it
    /// saves into the archive (report.config) and reads back when the archive is opened. The
    /// window model itself builds WPF collection views, so its save and open steps are called on
    /// an instance made without its constructor. (The editor's classes are internal and reached by
    /// reflection: Mono cannot read profedit's assembly attributes for a friend-assembly check.)
    /// </summary>
    [Collection("Lite")]
    public class LiteEditTests
    {
        /// <summary>
        /// The type is loaded once with throwOnError set, so a missing assembly makes type
        /// initialisation fail for every test in the class.
        /// </summary>
        private static readonly Type ReportWindowModel = Type.GetType("Peldetix.Toolbox.Lite.Edit.ReportWindowModel, profedit", true);

        [Fact]
        public void The_start_page_of_App_xaml_is_built_at_the_application_root()
        {
            // App.xaml's StartupUri "MainWindow.xaml" is resolved against the application root.
            Assembly profedit = ReportWindowModel.Assembly;
            var names = new List<string>();
            // WPF compiles XAML pages into BAML stored in the "<assembly>.g.resources" stream,
            // keyed by lower-case path.
            using (var reader = new System.Resources.ResourceReader(profedit.GetManifestResourceStream("profedit.g.resources")))
            {
                foreach (System.Collections.DictionaryEntry entry in reader)
                    names.Add((string)entry.Key);
            }

            // Both keys have no folder prefix, which shows the pages sit at the application root.
            Assert.Contains("mainwindow.baml", names);
            Assert.Contains("testpasseditor.baml", names);
        }

        [Fact]
        public void Editing_in_the_grid_changes_the_profile_and_the_report_settings()
        {
            var container = new ReportParameterContainer
            {
                ProfileObject = new Profile { Name = "T1" },
                TrafoCheckObject = new TrafoCheck { Pass = "fail" },
                ShowTurnRatioAngleGraph = false
            };
            // The grid model type is internal, so it is created through its non-public
            // constructor.
            var model = (PropertyGridModelBase)Activator.CreateInstance(
                Type.GetType("Peldetix.Toolbox.Lite.Edit.TrPropertyGridModel, profedit", true), true);
            var changed = new List<string>();
            // Every change notification is recorded in order, so the list below checks both which
            // names are raised and how many.
            model.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            // Opening raises a single notification with an empty name, meaning that all properties
            // changed.
            model.SetParameterContainer(container);

            // Opening switches all turn ratio graphs on without reporting an edit.
            Assert.True(container.ShowTurnRatioActualGraph && container.ShowTurnRatioAngleGraph
                && container.ShowTurnRatioDeviationGraph && container.ShowTurnRatioItestGraph);
            Assert.Equal(new[] { string.Empty }, changed);

            // Each setter writes through to the container. ProfileName sets the profile's Name,
            // Pass sets both the trafo check and the container, and ShowAngleGraph sets
            // ShowTurnRatioAngleGraph.
            model.ProfileName = "T2";
            model.Pass = "pass";
            model.GetType().GetProperty("ShowAngleGraph").SetValue(model, false);

            Assert.Equal("T2", container.ProfileObject.Name);
            Assert.Equal("pass", container.TrafoCheckObject.Pass);
            Assert.Equal("pass", container.Pass);
            Assert.False(container.ShowTurnRatioAngleGraph);
            // After the empty notification from opening, each edit raises exactly one notification
            // named after the grid property.
            Assert.Equal(new[] { string.Empty, "ProfileName", "Pass", "ShowAngleGraph" }, changed);
        }

        [Fact]
        public void Report_settings_saved_with_the_archive_are_taken_over_when_it_is_opened()
        {
            using (var tmp = new TempFolder())
            {
                var saved = new ReportParameterContainer
                {
                    ReportTitle = "Ratio test",
                    Pass = "pass",
                    Type = NavigationTarget.TurnRatio,
                    GraphViewType = "Tap Prim",
                    ShowTurnRatioAngleGraph = true,
                    ProfileObject = new Profile { Name = "saved" }
                };
                // No constructor runs, so only the fields set here hold values. The param field is
                // the container that the save step writes.
                object model = FormatterServices.GetUninitializedObject(ReportWindowModel);
                ReportWindowModel.GetField("param", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(model, saved);

                // The save step writes report.config into the given folder, and the enum Type is
                // stored by its name.
                Call(model, "WriteReportConfigFile", tmp.Path);
                Assert.Contains("<Type>TurnRatio</Type>", File.ReadAllText(Path.Combine(tmp.Path, "report.config")));
                // The static read step turns the file back into a new container.
                var config = (ReportParameterContainer)Call(null, "DeserializeArchiveConfig", tmp.Path);
                var profile = new Profile { Name = "opened" };
                var current = new ReportParameterContainer { ProfileObject = profile };
                // Copies the serialised settings from the file's container into the current one,
                // leaving the current container's database objects in place.
                Call(null, "CloneSerializedConfigProperties", config, current);

                Assert.Equal("Ratio test", current.ReportTitle);
                Assert.Equal("pass", current.Pass);
                Assert.Equal(NavigationTarget.TurnRatio, current.Type);
                Assert.Equal("Tap Prim", current.GraphViewType);
                Assert.True(current.ShowTurnRatioAngleGraph);
                // The database objects are not part of the settings file.
                Assert.Same(profile, current.ProfileObject);
                // A folder without report.config gives null rather than an exception.
                Assert.Null(Call(null, "DeserializeArchiveConfig", Path.Combine(tmp.Path, "none")));
            }
        }

        private static object Call(object target, string method, params object[] args)
        {
            try
            {
                return ReportWindowModel
                    .GetMethod(method, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic)
                    .Invoke(target, args);
            }
            catch (TargetInvocationException ex)
            {
                // Rethrows the invoked method's own exception instead of the reflection wrapper.
                throw ex.InnerException;
            }
        }
    }
}
