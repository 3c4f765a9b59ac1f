/*
 * Describes one selectable configuration: how its device is reached (communication type, COM port
 * name, USB device, vendor and product ids), which controller and sequence drive it, and its ATOS
 * messenger, setup name and slave flag.
 */
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight.Messaging;
using Peldetix.Device.Driver.Common;
using Peldetix.Toolbox.Database.Entities;
using Peldetix.Toolbox.Library.Sequence;
using LibUsbDotNet;

namespace Peldetix.Toolbox.Module.Profile.Common;

public interface IConfigurationParameter
{
	IMessenger AtosMessengerInstance { get; set; }

	string AtosSetupName { get; set; }

	CommunicationTypes CommunicationType { get; set; }

	string ComPortName { get; set; }

	IModuleController Controller { get; set; }

	string DeviceName { get; }

	string DisplayName { get; }

	string DriverModuleKey { get; set; }

	bool IsAtosSlave { get; set; }

	string Key { get; set; }

	/// <summary>
	/// Mode, the names, the ids, the USB device and the sequence have getters only, so callers
	/// cannot reassign them through this interface.
	/// </summary>
	ConfigurationMode Mode { get; }

	int ProductId { get; }

	ISequence SequenceController { get; }

	TrafoCheck TrafoCheckObject { get; set; }

	IUsbDevice UsbDeviceInstance { get; }

	int VendorId { get; }
}
