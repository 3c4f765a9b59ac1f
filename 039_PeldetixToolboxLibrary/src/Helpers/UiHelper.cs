using System.Reflection;
using System.Windows;
using System.Windows.Media;

namespace Peldetix.Toolbox.Library.Helpers
{
    /// <summary>
    /// Walks the WPF visual tree: up to the nearest parent of a type, down to the first child of a
    /// type (and name).
    /// </summary>
    public static class UiHelper
    {
        /// <summary>
        /// The nearest visual ancestor of type T (with that Name, when name is given), or null.
        /// </summary>
        public static T FindVisualParent<T>(this DependencyObject child, string name = null) where T : DependencyObject
        {
            var parent = child == null ? null : VisualTreeHelper.GetParent(child);
            while (parent != null && (!(parent is T) || (!string.IsNullOrEmpty(name) && (parent as FrameworkElement)?.Name != name)))
            {
                parent = VisualTreeHelper.GetParent(parent);
            }

            return parent as T;
        }

        /// <summary>
        /// The first visual descendant of type T (depth first) whose Name is childName; any name
        /// when childName is null or empty. Null if none.
        /// </summary>
        public static T FindChild<T>(this DependencyObject parent, string childName = null) where T : DependencyObject
        {
            if (parent == null)
            {
                return null;
            }

            var count = VisualTreeHelper.GetChildrenCount(parent);
            for (var i = 0; i < count; i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                if (child is T typed && (string.IsNullOrEmpty(childName) || (child is FrameworkElement element && element.Name == childName)))
                {
                    return typed;
                }

                var found = FindChild<T>(child, childName);
                if (found != null)
                {
                    return found;
                }
            }

            return null;
        }

        /// <summary>
        /// Removes every handler of the routed event from the element (read from its handler store).
        /// </summary>
        public static void RemoveRoutedEventHandlers(this UIElement element, RoutedEvent routedEvent)
        {
            var store = typeof(UIElement).GetProperty("EventHandlersStore", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(element, null);
            var handlers = store?.GetType().GetMethod("GetRoutedEventHandlers", BindingFlags.Instance | BindingFlags.Public)
                ?.Invoke(store, new object[] { routedEvent }) as RoutedEventHandlerInfo[];
            foreach (var handler in handlers ?? new RoutedEventHandlerInfo[0])
            {
                element.RemoveHandler(routedEvent, handler.Handler);
            }
        }
    }
}
