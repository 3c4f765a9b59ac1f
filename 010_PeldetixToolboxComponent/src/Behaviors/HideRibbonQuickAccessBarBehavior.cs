/*
 * Collapses the DockPanel that UiHelper.FindChild returns from inside a Fluent Ribbon, waiting for
 * the ribbon's Loaded event so its template children exist.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using Fluent;
using Peldetix.Toolbox.Library.Helpers;
namespace Peldetix.Toolbox.Component.Behaviors
{
    public class HideRibbonQuickAccessBarBehavior : Behavior<Ribbon>
    {
        protected override void OnAttached()
        {
            AssociatedObject.Loaded += AssociatedObject_Loaded;
        }

        private void AssociatedObject_Loaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing makes the lookup run only on the first load.
            AssociatedObject.Loaded -= AssociatedObject_Loaded;
            var child = UiHelper.FindChild<DockPanel>(AssociatedObject);
            if (child != null)
            {
                child.Visibility = System.Windows.Visibility.Collapsed;
            }
        }
    }
}
