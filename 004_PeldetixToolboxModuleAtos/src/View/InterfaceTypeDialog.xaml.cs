/*
 * Asks which interface types to use and returns one Common.InterfaceType in DialogResult. The
 * constructor presets None, so closing the window without pressing OK yields None.
 */
using Peldetix.Device.Driver.Helpers;
using Peldetix.Toolbox.Extensibility;
using System.Windows;
using System.Windows.Controls;

namespace Peldetix.Toolbox.Module.Atos.View
{
    /// <summary>
    /// Interaction logic for InterfaceTypeDialog.xaml
    /// </summary>
    public partial class InterfaceTypeDialog : DialogControlBase
    {
        public InterfaceTypeDialog()
            : base()
        {
            this.InitializeComponent();

            this.DialogResult = new object[] { Common.InterfaceType.None };
        }

        private void bntOk_Click(object sender, RoutedEventArgs e)
        {
            // Checked in the order All, USB, Serial, and the first one ticked wins; with both USB
            // and Serial ticked, the result is USB.
            if (this.chkAll.IsChecked == true)
            {
                this.DialogResult = new object[] { Common.InterfaceType.All };
            }
            else if (this.chkUsb.IsChecked == true)
            {
                this.DialogResult = new object[] { Common.InterfaceType.USB };
            }
            else if (this.chkSerial.IsChecked == true)
            {
                this.DialogResult = new object[] { Common.InterfaceType.Serial };
            }
            else
            {
                this.DialogResult = new object[] { Common.InterfaceType.None };
            }

            Window.GetWindow(this).Close();
        }
    }
}
