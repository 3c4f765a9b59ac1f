using Peldetix.Toolbox.Extensibility;
using System.Windows;

namespace Peldetix.Toolbox.Module.Atos.View
{
    /// <summary>
    /// Progress of the automatic device search; the search loop sets maximum, value and text and
    /// closes the dialog when it ends.
    /// </summary>
    internal partial class DeviceSearchProgressView : DialogControlBase
    {
        public DeviceSearchProgressView()
        {
            InitializeComponent();
        }

        public void SetMaximum(int maximum)
        {
            pgbProgress.Maximum = maximum;
        }

        public void SetProgressValue(int value)
        {
            pgbProgress.Value = value;
        }

        public void SetText(string text)
        {
            txtProgress.Text = text;
        }

        public void Close()
        {
            Window.GetWindow(this)?.Close();
        }
    }
}
