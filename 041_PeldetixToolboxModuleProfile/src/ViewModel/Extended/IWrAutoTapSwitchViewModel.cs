/*
 * Exposes read-only ICollectionView lists of tap-switch interval times and relay times for
 * binding.
 */
using System.ComponentModel;
using GalaSoft.MvvmLight.Command;

namespace Peldetix.Toolbox.Module.Profile.ViewModel.Extended
{
    public interface IWrAutoTapSwitchViewModel
    {
        ICollectionView TapSwitchIntervalTimeCollection { get; }
        ICollectionView TapSwitchRelayTimeCollection { get; }
    }
}
