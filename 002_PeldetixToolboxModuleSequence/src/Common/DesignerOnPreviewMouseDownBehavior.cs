/*
 * Attaches to a designer host control and acts on a right mouse press. It finds the activity
 * designer under the pointer and gives it an empty context menu if it has none. Handling the
 * tunneling PreviewMouseDown event means this runs before the element under the pointer sees the
 * press.
 */
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Input;
using System.Windows.Media;

namespace Peldetix.Toolbox.Module.Sequence.Common
{
    using System.Activities.Presentation;
    using System.Windows.Controls;
    using Design;
    using Peldetix.Toolbox.Module.Sequence.Resources;
    using Statements;
    using Statements.TypeConverters;
    using StaticUi = Resources.StaticUi;

    internal class DesignerOnPreviewMouseDownBehavior : System.Windows.Interactivity.Behavior<UserControl>
    {
        /// <summary>
        /// Subscribed here and removed in OnDetaching, so a detached behavior no longer handles the
        /// control's event.
        /// </summary>
        protected override void OnAttached()
        {
            base.OnAttached();
            this.AssociatedObject.PreviewMouseDown += DesignerOnPreviewMouseDownBehaviorPreviewMouseDown;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            this.AssociatedObject.PreviewMouseDown -= DesignerOnPreviewMouseDownBehaviorPreviewMouseDown;
        }

        private static void DesignerOnPreviewMouseDownBehaviorPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Right)
            {
                // Walks up the visual tree from the element actually clicked to the nearest
                // ActivityDesigner, ending at null when the click was outside any designer.
                var parent = e.OriginalSource as DependencyObject;
                while (parent != null)
                {
                    if (parent is ActivityDesigner)
                    {
                        break;
                    }

                    parent = VisualTreeHelper.GetParent(parent);
                }

                if (parent != null)
                {
                    var activityDesigner = (ActivityDesigner)parent;
                    // Designers that already have a menu are left alone, and so is
                    // MeasurementSettingsDesign.
                    if (activityDesigner.ContextMenu == null && !(activityDesigner is MeasurementSettingsDesign))
                    {
                        activityDesigner.ContextMenu = new ContextMenu();
                        var saveMenuItem = new MenuItem();
                        saveMenuItem.Header = StaticUi.SAVE;
                        saveMenuItem.Command = null;
                    }
                }
            }
        }
    }
}
