/*
 * Lets a RadioButton be unchecked by clicking it again, like a CheckBox, while the attached
 * SimulateCheckBox flag is true. Turning the flag on subscribes a PreviewMouseUp and a Checked
 * handler; turning it off removes them. The two handlers pass a marker through the button's Tag:
 * the mouse-up unchecks a checked button and sets Tag to false, and when the click that follows
 * checks it again, the Checked handler sees that marker, unchecks it once more and resets Tag to
 * null. Any Tag the button already had is overwritten.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using System;

namespace Peldetix.Toolbox.Component.Behaviors
{
    public static class RadioButtonBehavior
    {
        public static readonly DependencyProperty
            SimulateCheckBoxProperty =
                DependencyProperty.RegisterAttached("SimulateCheckBox", typeof(bool),
                typeof(RadioButtonBehavior), new FrameworkPropertyMetadata(OnSimulateCheckBoxPropertyChanged));

        public static bool GetSimulateCheckBox(DependencyObject element)
        {
            if (element == null)
            {
                throw new ArgumentException("element");
            }
            return (bool)element.GetValue(SimulateCheckBoxProperty);
        }

        public static void SetSimulateCheckBox(DependencyObject element, bool value)
        {
            if (element == null)
            {
                throw new ArgumentException("element");
            }
            element.SetValue(SimulateCheckBoxProperty, value);
        }

        public static void OnSimulateCheckBoxPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The cast throws if the flag is set on anything but a RadioButton.
            var radioButton = (RadioButton)d;
            if (e.OldValue == null || !((bool)e.OldValue))
            {
                if (e.NewValue != null || ((bool)e.NewValue == true))
                {
                    radioButton.PreviewMouseUp += new MouseButtonEventHandler(rbPreviewMouseUp);
                    radioButton.Checked += new RoutedEventHandler(rbChecked);
                }
            }
            if ((e.OldValue != null || ((bool)e.OldValue == true)))
            {
                if (e.NewValue == null || (!((bool)e.NewValue)))
                {
                    radioButton.PreviewMouseUp -= new MouseButtonEventHandler(rbPreviewMouseUp);
                    radioButton.Checked -= new RoutedEventHandler(rbChecked);
                }
            }
        }

        private static void rbPreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            RadioButton radioButton = (RadioButton)sender;
            if (radioButton.IsChecked.HasValue)
            {
                if ((bool)radioButton.IsChecked)
                {
                    radioButton.IsChecked = false;
                    radioButton.Tag = false;
                }
            }
        }

        private static void rbChecked(object sender, RoutedEventArgs e)
        {
            RadioButton radioButton = (RadioButton)sender;
            if (radioButton.Tag != null && (!((bool)radioButton.Tag)))
            {
                radioButton.IsChecked = false;
                // Handling the event keeps this re-check from reaching Checked listeners further
                // up the tree.
                e.Handled = true;
                radioButton.Tag = null;
            }
        }
    }
}
