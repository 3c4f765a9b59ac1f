using System;
using System.IO;
using System.Windows.Forms;

namespace Peldetix.Toolbox.RemoteApp.Library
{
    /// <summary>
    /// Choice between the built-in report and an own report layout (*.repx) from the report folder.
    /// </summary>
    public class ReportChooser : UserControl
    {
        private readonly RadioButton rbStandard = new RadioButton { Text = "Standard report", AutoSize = true, Left = 3, Top = 3 };
        private readonly RadioButton rbOwn = new RadioButton { Text = "Own report", AutoSize = true, Left = 3, Top = 27 };
        private readonly ComboBox cbReports = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Left = 100, Top = 25, Width = 200 };

        public ReportChooser()
        {
            Controls.Add(rbStandard);
            Controls.Add(rbOwn);
            Controls.Add(cbReports);
            Height = 52;
            rbOwn.CheckedChanged += delegate { cbReports.Enabled = rbOwn.Checked; };
            rbStandard.Checked = true;
        }

        /// <summary>
        /// Lists the layouts of the folder and selects the given one; without layouts only the
        /// standard report can be chosen.
        /// </summary>
        public void SetSettings(bool UseStandard, string ReportDir, string AddReport, Type ReportType)
        {
            cbReports.Items.Clear();
            if (!string.IsNullOrEmpty(ReportDir) && Directory.Exists(ReportDir))
            {
                foreach (string file in Directory.GetFiles(ReportDir, "*.repx"))
                    cbReports.Items.Add(Path.GetFileName(file));
            }
            int index = string.IsNullOrEmpty(AddReport) ? -1 : cbReports.Items.IndexOf(AddReport);
            cbReports.SelectedIndex = index >= 0 ? index : (cbReports.Items.Count > 0 ? 0 : -1);
            rbOwn.Enabled = cbReports.Items.Count > 0;
            rbOwn.Checked = !UseStandard && rbOwn.Enabled;
            rbStandard.Checked = !rbOwn.Checked;
            cbReports.Enabled = rbOwn.Checked;
        }

        public bool UseStandard
        {
            get { return !rbOwn.Checked; }
        }

        /// <summary>
        /// File name of the chosen own layout, empty when there is none.
        /// </summary>
        public string AddReport
        {
            get { return cbReports.SelectedItem == null ? string.Empty : cbReports.SelectedItem.ToString(); }
        }
    }
}
