/*
 * Helpers for hosting the Windows Workflow Foundation designer and for running the workflows it
 * edits. CreateToolboxControl builds the tool palette, and RegisterCustomMetadata ties activity
 * types to their designers through the process-wide MetadataStore. CreateWorkflowDesigner either
 * loads a XAML file or starts a new GlobalSettings root. GetRuntimeExecutionRoot and
 * GetRootRuntimeWorkflowElement load fresh runtime copies of a saved file.
 * UpdateSourceLocationMappingInDebuggerService relates those runtime copies and the designer's
 * model to positions in the file, so executing activities can be found in the designer. The
 * tracking participant and SendEndNotificationAsync support the run itself.
 */
using System;
using System.Activities;
using System.Activities.Debugger;
using System.Activities.Presentation;
using System.Activities.Presentation.Debug;
using System.Activities.Presentation.Hosting;
using System.Activities.Presentation.Metadata;
using System.Activities.Presentation.Model;
using System.Activities.Presentation.Services;
using System.Activities.Presentation.Toolbox;
using System.Activities.Presentation.Validation;
using System.Activities.Presentation.View;
using System.Activities.Tracking;
using System.Activities.Validation;
using System.Activities.XamlIntegration;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Runtime.Versioning;
using System.Threading.Tasks;
using System.Windows;
using Peldetix.Toolbox.Library.MessageHandling;
using Peldetix.Toolbox.Library.MVVM.Extended;
using Peldetix.Toolbox.Module.Sequence.Design;
using Peldetix.Toolbox.Module.Sequence.Properties;
using Peldetix.Toolbox.Module.Sequence.Resources;
using Peldetix.Toolbox.Module.Sequence.Statements;
using Peldetix.Toolbox.Module.Sequence.ViewModel;

namespace Peldetix.Toolbox.Module.Sequence.Common
{
    /// <summary>
    /// Keeps no state of its own; the only lasting effect of its methods is the attribute table
    /// that RegisterCustomMetadata adds to the global MetadataStore.
    /// </summary>
    internal static class SequenceHelper
    {
        /// <summary>
        /// Creates a tracking participant
        /// </summary>
        public static VisualTrackingParticipant NewTrackingParticipant => new VisualTrackingParticipant
                                                                              {
                                                                                  TrackingProfile = new TrackingProfile
                                                                                                        {
                                                                                                            Name = "CustomTrackingProfile",
                                                                                                            Queries =
                                                                                                                {
                                                                                                                    new CustomTrackingQuery()
                                                                                                                    {
                                                                                                                        // The property body runs on every read, so each
                                                                                                                        // access returns a new participant with its own
                                                                                                                        // profile. The "*" wildcards make this query match
                                                                                                                        // every custom record from every activity. The
                                                                                                                        // instance query follows five lifecycle states, and
                                                                                                                        // the state query matches every state of every
                                                                                                                        // activity and extracts every variable in scope.
                                                                                                                        Name = "*",
                                                                                                                        ActivityName = "*"
                                                                                                                    },
                                                                                                                    new WorkflowInstanceQuery()
                                                                                                                    {
                                                                                                                        States =
                                                                                                                            {
                                                                                                                                "Started", 
                                                                                                                                "Completed", 
                                                                                                                                "Canceled", 
                                                                                                                                "Aborted", 
                                                                                                                                "Terminated"
                                                                                                                            }
                                                                                                                    },
                                                                                                                    new ActivityStateQuery
                                                                                                                    {
                                                                                                                        ActivityName = "*",
                                                                                                                        States = { "*" },
                                                                                                                        Variables = { "*" }
                                                                                                                    }
                                                                                                                }
                                                                                                        }
                                                                              };

        /// <summary>
        /// The input is normally the runtime map returned by
        /// UpdateSourceLocationMappingInDebuggerService, so the Ids used here are those of the tree
        /// loaded from disk.
        /// </summary>
        public static Dictionary<string, Activity> BuildActivityIdToWfElementMap(Dictionary<object, SourceLocation> wfElementToSourceLocationMap)
        {
            // Maps Id to activity. For example, runtime activities with Ids "1" and "1.2" become
            // the entries "1" and "1.2", which lets an activity be found again from the Id carried
            // by a tracking record.
            Dictionary<string, Activity> dictionary = new Dictionary<string, Activity>();
            // The input's SourceLocation values are ignored; only its keys matter here.
            foreach (object key in wfElementToSourceLocationMap.Keys)
            {
                // Keys that are not activities are skipped.
                if (key is Activity wfElement)
                {
                    // Add throws on a repeated Id, and on a null Id. Id is only assigned once the
                    // tree's metadata has been cached, as GetRootRuntimeWorkflowElement does.
                    dictionary.Add(wfElement.Id, wfElement);
                }
            }

            // Returns an empty dictionary when the input has no Activity keys.
            return dictionary;
        }

        /// <summary>
        /// Categories appear in the order they are added here, with the combined "All" category
        /// last.
        /// </summary>
        public static ToolboxControl CreateToolboxControl()
        {
            ToolboxControl toolboxControl = new ToolboxControl();
            ToolboxCategory automatedGroup = new ToolboxCategory("Automated");
            // A display name passed as the second argument is the label shown in the palette
            // instead of the type's own name.
            automatedGroup.Add(new ToolboxItemWrapper(typeof(WrAutoMeasurement), "WR Automeasure (Preview)"));
            toolboxControl.Categories.Add(automatedGroup);
            ToolboxCategory tapChangerGroup = new ToolboxCategory("Tap Changer");
            tapChangerGroup.Add(new ToolboxItemWrapper(typeof(TapChanger), "Tap Changer"));
            tapChangerGroup.Add(new ToolboxItemWrapper(typeof(GoToTap), "Tap Selector"));
            tapChangerGroup.Add(new ToolboxItemWrapper(typeof(UpTapChanger), "Go To Last Tap"));
            tapChangerGroup.Add(new ToolboxItemWrapper(typeof(DownTapChanger), "Go To First Tap"));
            toolboxControl.Categories.Add(tapChangerGroup);
            ToolboxCategory wrGroup = new ToolboxCategory("Winding Resistance");
            wrGroup.Add(new ToolboxItemWrapper(typeof(WRMeasurement), "WR Measurement"));
            // No display name is given here, so the wrapper's default naming for the type applies.
            wrGroup.Add(new ToolboxItemWrapper(typeof(Demag)));
            wrGroup.Add(new ToolboxItemWrapper(typeof(WrStoreResult), "WR Store Result"));
            wrGroup.Add(new ToolboxItemWrapper(typeof(WrQualityChecker), "WR Quality Checker"));
            wrGroup.Add(new ToolboxItemWrapper(typeof(Timer)));
            toolboxControl.Categories.Add(wrGroup);
            ToolboxCategory trGroup = new ToolboxCategory("Turn Ratio");
            trGroup.Add(new ToolboxItemWrapper(typeof(TRMeasurement), "TR Measurement"));
            trGroup.Add(new ToolboxItemWrapper(typeof(TrStoreResult), "TR Store Result"));
            toolboxControl.Categories.Add(trGroup);
            ToolboxCategory flowControlGroup = new ToolboxCategory("Flow Control");
            flowControlGroup.Add(new ToolboxItemWrapper(typeof(System.Activities.Statements.Sequence)));
            flowControlGroup.Add(new ToolboxItemWrapper(typeof(System.Activities.Statements.Flowchart)));
            flowControlGroup.Add(new ToolboxItemWrapper(typeof(System.Activities.Statements.Parallel)));
            flowControlGroup.Add(new ToolboxItemWrapper(typeof(Loop)));
            flowControlGroup.Add(new ToolboxItemWrapper(typeof(Delay)));
            flowControlGroup.Add(new ToolboxItemWrapper(typeof(Termination)));
            toolboxControl.Categories.Add(flowControlGroup);
            ToolboxCategory extendedGroup = new ToolboxCategory("Extended");
            extendedGroup.Add(new ToolboxItemWrapper(typeof(Confirmation)));
            extendedGroup.Add(new ToolboxItemWrapper(typeof(Notification), "Notification"));
            extendedGroup.Add(new ToolboxItemWrapper(typeof(Connection)));
            toolboxControl.Categories.Add(extendedGroup);
            // The tools are collected before "All" is added, so the loop below never copies "All"
            // into itself.
            List<ToolboxItemWrapper> toolboxItems = new List<ToolboxItemWrapper>();
            foreach (ToolboxCategory category in toolboxControl.Categories)
            {
                // The same wrapper instances end up both in their own category and in "All".
                toolboxItems.AddRange(category.Tools);
            }

            ToolboxCategory allGroup = new ToolboxCategory("All");
            // Sorted by ToolName with the default string comparer. ToList makes a snapshot, and
            // ForEach hands each item to allGroup.Add.
            toolboxItems.OrderBy(t => t.ToolName).ToList().ForEach(allGroup.Add);
            toolboxControl.Categories.Add(allGroup);
            return toolboxControl;
        }

        // called to setup the overall designer and load the XAML (creates a new workflow if no file is given)
        public static WorkflowDesigner CreateWorkflowDesigner(string filename, IValidationErrorService validationService)
        {
            // common setup
            WorkflowDesigner workflowDesigner = new WorkflowDesigner();
            // Published before Load, so the errors found when the loaded workflow is validated
            // reach the caller's service.
            workflowDesigner.Context.Services.Publish(validationService);
           
            // GetRequiredService throws if the service is not available, so the flags below never
            // go to a null reference.
            var designerConfigurationService = workflowDesigner.Context.Services.GetRequiredService<DesignerConfigurationService>();
            // These switches are set before Load, because the configuration service takes its
            // settings when the designer loads.
            designerConfigurationService.AnnotationEnabled = true;
            designerConfigurationService.AutoConnectEnabled = true;
            designerConfigurationService.AutoSplitEnabled = true;
            designerConfigurationService.AutoSurroundWithSequenceEnabled = true;
            designerConfigurationService.BackgroundValidationEnabled = true;
            designerConfigurationService.MultipleItemsContextMenuEnabled = true;
            designerConfigurationService.MultipleItemsDragDropEnabled = true;
            designerConfigurationService.NamespaceConversionEnabled = true;
            designerConfigurationService.PanModeEnabled = true;
            designerConfigurationService.RubberBandSelectionEnabled = true;

            // Sets the target framework that the designer uses for the loaded workflow, here .NET
            // Framework 4.5.
            designerConfigurationService.TargetFrameworkName = new FrameworkName(".NETFramework", new Version(4, 5));

            // Both null and an empty string lead to a new, unsaved workflow instead of a file
            // load.
            if (string.IsNullOrEmpty(filename))
            {
                // there was no file so create a new workflow definition
                GlobalSettings model = new GlobalSettings { Body = new System.Activities.Statements.Sequence() };
                // The new root is a GlobalSettings whose body is an empty Sequence.
                // RegisterCustomMetadata gives this root type its own designer.
                workflowDesigner.Load(model);
            }
            else
            {
                // a filename was supplied so load the XAML file from disk.
                workflowDesigner.Load(filename);
            }

            // GetService returns null when no DesignerView has been published, so the shell bar
            // settings are then skipped.
            var designerView = workflowDesigner.Context.Services.GetService<DesignerView>();
            // Only zoom, minimap and pan mode are shown in the bottom shell bar.
            var bottomItem = ShellBarItemVisibility.Zoom | ShellBarItemVisibility.MiniMap | ShellBarItemVisibility.PanMode;
            if (designerView != null)
            {
                designerView.WorkflowShellBarItemVisibility = bottomItem;
            }

            return workflowDesigner;
        }

        /// <summary>
        /// Get all activities inside the activity
        /// </summary>
        /// <param name="activity"></param>
        /// <returns></returns>
        public static IEnumerable<Activity> GetInnerActivities(this Activity activity)
        {
            // Returns only the direct children. The loop adds every deeper level by recursion.
            var children = WorkflowInspectionServices.GetActivities(activity);
            // The foreach enumerates the sequence that children held when the loop started, so
            // reassigning children inside the loop does not change what is iterated. Each pass
            // wraps the running result in one more lazy Concat.
            foreach (var child in children)
            {
                // Recursively retrieve all activity children
                children = children.Concat(GetInnerActivities(child));
            }

            // Each level's children come before their descendants. For a root with children A
            // (holding A1) and B, the result is A, B, A1. The result is lazy, so GetActivities
            // runs again each time it is enumerated.
            return children;
        }

        // Gets the model root instance
        public static object GetRootInstance(WorkflowDesigner wd)
        {
            // Returns null when the designer has no ModelService, for example when no workflow is
            // loaded.
            var modelService = wd.Context.Services.GetService<ModelService>();
            // Gives the plain object behind the model tree's root, such as the GlobalSettings
            // created in CreateWorkflowDesigner.
            return modelService?.Root.GetCurrentValue();
        }

        public static Activity GetRootRuntimeWorkflowElement(string filename)
        {
            // Loads a new object tree from the file, separate from the designer's model objects.
            // Errors from loading or from CacheMetadata below are not caught here, unlike in
            // GetRuntimeExecutionRoot.
            Activity activity = ActivityXamlServices.Load(filename);

            // the workflow must be processed so that everything in it has its parent property set and variables are all processed and scoped
            WorkflowInspectionServices.CacheMetadata(activity);

            return activity;
        }

        public static Activity GetRootWorkflowElement(object rootModelObject)
        {
            // root element for the workflow is just the thing we created the designer with 
            Activity rootWorkflowElement;
            // An IDebuggableWorkflowTree supplies its own root activity.
            if (rootModelObject is IDebuggableWorkflowTree tree)
            {
                // Support customer designers providing their own implementation of the model tree
                rootWorkflowElement = tree.GetWorkflowRoot();
            }
            else
            {
                // Normal case - root object is just the thing the designer was created with
                rootWorkflowElement = rootModelObject as Activity;
            }

            // Null when the model root is neither an IDebuggableWorkflowTree nor an Activity.
            return rootWorkflowElement;
        }

        // This method returns the root activity of the workflow needs to be run
        public static Activity GetRuntimeExecutionRoot(string path)
        {
            // Failures while reading or parsing the file are not caught and reach the caller.
            Activity executionRoot = ActivityXamlServices.Load(path);
            try
            {
                // Caching the metadata validates the tree, and it assigns parents, scopes and Ids
                // before execution.
                WorkflowInspectionServices.CacheMetadata(executionRoot);
            }
            catch (InvalidWorkflowException ex)
            {
                // The error is shown to the user, and null is returned instead of a root, so
                // callers must check for null before running.
                MessageBoxFactory.ShowError(null, ex.Message + "\n\nExecution Stopped.");
                return null;
            }

            return executionRoot;
        }

        public static void RegisterCustomMetadata()
        {
            // All registrations go into one table that is added to the store in a single step at
            // the end.
            AttributeTableBuilder attributeTableBuilder = new AttributeTableBuilder();
            attributeTableBuilder.AddCustomAttributes(
                typeof(Connection), new DesignerAttribute(typeof(ConnectionDesign)));
            attributeTableBuilder.AddCustomAttributes(
                typeof(Loop), new DesignerAttribute(typeof(LoopDesign)));
            attributeTableBuilder.AddCustomAttributes(
                typeof(Delay), new DesignerAttribute(typeof(DelayDesign)));
            attributeTableBuilder.AddCustomAttributes(
                typeof(Termination), new DesignerAttribute(typeof(TerminationDesign)));
            attributeTableBuilder.AddCustomAttributes(
                typeof(WRMeasurement), new DesignerAttribute(typeof(WRMeasurementDesign)));
            attributeTableBuilder.AddCustomAttributes(
                typeof(TRMeasurement), new DesignerAttribute(typeof(TRMeasurementDesign)));
            attributeTableBuilder.AddCustomAttributes(
                typeof(Demag), new DesignerAttribute(typeof(DemagDesign)));
            // Decision is registered here although the toolbox does not list it, as is
            // AsyncActivityWrapper below.
            attributeTableBuilder.AddCustomAttributes(
                typeof(Decision), new DesignerAttribute(typeof(Descission)));
            attributeTableBuilder.AddCustomAttributes(
                typeof(GlobalSettings), new DesignerAttribute(typeof(MeasurementSettingsDesign)));
            attributeTableBuilder.AddCustomAttributes(
                typeof(TapChanger), new DesignerAttribute(typeof(TapChangerDesign)));
            attributeTableBuilder.AddCustomAttributes(
                typeof(WrStoreResult), new DesignerAttribute(typeof(StoreResultDesign)));
            // WrStoreResult and TrStoreResult share one designer type.
            attributeTableBuilder.AddCustomAttributes(
                typeof(TrStoreResult), new DesignerAttribute(typeof(StoreResultDesign)));
            attributeTableBuilder.AddCustomAttributes(
                typeof(WrQualityChecker), new DesignerAttribute(typeof(WrQualityCheckerDesign)));
            attributeTableBuilder.AddCustomAttributes(
                typeof(UpTapChanger), new DesignerAttribute(typeof(UpTapChangerDesign)));
            attributeTableBuilder.AddCustomAttributes(
                typeof(DownTapChanger), new DesignerAttribute(typeof(DownTapChangerDesigner)));
            attributeTableBuilder.AddCustomAttributes(
                typeof(Notification), new DesignerAttribute(typeof(NotificationDesign)));
            attributeTableBuilder.AddCustomAttributes(
                typeof(WrAutoMeasurement), new DesignerAttribute(typeof(WrAutoMeasurementDesign)));
            attributeTableBuilder.AddCustomAttributes(
                typeof(AsyncActivityWrapper), new DesignerAttribute(typeof(AsyncActivityWrapperDesigner)));
            attributeTableBuilder.AddCustomAttributes(
                typeof(Confirmation), new DesignerAttribute(typeof(ConfirmationDesign)));
            attributeTableBuilder.AddCustomAttributes(
                typeof(GoToTap), new DesignerAttribute(typeof(GoToTapDesign)));
            attributeTableBuilder.AddCustomAttributes(
                typeof(Timer), new DesignerAttribute(typeof(TimerDesign)));

            // MetadataStore is process-wide, so the table affects every designer created in this
            // process.
            MetadataStore.AddAttributeTable(attributeTableBuilder.CreateTable());
        }

        /// <summary>
        /// The timer and log strings are placed into the notification body text.
        /// </summary>
        public static async Task SendEndNotificationAsync(string timer, string log)
        {
            // The settings are read into a new view model on each call.
            var viewModel = new NotificationSettingsViewModel();
            // Validation is forced first so HasError reflects the stored settings. If they are
            // invalid, the method returns without sending and without reporting anything.
            viewModel.ForceValidation();
            if (!viewModel.HasError)
            {
                // Use the using statement to ensure that the MailMessage object is disposed after it is used.
                using (var message = new MailMessage())
                {
                    // The MailAddress constructors throw on malformed addresses. Nothing in this
                    // method catches that, so the exception reaches whoever awaits the task.
                    message.From = new MailAddress(viewModel.FromEmail, viewModel.FromName);
                    message.To.Add(new MailAddress(viewModel.ToEmail));
                    if (!string.IsNullOrEmpty(viewModel.CcEmailList))
                    {
                        // Entries are trimmed. Empty entries, such as those from a trailing or
                        // doubled ';', are skipped.
                        foreach (var email in viewModel.CcEmailList.Split(';'))
                        {
                            if (!string.IsNullOrWhiteSpace(email))
                            {
                                message.CC.Add(email.Trim());
                            }
                        }
                    }

                    // Both the subject and the body template come from the StaticUi resources.
                    message.Subject = StaticUi.SEQUENCE_END;
                    // Placeholder 0 of the template receives the timer and placeholder 1 receives
                    // the log. Invariant culture keeps the formatting the same on every machine.
                    message.Body = string.Format(CultureInfo.InvariantCulture, StaticUi.SEQUENCE_FINISH_NOTIFICATION, timer, log);
                    // SmtpClient object is used for sending email messages to an SMTP server for delivery.
                    using (var client = new SmtpClient(viewModel.SmtpServer, viewModel.Port))
                    {
                        client.EnableSsl = viewModel.UseSmtpSecureConnection;
                        // The timeout is given in milliseconds, here 10 seconds.
                        client.Timeout = 10000;
                        // Credentials are set only when a login is configured. Otherwise the
                        // client keeps its defaults.
                        if (!string.IsNullOrEmpty(viewModel.SmtpLogin))
                        {
                            client.Credentials = new NetworkCredential(
                                                                       viewModel.SmtpLogin,
                                                                       viewModel.SmtpPassword);
                        }

                        // Awaited inside both using blocks, so the client and the message are
                        // disposed only after sending finishes or fails.
                        await client.SendMailAsync(message);
                    }
                }
            }
        }

        /// <summary>
        /// We need to update the the location of elements in the tree to the ones ran by executor service.
        /// as it won't update the in memory ( still hold to old XAML file ) that the program is runnning
        /// However, It won't be updated in the model service tree that the designer used 
        /// So we need to update the workflowdesigndebugger to refers to new version instead of the old one as the Executor service
        /// </summary>
        /// <param name="wd"></param>
        /// <param name="filename"></param>
        /// <returns></returns>
        public static Dictionary<object, SourceLocation> UpdateSourceLocationMappingInDebuggerService(WorkflowDesigner wd, string filename)
        {
            // Null when the designer has no model service. Both maps then stay empty, and the
            // debugger is given an empty map.
            object rootModelObject = GetRootInstance(wd);
            // Keyed by activities of a fresh runtime load of the file. This is the map that is
            // returned.
            var activityToSourceLocations = new Dictionary<object, SourceLocation>();
            // Keyed by the designer's own model activities. This map is given to the debugger
            // service.
            var debuggerSourceLocations = new Dictionary<object, SourceLocation>();

            if (rootModelObject != null)
            {
                Activity workflowRoot = GetRootWorkflowElement(rootModelObject);
                // Positions are taken from the file at filename, so they match the designer only
                // as far as the saved file matches the designer's current model.
                SourceLocationProvider.CollectMapping(GetRootRuntimeWorkflowElement(filename), workflowRoot, activityToSourceLocations, filename);
                SourceLocationProvider.CollectMapping(workflowRoot, workflowRoot, debuggerSourceLocations, filename);
            }

            // If the debug view is not a DebuggerService, the debugger is not updated, but the
            // runtime map is still returned.
            if (wd.DebugManagerView is DebuggerService designerSourceLocationService)
            {
                // Inform debugger service of the source locations in the workflow model.  The locations here are used
                // to determine what the corresponding source location should be in the compiled model.
                designerSourceLocationService.UpdateSourceLocations(debuggerSourceLocations);
            }

            // Its Activity keys have cached metadata and therefore Ids, which suits
            // BuildActivityIdToWfElementMap.
            return activityToSourceLocations;
        }
    }
}
