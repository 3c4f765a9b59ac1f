/*
 * Lazily enumerates the rows a DataGrid has generated for its ItemsSource items. A null
 * ItemsSource yields nothing, and items with no generated container, such as rows virtualized off
 * screen, are skipped.
 */
namespace Peldetix.Toolbox.Library.Extensions
{
    using System.Collections.Generic;
    using System.Windows.Controls;

    public static class DataGridExtensions
    {
        public static IEnumerable<DataGridRow> GetDataGridRows(this DataGrid grid)
        {
            var itemsSource = grid.ItemsSource as System.Collections.IEnumerable;
            if (null != itemsSource)
            {
                foreach (var item in itemsSource)
                {
                    if (grid.ItemContainerGenerator.ContainerFromItem(item) is DataGridRow row)
                        yield return row;
                }
            }
        }
    }
}
