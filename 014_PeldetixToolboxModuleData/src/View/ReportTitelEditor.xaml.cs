using System.Windows;

namespace Peldetix.Toolbox.Module.Data.View
{
    /// <summary>
    /// Edits the title of the next report; the caller reads <see cref="ReportTitel"/> after OK.
    /// </summary>
    public partial class ReportTitelEditor : Window
    {
        public ReportTitelEditor(string reportTitel)
        {
            InitializeComponent();
            txtTitel.Text = reportTitel;
        }

        public string ReportTitel => txtTitel.Text;

        private void OkClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
