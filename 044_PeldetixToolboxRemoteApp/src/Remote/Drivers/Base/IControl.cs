/*
 * Contract for a device's user-interface panel: it shows a chosen measurement or its report for a
 * transformer, and exposes the hosted WinForms control and its device type.
 */
using Peldetix.DataAdapter;
using static Peldetix.DataAdapter.TrafoProfilStructure;
using Peldetix.Toolbox.RemoteApp.Remote.DataAdapters;
using System.Data;
using System.Windows.Forms;

namespace Peldetix.Toolbox.RemoteApp.Remote.Drivers.Base {
    public interface IControl {
        void SelectMeasurement(DataRow Measurement, Transformer Transformer);

        void ShowReport(DataRow Measurement, Transformer Transformer);

        Peldetix.DataAdapter.DataAdapter.DeviceType DeviceType { get; }

        Control Control { get; }
    }
}
