/*
 * Lets the user choose between a USB and a serial connection, with a serial port picked from a
 * combo box. The constructor preselects the prior choice, and OK returns an array with the
 * interface type and, for serial, the selected port.
 */
using Peldetix.Device.Driver.Helpers;
using Peldetix.Toolbox.Extensibility;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Peldetix.Toolbox.Module.Atos.View
{
    /// <summary>
    /// Interaction logic for InterfaceSelectionDialog.xaml
    /// </summary>
    internal partial class InterfaceSelectionDialog : DialogControlBase
    {
        public InterfaceSelectionDialog(Common.InterfaceType existingSelection, string portName)
            : base()
        {
            this.InitializeComponent();

            if (Common.InterfaceType.Serial == existingSelection)
            {
                this.rbnSerial.IsChecked = true;
                // The old port is selected only if DriverHelper.SerialPortNames still lists it;
                // otherwise the combo box stays unselected.
                if (portName != null && DriverHelper.SerialPortNames.Contains(portName))
                {
                    this.cmbPortNames.SelectedItem = portName;
                }
            }
            else
            {
                // Any prior type other than Serial, including None, falls back to USB.
                this.rbnUsb.IsChecked = true;
            }
        }

        private void bntOk_Click(object sender, RoutedEventArgs e)
        {
            if (this.rbnUsb.IsChecked == true)
            {
                this.DialogResult = new object[] { Common.InterfaceType.USB };
            }
            else if (this.rbnSerial.IsChecked == true)
            {
                // SelectedItem can be null here if no port was picked.
                this.DialogResult = new object[] { Common.InterfaceType.Serial, this.cmbPortNames.SelectedItem };
            }

            // If neither radio button is checked, DialogResult stays unchanged but the window
            // still closes.
            Window.GetWindow(this).Close();
        }

        /// <summary>
        /// The button is disabled only for serial with an empty port list and no selection; any
        /// other serial case leaves IsEnabled as it was.
        /// </summary>
        private void CheckOkButton()
        {
            if (this.rbnUsb.IsChecked == true)
            {
                this.bntOk.IsEnabled = true;
            }
            else if (this.rbnSerial.IsChecked == true && this.cmbPortNames.Items.Count < 1 && this.cmbPortNames.SelectedItem == null)
            {
                this.bntOk.IsEnabled = false;
            }
        }
    }
}
