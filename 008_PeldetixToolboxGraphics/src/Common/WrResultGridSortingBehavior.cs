/*
 * Forwards a DataGrid's column sorting to its DataContext: attaching subscribes to Sorting and
 * detaching unsubscribes. The handler calls HandleSorting on the data context, bound at runtime,
 * with the column header's text.
 */
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace Peldetix.Toolbox.Graphics.Common
{
	/// <summary>
	/// The WR result grid sorting behavior.
	/// </summary>
	internal class WrResultGridSortingBehavior : Behavior<DataGrid>
	{
		#region Methods

		protected override void OnAttached()
		{
			base.OnAttached();
			DataGrid grid = AssociatedObject;
			if (grid != null)
			{
				grid.Sorting += WrResultGridSortingBehaviorSorting;
			}
		}

		protected override void OnDetaching()
		{
			base.OnDetaching();
			DataGrid grid = AssociatedObject;
			if (grid != null)
			{
				grid.Sorting -= WrResultGridSortingBehaviorSorting;
			}
		}
		
		private static void WrResultGridSortingBehaviorSorting(object sender, DataGridSortingEventArgs e)
		{
			dynamic context = ((DataGrid)sender).DataContext;
			// The event is not marked handled, so the grid still applies its own sort afterwards.
			context.HandleSorting(e.Column.Header.ToString());
		}

		#endregion Methods
	}
}
