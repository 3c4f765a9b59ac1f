using System;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using Peldetix.Toolbox.Library.Helpers;

namespace Peldetix.Toolbox.Module.Sequence.Editors.Misc
{
    /// <summary>
    /// Special behavior for WR MUX DataGridControl.
    /// </summary>
    internal class WrMatrixDataGridBehavior : Behavior<DataGrid>
    {
        #region Fields

        /// <summary>
        /// Static, because the static AutoGeneratingColumn handler can reach only static state.
        /// </summary>
        private static ResourceDictionary source;

        #endregion

        #region Constructor

        static WrMatrixDataGridBehavior()
        {
            if(source == null)
            {
                // Relative pack URI to a XAML resource dictionary inside the
                // Peldetix.Toolbox.Module.Sequence assembly.
                source = (ResourceDictionary)Application.LoadComponent(
                    new Uri("/Peldetix.Toolbox.Module.Sequence;component/Design/Misc/StyleResources.xaml",
                            UriKind.RelativeOrAbsolute));
            }
        }

        #endregion

        #region Overridden Methods

        protected override void OnAttached()
        {
            base.OnAttached();
            // Columns already present at attach time are hidden at once; later ones are handled
            // through CollectionChanged.
            HideFirstAndSecondColumnes();

            AssociatedObject.Columns.CollectionChanged += Columns_CollectionChanged;
            AssociatedObject.AutoGeneratingColumn += AssociatedObject_AutoGeneratingColumn;
        }

        private static void AssociatedObject_AutoGeneratingColumn(object                           sender,
                                                                  DataGridAutoGeneratingColumnEventArgs e)
        {
            // Only bool properties are swapped; header and sort path are copied so the new column
            // keeps the generated column's title and sorting.
            if(e.PropertyType == typeof(bool))
            {
                DataGridTemplateColumn templateColumn = new DataGridTemplateColumn
                                                        {
                                                            CellTemplate = (DataTemplate)source["chboxTemplate"],
                                                            HeaderTemplate = (DataTemplate)source["columnHeaderTemplate"],
                                                            Header = e.Column.Header,
                                                            SortMemberPath = e.Column.SortMemberPath
                                                        };

                // Assigning e.Column makes the grid add the template column in place of the
                // generated one.
                e.Column = templateColumn;
            }
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            AssociatedObject.Columns.CollectionChanged -= Columns_CollectionChanged;
            AssociatedObject.AutoGeneratingColumn -= AssociatedObject_AutoGeneratingColumn;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Handles the CollectionChanged event of the Columns control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="NotifyCollectionChangedEventArgs"/> instance containing the event data.</param>
        private void Columns_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            HideFirstAndSecondColumnes();
        }

        /// <summary>
        /// Hidden, unlike Collapsed, keeps the columns' width in the layout.
        /// </summary>
        private void HideFirstAndSecondColumnes()
        {
            // Hide first and second column
            if(AssociatedObject.Columns.Count > 0)
            {
                AssociatedObject.Columns[0].Visibility = Visibility.Hidden;
                // The count checks let a grid with zero or one column pass without an index error.
                if(AssociatedObject.Columns.Count > 1)
                {
                    AssociatedObject.Columns[1].Visibility = Visibility.Hidden;
                }
            }
        }

        #endregion
    }
}
