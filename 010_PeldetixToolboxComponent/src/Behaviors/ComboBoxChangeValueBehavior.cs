/*
 * Makes a ComboBox ask before its SelectedValue change reaches the bound source. When
 * ConfirmationValueBinding is true, SelectionChanged is handled. If ShowDialogOnChange is set, the
 * change is pushed straight through and the flag is turned off. Otherwise a QuestionDialogMessage
 * is sent through the MVVM Light messenger, and its callback either pushes the value (Yes) or
 * reloads the old one from the source. The control's Tag holds a bool guard that suppresses the
 * selection event raised by that reload.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using GalaSoft.MvvmLight.Messaging;
using Peldetix.Toolbox.Library.MVVM.Extended;

namespace Peldetix.Toolbox.Component.Behaviors
{
    public static class ComboBoxChangeValueBehavior
    {
        #region Confirmation Value Binding Property

        /// <summary>
        /// Defaults to false; only a change of value runs the callback that wires the handler.
        /// </summary>
        public static readonly DependencyProperty ConfirmationValueBindingProperty = DependencyProperty.RegisterAttached("ConfirmationValueBinding", typeof(bool), typeof(ComboBoxChangeValueBehavior), new PropertyMetadata(false, OnConfirmationValueBindingChanged));

        public static bool GetConfirmationValueBinding(DependencyObject depObj)
        {
            if (depObj == null)
                throw new ArgumentNullException("depObj", "depObj cannot be null");

            return (bool)depObj.GetValue(ConfirmationValueBindingProperty);
        }

        public static void SetConfirmationValueBinding(DependencyObject depObj, bool value)
        {
            if (depObj == null)
                throw new ArgumentNullException("depObj", "depObj cannot be null");

            depObj.SetValue(ConfirmationValueBindingProperty, value);
        }

        private static void OnConfirmationValueBindingChanged(DependencyObject depObj, DependencyPropertyChangedEventArgs e)
        {
            var comboBox = (ComboBox)depObj;

            var val = (bool)e.NewValue;

            if (comboBox != null && val)
            {
                // Seeds Tag with false, because the handler casts Tag to bool and treats true as
                // the reload-in-progress guard; this replaces any Tag already set.
                comboBox.Tag = false;
                // Removing before adding keeps the handler subscribed once, even if the flag is
                // set to true again.
                comboBox.SelectionChanged -= ComboBoxSelectionChanged;
                comboBox.SelectionChanged += ComboBoxSelectionChanged;
            }
            else if (comboBox != null && !val)
            {
                comboBox.SelectionChanged -= ComboBoxSelectionChanged;
            }
        }

        private static void ComboBoxSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var comboBox = (ComboBox)sender;
            if (comboBox != null && !(bool)comboBox.Tag)
            {
                // Requires SelectedValue to be bound; otherwise this is null and the UpdateSource
                // or UpdateTarget calls below fail.
                var bindingExpression = comboBox.GetBindingExpression(Selector.SelectedValueProperty);

                // ShowDialogOnChange defaults to true, so the first selection change passes
                // without a question. After the flag is cleared, every later change asks.
                if (GetShowDialogOnChangeValue(comboBox))
                {

                    bindingExpression.UpdateSource();
                    SetShowDialogOnChangeValue(comboBox, false);
                }
                else
                {
                    var messageBox = new QuestionDialogMessage(GetDialogContentValue(comboBox),
                        (result) =>
                        {
                            if (result == MessageBoxResult.Yes)
                            {
                                bindingExpression.UpdateSource();
                            }
                            else
                            {
                                // UpdateTarget copies the unchanged source value back into the
                                // ComboBox, which raises SelectionChanged again; Tag is true
                                // during that call so the handler skips it and no second dialog
                                // appears.
                                comboBox.Tag = true;
                                bindingExpression.UpdateTarget();
                                comboBox.Tag = false;
                            }
                        }, MessageBoxButton.YesNo);

                    // The dialog is shown by whatever receiver is registered for
                    // QuestionDialogMessage; the binding is updated only when that receiver
                    // invokes the callback.
                    Messenger.Default.Send(messageBox);

                }
            }
        }

        #endregion

        #region Dialog Message

        // Saving dialog message in autmated value binding
        public static readonly DependencyProperty DialogContentProperty = DependencyProperty.RegisterAttached("DialogContent", typeof(string), typeof(ComboBoxChangeValueBehavior), null);

        public static string GetDialogContentValue(DependencyObject depObj)
        {
            if (depObj == null)
                throw new ArgumentNullException("depObj", "depObj cannot be null");

            return (string)depObj.GetValue(DialogContentProperty);
        }

        public static void SetDialogContentValue(DependencyObject depObj, string value)
        {
            if (depObj == null)
                throw new ArgumentNullException("depObj", "depObj cannot be null");

            depObj.SetValue(DialogContentProperty, value);
        }

        #endregion

        #region Show Dialog On Changed Value and when its value is changed

        /// <summary>
        /// Registered with a default of true; see how the selection handler consumes and clears it.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1711:IdentifiersShouldNotHaveIncorrectSuffix"), /*Attached Property Definition*/]
        public static readonly DependencyProperty IsShowDialogOnChange = DependencyProperty.RegisterAttached("ShowDialogOnChange", typeof(bool), typeof(ComboBoxChangeValueBehavior), new PropertyMetadata(true));

        public static bool GetShowDialogOnChangeValue(DependencyObject depObj)
        {
            if (depObj == null)
                throw new ArgumentNullException("depObj", "depObj cannot be null");

            return (bool)depObj.GetValue(IsShowDialogOnChange);
        }

        public static void SetShowDialogOnChangeValue(DependencyObject depObj, bool value)
        {
            if (depObj == null)
                throw new ArgumentNullException("depObj", "depObj cannot be null");

            depObj.SetValue(IsShowDialogOnChange, value);
        }
        #endregion
    }
}
