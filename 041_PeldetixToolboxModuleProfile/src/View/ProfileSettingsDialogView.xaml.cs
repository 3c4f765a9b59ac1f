/*
 * A dialog window where the user drags winding-type entries onto per-screen canvases, then closes
 * with a true or false dialog result. Pressing the mouse on a text block starts a move drag that
 * carries that text block. Each canvas reads the block's DataContext as a
 * WindingTypeSelectionModel and its own Tag as the screen number. It asks the view model whether
 * the drop is allowed while hovering, and applies the selection on drop. Canvases turn gray while
 * a drag is over them and black on leave or drop.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using Peldetix.Toolbox.Library;
using Peldetix.Toolbox.Module.Profile.ViewModel;
using Peldetix.Toolbox.Library.MessageHandling;

namespace Peldetix.Toolbox.Module.Profile.View
{
    /// <summary>
    ///     Interaction logic for ProfileSettingsDialogView
    /// </summary>
    internal partial class ProfileSettingsDialogView : MetroWindow
    {
        private readonly ProfileSettingsDialogViewModel model;

        public ProfileSettingsDialogView()
        {
            InitializeComponent();

            // The view model is the DataContext that InitializeComponent sets, so this cast must
            // come after that call; a context of another type throws here.
            model = (ProfileSettingsDialogViewModel)DataContext;

            Owner = MessageBoxFactory.DefaultOwner;
        }

        private static WindingTypeSelectionModel GetDraggedWindingTypeSelectionModel(
            DragEventArgs dragEventArgs)
        {
            // Yields null when the drag data holds no TextBlock or its DataContext is not a
            // WindingTypeSelectionModel; both drag handlers then ignore the drag.
            return (dragEventArgs.Data.GetData(typeof(TextBlock)) is TextBlock textBlock
                       ? textBlock.DataContext
                       : null)
                   as WindingTypeSelectionModel;
        }

        private void btnOk_Click(object sender, RoutedEventArgs args)
        {
            DialogResult = true;
            Close();
        }

        private void Cancel_Click(object sender, RoutedEventArgs args)
        {
            DialogResult = false;
            Close();
        }

        private void WindingTypes_MouseDown(object sender, MouseButtonEventArgs args)
        {
            var sourceTextBlock = (TextBlock)sender;
            // The text block is both drag source and data, which is what
            // GetData(typeof(TextBlock)) looks up on the canvas side.
            DragDrop.DoDragDrop(sourceTextBlock, sourceTextBlock, DragDropEffects.Move);
        }

        private void Canvas_DragEnter(object sender, DragEventArgs e)
        {
            ((Canvas)sender).Background = Brushes.Gray;
        }

        private void Canvas_DragLeave(object sender, DragEventArgs args)
        {
            ((Canvas)sender).Background = Brushes.Black;
        }

        private void Canvas_DragOver(object sender, DragEventArgs args)
        {
            var windingTypeSelectionModel = GetDraggedWindingTypeSelectionModel(args);

            if (windingTypeSelectionModel == null ||
                !(sender is Canvas canvas))
            {
                args.Effects = DragDropEffects.None;
                args.Handled = true;
                return;
            }

            // Tag must hold a boxed int; any other value throws when unboxed.
            var screenNumber = (int)canvas.Tag;

            if (model.CheckIfDropIsPossible(screenNumber, windingTypeSelectionModel))
            {
                args.Effects = DragDropEffects.Move;
            }
            else
            {
                args.Effects = DragDropEffects.None;
                args.Handled = true;
            }
        }

        private void Canvas_Drop(object sender, DragEventArgs args)
        {
            var windingTypeSelectionModel = GetDraggedWindingTypeSelectionModel(args);

            if (windingTypeSelectionModel == null ||
                !(sender is Canvas canvas))
            {
                return;
            }

            var screenNumber = (int)canvas.Tag;
            model.SetWindingTypeSelection(screenNumber, windingTypeSelectionModel);

            // Restores the idle background that DragEnter set to gray.
            canvas.Background = Brushes.Black;
        }
    }
}
