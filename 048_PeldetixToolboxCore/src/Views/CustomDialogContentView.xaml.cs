/*
 * Shows a UserControl inside a window that is centred on its owner and takes its title and size
 * from the constructor. Pressing Escape lets content derived from DialogControlBase react through
 * OnEscapeKeyDown, then closes the window. DialogResult exposes that content's result list, or
 * null.
 */
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Peldetix.Toolbox.Core.Views
{
    public partial class CustomDialogContentView : Window
    {
        public CustomDialogContentView(string title, Size windowSize, UserControl dialogContent)
        {
            this.InitializeComponent();

            this.Title = title;
            this.Height = windowSize.Height;
            this.Width = windowSize.Width;
            DialogContent.Content = dialogContent;

            this.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            this.KeyDown += CustomDialogContentView_KeyDown;
        }

        private void CustomDialogContentView_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                var dialogContent = DialogContent.Content as Extensibility.DialogControlBase;

                if(dialogContent != null)
                {
                    dialogContent.OnEscapeKeyDown();
                }

                // The window closes on Escape even when the content is not a DialogControlBase.
                this.Close();
            }
        }

        /// <summary>
        /// This property hides Window.DialogResult, so code that holds the view as a Window still
        /// sees the bool? value.
        /// </summary>
        public Collection<object> DialogResult
        {
            get
            {
                var result = DialogContent.Content as Extensibility.DialogControlBase;

                if (result != null && result.DialogResult != null)
                {
                    // The Collection wraps the content's list rather than copying it, so changes
                    // made through either one show in the other.
                    return new System.Collections.ObjectModel.Collection<object>(result.DialogResult);
                }
                return null;
            }
        }
    }
}
