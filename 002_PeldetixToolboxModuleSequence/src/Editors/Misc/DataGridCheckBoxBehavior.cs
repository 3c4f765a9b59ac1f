/*
 * Binds a check box in a data grid cell to the row column named by the cell's column header. It
 * also caches the auto measurement sequence's DataTable from the grid's design context. If the
 * DataContext is still null on attach, binding waits for the first DataContextChanged event, after
 * which the handler unsubscribes itself.
 */
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Interactivity;

using Peldetix.Toolbox.Library.Helpers;
using Peldetix.Toolbox.Module.Sequence.Design;

using AutoMeasurement = Peldetix.Toolbox.Module.Sequence.Statements.WrAutoMeasurement;

namespace Peldetix.Toolbox.Module.Sequence.Editors.Misc
{
    class DataGridCheckBoxBehavior : Behavior<CheckBox>
    {
        DataGridCell parentCell;
        DataTable dataSource;

        protected override void OnAttached()
        {
            base.OnAttached();

            parentCell = UiHelper.FindVisualParent<DataGridCell>(AssociatedObject);

            if (AssociatedObject.DataContext != null)
            {
                SetBinding();
            }
            else
            {
                AssociatedObject.DataContextChanged += AssociatedObject_DataContextChanged;
            }
        }

        void AssociatedObject_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                SetBinding();
            }
            finally
            {
                AssociatedObject.DataContextChanged -= AssociatedObject_DataContextChanged;
            }
        }

        void SetBinding()
        {
            // The header text becomes the binding path, so it must match a column name of the
            // DataRowView, which serves as the binding source.
            var binding = new Binding(parentCell.Column.Header.ToString());
            binding.Source = (DataRowView)AssociatedObject.DataContext;
            AssociatedObject.SetBinding(CheckBox.IsCheckedProperty, binding);

            // The grid's DataContext must be a WrAutoMeasurementDesign, or this cast throws.
            var data = (WrAutoMeasurementDesign)UiHelper.FindVisualParent<DataGrid>(AssociatedObject).DataContext;
            var sequence = (AutoMeasurement)data.ModelItem.GetCurrentValue();
            dataSource = sequence.Data;
        }
    }
}
