/*
 * Picks the WPF data template for a device entry: a dummy controller gets the no-connected-devices
 * template and a real one gets the device control template, each looked up as a resource from the
 * container.
 */
using System.Windows.Controls;
using Peldetix.Toolbox.Lite.Device;

namespace Peldetix.Toolbox.Lite.Core.Common
{
	internal class DeviceControlTemplateSelector : DataTemplateSelector
	{
		public const string NO_CONNECTED_DEVICES_TEMPLATE = "noConnectedDevices";

		public const string DEVICE_CONTROL_TEMPLATE = "deviceControlTemplate";

		public override System.Windows.DataTemplate SelectTemplate(object item, System.Windows.DependencyObject container)
		{
			// A null item or one that is not a DeviceController makes this line throw.
			var resourceName = ((DeviceController)item).IsDummy ? NO_CONNECTED_DEVICES_TEMPLATE : DEVICE_CONTROL_TEMPLATE;
			return (System.Windows.DataTemplate)((System.Windows.FrameworkElement)(object)container).FindResource(resourceName);
		}
	}
}
