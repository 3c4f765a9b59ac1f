/*
 * Turns a header id from a binding into the number of WRResults rows that reference it, opening a
 * fresh database context for each conversion and reading without change tracking; converting back
 * is not supported.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using Peldetix.Toolbox.Database;

namespace Peldetix.Toolbox.Graphics.Common
{
	/// <summary>
	/// The WR result count calculator converter.
	/// </summary>
	internal class WrResultCountCalculatorConverter : IValueConverter
	{
		#region Public Methods

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value == null)
			{
				return null;
			}

			// The value must be a boxed int, or this cast throws.
			int id = (int)value;
			using (var dbContext = new ToolboxDatabaseEntities())
			{
				return dbContext.WRResults.AsNoTracking().Count(r => r.WRHeaderId == id);
			}
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}

		#endregion Public Methods
	}
}
