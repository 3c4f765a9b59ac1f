/*
 * Attached to an Image, opens the hosting window's system menu when the image is left-clicked.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interactivity;
using Peldetix.Toolbox.Library.Helpers;

namespace Peldetix.Toolbox.Core.Common
{
    internal class MainWindowIconBehavior : Behavior<Image>
    {
        protected override void OnAttached()
        {
            AssociatedObject.MouseLeftButtonDown += AssociatedObjectMouseDown;
        }

        protected override void OnDetaching()
        {
            AssociatedObject.MouseLeftButtonDown -= AssociatedObjectMouseDown;
        }

        private void AssociatedObjectMouseDown(object sender, MouseButtonEventArgs e)
        {
            // The menu opens at the image's top-left corner in screen coordinates, wherever on the
            // image the click landed.
            var clickPoint = AssociatedObject.PointToScreen(new Point(0, 0));
            SystemCommands.ShowSystemMenu(UiHelper.FindVisualParent<Window>(AssociatedObject), clickPoint);
        }
    }
}
