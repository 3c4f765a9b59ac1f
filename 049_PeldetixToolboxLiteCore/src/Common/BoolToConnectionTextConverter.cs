/*
 * Turns a connection flag into button text for WPF binding: true gives the disconnect label, false
 * the connect label, and a non-bool or null gives null.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Peldetix.Toolbox.Lite.Core.Properties;

namespace Peldetix.Toolbox.Lite.Core.Common
{
	internal class BoolToConnectionTextConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value != null && value is bool)
			{
				if ((bool)value == true)
				{
					return Resources.DISCONNECT;
				}
				return Resources.CONNECT;
			}
			return null;
		}

		/// <summary>
		/// Binding back is one-way only and always yields null.
		/// </summary>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return null;
		}
	}
}
