/*
 * Finds the objects that the sequence editor behaviors share by walking up the WPF visual tree.
 * The module controller sits in the Tag of the enclosing UserControl named "sequenceView", and the
 * Expander named "PART_MainExpander" holds the controls of one settings group. HandleControlGroup
 * keeps one SettingsControlGroup per expander in that expander's Tag, so controls inside the same
 * expander share it. GetDataService asks the controller's module messenger for the workflow data
 * service through a callback message.
 */
using System.Windows;
using System.Windows.Controls;
using GalaSoft.MvvmLight.Messaging;

using Peldetix.Toolbox.Library.Common;
using Peldetix.Toolbox.Library.Helpers;

using Peldetix.Toolbox.Module.Profile.Common;
using Peldetix.Toolbox.Module.Sequence.Common;

using MessengerX = GalaSoft.MvvmLight.Messaging.Messenger;

namespace Peldetix.Toolbox.Module.Sequence.Editors.Misc
{
    static class BehaviorHelper
    {
        public static IModuleController FindProfileControllerObject(FrameworkElement element)
        {
            // Inside a control template the search starts from the templated parent. Otherwise it
            // starts from the element itself.
            var panel = element.TemplatedParent as FrameworkElement;
            UserControl userControl = null;

            if (panel != null)
            {
                userControl = UiHelper.FindVisualParent<UserControl>(panel, "sequenceView");
            }
            else
            {
                userControl = UiHelper.FindVisualParent<UserControl>(element, "sequenceView");
            }

            if (userControl == null)
                throw new ToolboxException("'sequenceView' parent could not be found");

            // The Tag is cast directly, so a sequenceView whose Tag holds another type throws
            // InvalidCastException.
            return (IModuleController)userControl.Tag;
        }

        public static Expander FindParentExpanderContainer(FrameworkElement element)
        {
            var panel = element.TemplatedParent as FrameworkElement;
            Expander expander = null;

            if (panel != null)
            {
                expander = UiHelper.FindVisualParent<Expander>(panel, "PART_MainExpander");
            }
            else
            {
                expander = UiHelper.FindVisualParent<Expander>(element, "PART_MainExpander");
            }

            // Unlike FindProfileControllerObject, a missing expander gives null here rather than
            // an exception.
            return expander;
        }

        public static void HandleControlGroup(FrameworkElement control, ControlType type, IModuleController profileController)
        {
            var expander = UiHelper.FindVisualParent<Expander>(control, "PART_MainExpander");
            if (expander == null)
                throw new ToolboxException("PART_MainExpander could not be found");

            SettingsControlGroup group = null;

            // The first control handled in an expander creates the group and stores it in the Tag,
            // and later controls reuse that group.
            if (expander.Tag == null)
            {
                group = new SettingsControlGroup(profileController);
                expander.Tag = group;
            }
            else
            {
                group = (SettingsControlGroup)expander.Tag;
            }

            // Only the two combo types are recorded. Any other ControlType still creates the group
            // but leaves it unchanged.
            switch (type)
            {
                case ControlType.WsSelectionCombo:
                    group.WsSelector = (ComboBox)control; break;
                case ControlType.TapSelectionCombo:
                    group.TapSelector = (ComboBox)control; break;
            }
        }

        public static IWorkflowDataService GetDataService(IModuleController profileController)
        {
            IWorkflowDataService dataService = null;

            var action = new System.Action<IWorkflowDataService>((r) =>
            {
                dataService = r;
            });

            // dataService is read as soon as Send returns, so a recipient must invoke the callback
            // during Send. If none does, the check below throws.
            profileController.ModuleMessenger.Send(
                new NotificationMessageWithCallback(
                    "{11267A5B-FE73-4C3C-A2ED-AD8757C7B8BA}",
                    action));

            if (dataService == null)
            {
                throw new ToolboxException("Failed to retrive WorkflowDataService object");
            }

            return dataService;
        }
    }
}
