/*
 * Gives access to one IMeasurementController instance through a read-only property.
 */
using Peldetix.Toolbox.Module.Profile.Common;
using System.ComponentModel.Composition;
using System.Windows;

namespace Peldetix.Toolbox.Module.Profile.ViewModel
{
    public interface IDeviceControllerModel
    {
        IMeasurementController MeasurementControllerInstance { get; }
    }
}
