/*
 * Exposes the configurations a user can pick from, plus a command that receives the chosen
 * IConfigurationParameter as its argument.
 */
using System.Collections.ObjectModel;
using GalaSoft.MvvmLight.Command;
using MvvmValidation;
using Peldetix.Toolbox.Module.Profile.Common;

namespace Peldetix.Toolbox.Module.Profile.ViewModel;

public interface IConfigurationViewModel
{
	ObservableCollection<IConfigurationParameter> ConfigurationSelectionSource { get; }

	RelayCommand<IConfigurationParameter> SelectionCommand { get; }
}
