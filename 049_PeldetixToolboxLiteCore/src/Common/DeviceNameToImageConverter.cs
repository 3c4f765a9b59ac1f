/*
 * Maps a TextBlock that shows a device name to a large icon bitmap for WPF binding. It matches the
 * start of the text case-insensitively against four device prefixes and looks up the icon as a
 * resource from the TextBlock itself. Text that matches none of the prefixes gives null, and
 * converting back is not supported.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace Peldetix.Toolbox.Lite.Core.Common
{
	internal class DeviceNameToImageConverter : IValueConverter
	{
		private const string WR = "wr";
		private const string TR = "tr";
		private const string CAPO = "capo";
		private const string CT = "ct";

		private const string WR_ICON = "WR_png_icon_large";
		private const string TR_ICON = "TR_png_icon_large";
		private const string CAPO_ICON = "CAPO_png_icon_large";
		private const string CT_ICON = "CT_png_icon_large";

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// The bound value must be the TextBlock, not its text, because the resource lookup
			// starts from this element.
			var label = (TextBlock)value;

			// The prefixes are tested in order and the first match wins, so "TR3000" or "tr-1"
			// yields the TR icon.
			if (label.Text.StartsWith(WR, StringComparison.OrdinalIgnoreCase))
			{
				return (BitmapImage)label.FindResource(WR_ICON);
			}

			if (label.Text.StartsWith(TR, StringComparison.OrdinalIgnoreCase))
			{
				return (BitmapImage)label.FindResource(TR_ICON);
			}

			if (label.Text.StartsWith(CAPO, StringComparison.OrdinalIgnoreCase))
			{
				return (BitmapImage)label.FindResource(CAPO_ICON);
			}

			if (label.Text.StartsWith(CT, StringComparison.OrdinalIgnoreCase))
			{
				return (BitmapImage)label.FindResource(CT_ICON);
			}

			return null;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
