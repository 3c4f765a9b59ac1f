/*
 * Describes a connection panel's bindable state. Each set of choices (connection types, COM ports,
 * USB devices, control applications) is an observable string list, and most of them have a
 * matching selection string. Flags and Visibility values then drive what the view enables and
 * shows.
 */
using System.Collections.ObjectModel;
using System.Windows;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using MvvmValidation;
using Peldetix.Toolbox.Module.Profile.Common;

namespace Peldetix.Toolbox.Module.Profile.ViewModel;

public interface IConnectionViewModel
{
	ConfigurationMode ActiveConfiguration { get; set; }

	string CommunicationType { get; }

	ObservableCollection<string> ComPorts { get; }

	string ComPortSelection { get; set; }

	ObservableCollection<string> ConnectedUsbDevices { get; }

	ObservableCollection<string> ConnectionTypes { get; }

	string ConnectionTypeSelection { get; set; }

	string ConsoleText { get; }

	ObservableCollection<string> DeviceControlApplications { get; }

	string DeviceControlApplicationSelection { get; set; }

	/// <summary>
	/// IsConnected and IsConnectionButtonEnabled can be set, while IsConnectionEnabled, IsMeasuring
	/// and IsUnsafe are read-only, so a view cannot change them through this interface.
	/// </summary>
	bool IsConnected { get; set; }

	bool IsConnectionButtonEnabled { get; set; }

	bool IsConnectionEnabled { get; }

	Visibility IsControlGroupVisible { get; set; }

	bool IsDriverSelectionEnabled { get; set; }

	bool IsMeasuring { get; }

	Visibility IsPortSelectionVisible { get; }

	bool IsUnsafe { get; }

	Visibility IsUsbSelectionVisible { get; }

	string SelectedUsbDevice { get; set; }

	string StatusText { get; }
}
