/*
 * A view whose visibility follows the attached BooleanVisibility flag: true shows it, false
 * collapses it, and either change then calls BringIntoView.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;

namespace Peldetix.Toolbox.Component.Controls
{
    /// <summary>
    /// Interaction logic for UnsavedChangesView.xaml
    /// </summary>
    public partial class UnsavedChangesView : UserControl
    {
        public static readonly DependencyProperty BooleanVisibilityProperty = DependencyProperty.Register(
            "BooleanVisibility", typeof(bool), typeof(UnsavedChangesView), new PropertyMetadata(BooleanVisibilityPropertyChanged));

        public UnsavedChangesView()
        {
            InitializeComponent();

            // The handler removes itself, so the collapse runs only on the first load.
            Loaded += UnsavedChangesView_Loaded;
        }

        private void UnsavedChangesView_Loaded(object sender, RoutedEventArgs e)
        {
            Loaded -= UnsavedChangesView_Loaded;
            // On first load the view is collapsed even if BooleanVisibility is already true; only
            // a later change of the flag shows it.
            Visibility = Visibility.Collapsed;
        }

        public static void SetBooleanVisibility(DependencyObject dep, bool value)
        {
            dep.SetValue(BooleanVisibilityProperty, value);
        }

        public static bool GetBooleanVisibility(DependencyObject dep)
        {
            return (bool)dep.GetValue(BooleanVisibilityProperty);
        }


        /// <summary>
        /// The cast requires a UserControl target. The callback reads the flag back through the
        /// getter, which returns the same value as e.NewValue.
        /// </summary>
        public static void BooleanVisibilityPropertyChanged(DependencyObject dep, DependencyPropertyChangedEventArgs e)
        {
            var control = (UserControl)dep;
            // When the bool is changed, show / hide the UserControl accordingly.
            // Then bring it into view.

            if (GetBooleanVisibility(control))
            {
                control.Visibility = Visibility.Visible;
            }
            else
            {
                control.Visibility = Visibility.Collapsed;
            }

            control.BringIntoView();
        }
    }
}
