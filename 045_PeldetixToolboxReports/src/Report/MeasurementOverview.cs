/*
 * Lets the user browse measurement header rows held by a report data adapter, load their results
 * from the device or from an XML file, and open a detail view or a Crystal Reports report for the
 * selected row. ShowMeasurementOverview must be called to use the form: it creates the adapter by
 * reflection, subscribes to its loading events, adds one menu item per adapter function and then
 * shows the form modally. The Shown handler then binds the grid and loads headers. The
 * DeviceOnline flag decides whether actions fetch data from the device or only work on the
 * adapter's dsReport dataset, which all handlers share.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using Peldetix.Toolbox.Library.AddIn;
using Peldetix.Toolbox.Library.Driver;
using Peldetix.Toolbox.Library;

namespace Peldetix.Toolbox.Reports.Report
{
    /// <summary>
    ///   Shows measurement overview.
    /// </summary>
    public partial class MeasurementOverview : Form
    {
        /// <summary>
        /// Instantiated with Activator in btnCreateReport_Click whenever no user-defined report
        /// file is used.
        /// </summary>
        private Type SelectedReportType;
        /// <summary>
        /// Empty until Save As succeeds; mnuDataSave_Click writes here only while the file exists.
        /// </summary>
        private string saveFullPath = string.Empty;

        /// <summary>
        /// Set in ShowMeasurementOverview; every handler assumes it is non-null, and if creation
        /// fails the form is never shown.
        /// </summary>
        private ReportDataAdapter CurrentDataAdapter;
        /// <summary>
        /// Per-group settings read for the header ratio deviation, header editing and the choice of
        /// report.
        /// </summary>
        private MeasurementOverviewConfig _config;
        private string _GroupName;
        /// <summary>
        /// Backing field; change it through DeviceOnline so the menu and status label stay in step.
        /// </summary>
        private bool _DeviceOnline;
        private bool ApplicationIsShuttingDown;

        /// <summary>
        /// Setting false disables result loading and shows "Data Source: File"; setting true
        /// enables it and shows "Data Source: Device".
        /// </summary>
        private bool DeviceOnline
        {
            get
            {
                return _DeviceOnline;
            }
            set
            {
                _DeviceOnline = value;
                mnuDeviceLoadResults.Enabled = value;
                string Status = "Device";
                if (!value) Status = "File";
                lblStatus.Text = string.Format("Data Source: {0}", Status);
            }
        }

        /// <summary>
        ///   Initializes a new instance of the <see cref="MeasurementOverview"/> class.
        /// </summary>
        public MeasurementOverview()
        {
            InitializeComponent();

            // Anchoring on all four sides makes the grid grow and shrink with the form.
            dGHeaders.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.SizeChanged += MeasurementOverview_SizeChanged;
            this.Shown += MeasurementOverview_Shown;
        }

        /// <summary>
        ///   Shows the measurement overview.
        /// </summary>
        /// <param name="DriverSettings">The driver settings.</param>
        /// <param name="dAdapterType">The type of the report data adapter to create.</param>
        /// <param name="ReportType">The type of the standard report.</param>
        /// <param name="GroupName">The name of the measurement group.</param>
        public void ShowMeasurementOverview(IDriver DriverSettings, Type dAdapterType, Type ReportType, string GroupName)
        {
            SelectedReportType = ReportType;

            try
            {
                // The adapter type needs a public constructor taking the driver; a type that is
                // not a ReportDataAdapter yields null, which is turned into an exception so both
                // failures end in the same message box.
                CurrentDataAdapter = Activator.CreateInstance(dAdapterType, new object[] { DriverSettings }) as ReportDataAdapter;
                if (CurrentDataAdapter == null)
                    throw new NullReferenceException("Reflection error!");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return;
            }

            _GroupName = GroupName;

            _config = new MeasurementOverviewConfig(_GroupName);
            // A simulated driver starts in file mode, so nothing is fetched from the device.
            DeviceOnline = !DriverSettings.Simulation;
            

            // These subscriptions make the adapter lock and unlock the form's inputs around each
            // load.
            CurrentDataAdapter.LoadingStarted += CurrentDataAdapter_LoadingStarted;
            CurrentDataAdapter.LoadingEnded += CurrentDataAdapter_LoadingEnded;
            CurrentDataAdapter.Error += CurrentDataAdapter_Error;
            this.Text = string.Format("Measurement Overview {0}", GroupName);
            // The item's Name carries the function's MenuName, which DeviceFunction_Click later
            // passes to PerformDeviceMethod.
            foreach (ReportDataAdapter.FunctionDefinition _Function in CurrentDataAdapter._Functions)
            {
                ToolStripMenuItem mnuFunction = new ToolStripMenuItem();
                mnuFunction.Text = _Function.MenuDescription;
                mnuFunction.Name = _Function.MenuName;
                mnuFunction.Click += DeviceFunction_Click;
                mnuDeviceFunctions.DropDownItems.Add(mnuFunction);
            }

            // Modal, so this call returns only after the form is closed.
            this.ShowDialog();
        }

        private void SaveXML(string Path)
        {
            CurrentDataAdapter.dsReport.WriteXml(Path);
        }

        private void LoadXML(string Path)
        {
            try
            {
                // Going offline first keeps later actions from overwriting the file's data with
                // device data.
                DeviceOnline = false;
                // Clearing before ReadXml stops rows from a previous source being merged with the
                // file's rows.
                CurrentDataAdapter.dsReport.Clear();
                CurrentDataAdapter.dsReport.ReadXml(Path);

                dGHeaders.Refresh();
            }
            catch (Exception)
            {
                // On any read error the form falls back to device mode and reloads headers, since
                // the dataset may be cleared or partly read.
                DeviceOnline = true;
                LoadHeaders();
                dGHeaders.Refresh();
            }
        }

        /// <summary>
        /// Does nothing in file mode; headers then come only from the loaded file.
        /// </summary>
        private void LoadHeaders()
        {
            if (DeviceOnline)
            {
                CurrentDataAdapter.LoadHeaders(_config._MaxRatioDev);
            }
        }

        /// <summary>
        /// Wraps the value in a single discrete value and applies it to the named parameter; any
        /// failure is rethrown as a plain exception naming the report type.
        /// </summary>
        private void SetReportParameter(ref ReportDocument report, string ParameterName, object ParameterValue)
        {
            try
            {
                ParameterValues CurrentParameterValues = new ParameterValues();
                ParameterDiscreteValue CurrentParameterValue = new ParameterDiscreteValue();

                CurrentParameterValue.Value = ParameterValue;
                CurrentParameterValues.Add(CurrentParameterValue);

                ParameterFieldDefinitions ParameterFields = report.DataDefinition.ParameterFields;
                ParameterFieldDefinition ParameterField = ParameterFields[ParameterName];

                ParameterField.ApplyCurrentValues(CurrentParameterValues);
            }
            catch
            {
                throw new Exception(report.GetType().FullName + " has to implement the IdHeader Parameter");
            }
        }

        /// <summary>
        /// True unlocks the menu and both buttons, false locks them.
        /// </summary>
        private void LockUserInputs(bool Enable)
        {
            mnuMain.Enabled = Enable;
            btnNext.Enabled = Enable;
            btnCreateReport.Enabled = Enable;
        }

        private void MeasurementOverview_SizeChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Binding waits for Shown because the adapter exists only after ShowMeasurementOverview
        /// has run.
        /// </summary>
        private void MeasurementOverview_Shown(object sender, EventArgs e)
        {
            CurrentDataAdapter.FillGridView(dGHeaders, CurrentDataAdapter.getColumnsHeader(), CurrentDataAdapter.dsReport.Tables["dtHeader"]);
            LoadHeaders();
        }

        private void mnuDataOpen_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog ofd = new OpenFileDialog())
            {
                ofd.SupportMultiDottedExtensions = false;
                ofd.Filter = "xml files (*.xml)|*.xml";

                if (ofd.ShowDialog() == DialogResult.OK)
                {
                    // The chosen name is split and rejoined, then GetFullPath gives an absolute
                    // path for LoadXML.
                    string Path = System.IO.Path.GetDirectoryName(ofd.FileName);
                    string FileName = System.IO.Path.GetFileName(ofd.FileName);
                    string FullPath = System.IO.Path.GetFullPath(Path +  System.IO.Path.DirectorySeparatorChar +  FileName);

                    LoadXML(FullPath);
                }
            }
        }

        private void mnuDataSave_Click(object sender, EventArgs e)
        {
            // File.Exists is false for the empty initial path, so the first Save falls through to
            // Save As.
            if(File.Exists(this.saveFullPath))
            {
                this.SaveXML(this.saveFullPath);
                return;
            }
            // PerformClick runs mnuDataSaveAs_Click, which asks for a path and remembers it.
            mnuDataSaveAs.PerformClick();
        }

        private void mnuDataSaveAs_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog sfd = new SaveFileDialog())
            {
                sfd.SupportMultiDottedExtensions = false;
                sfd.Filter = "xml files (*.xml)|*.xml";

                if (sfd.ShowDialog() == DialogResult.OK)
                {
                    this.saveFullPath = System.IO.Path.GetFullPath(sfd.FileName);

                    SaveXML(this.saveFullPath);
                }
            }
        }

        private void mnuExtrasOptions_Click(object sender, EventArgs e)
        {
            MeasurementOverviewOptions Overviewconfig = new MeasurementOverviewOptions();
            Overviewconfig.ShowOptions(_config);
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            try
            {
                // Details are fetched only in device mode, but recalculated in both modes; with no
                // selected row CurrentRow is null and the catch shows the error.
                if (DeviceOnline) CurrentDataAdapter.LoadDetail(dGHeaders.CurrentRow.Index);
                CurrentDataAdapter.ReCalcDetails(dGHeaders.CurrentRow.Index);
                MeasurementDetails MeasurementDetailsView = new MeasurementDetails();
                // The title uses a 1-based number, so row index 0 is shown as "Measurement Set:
                // 1".
                MeasurementDetailsView.Text = "Results " + _GroupName + ", Measurement Set: " + (dGHeaders.CurrentRow.Index + 1);
                MeasurementDetailsView.ShowDetails(dGHeaders.CurrentRow.Index, CurrentDataAdapter.dsReport, CurrentDataAdapter);
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Failed to create detail view:\n{0}", ex.Message), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnCreateReport_Click(object sender, EventArgs e)
        {
            // Without a selected row there is no header to report on.
            if (dGHeaders.CurrentRow == null) return;

            // When header editing is enabled the user sees the row's header first, and anything
            // but OK cancels the report.
            if (_config._ExtHeaderEditEnable)
            {
                DataRow HeadersRow = CurrentDataAdapter.dsReport.Tables["dTHeader"].Rows[dGHeaders.CurrentRow.Index];
                MeasurementHeader MeasurementHeaderForm = new MeasurementHeader();
                MeasurementHeaderForm.Text = "Header " + _GroupName + ", Measurement Set: " + (dGHeaders.CurrentRow.Index + 1);
                if (MeasurementHeaderForm.ShowMeasurmentHeader(CurrentDataAdapter.getColumnsHeader(), HeadersRow, (MeasurementHeader.ShowMode)_config._ExtHeaderEditEnableMode) != DialogResult.OK) return;
            }

            // Same load-then-recalculate order as btnNext_Click, so the dataset holds current
            // details before binding.
            if (DeviceOnline)
            {
                CurrentDataAdapter.LoadDetail(dGHeaders.CurrentRow.Index);
            }
            CurrentDataAdapter.ReCalcDetails(dGHeaders.CurrentRow.Index);

            ReportDocument Report;

            // A user-defined report is used only when the standard report is turned off and its
            // file exists; otherwise SelectedReportType must derive from ReportDocument and have a
            // parameterless constructor.
            if (!_config._UseStandardReport && File.Exists(_config._PathUserDefinedReport))
            {
                Report = new ReportDocument();
                Report.Load(_config._PathUserDefinedReport);
            }
            else
                Report = (ReportDocument)Activator.CreateInstance(SelectedReportType);

            Report.SetDataSource(CurrentDataAdapter.dsReport);
            // IdHeader receives the 0-based row index, unlike the 1-based number in window titles.
            SetReportParameter(ref Report, "IdHeader", dGHeaders.CurrentRow.Index);

            ShowReport RepForm = new ShowReport();
            RepForm.Text = "Report " + _GroupName;
            RepForm.Show(Report);
        }

        /// <summary>
        /// Forces device mode, so headers come from the device again even after a file was opened.
        /// </summary>
        private void mnuDeviceLoadHeaders_Click(object sender, EventArgs e)
        {
            DeviceOnline = true;
            LoadHeaders();
        }

        /// <summary>
        /// Loads results for every header row, so no selection is needed.
        /// </summary>
        private void mnuDeviceLoadResultsAll_Click(object sender, EventArgs e)
        {
            CurrentDataAdapter.LoadDetails();
        }

        private void mnuDeviceLoadResultsSel_Click(object sender, EventArgs e)
        {
            if (dGHeaders.CurrentRow == null) return;
            CurrentDataAdapter.LoadDetail(dGHeaders.CurrentRow.Index);
        }

        private void DeviceFunction_Click(object sender, EventArgs e)
        {
            // The sender is an item created in ShowMeasurementOverview; its Name selects the
            // device function run on the selected row.
            ToolStripMenuItem mnu = (ToolStripMenuItem)sender;
            if (dGHeaders.CurrentRow == null) return;
            int DataIndex = dGHeaders.CurrentRow.Index;
            CurrentDataAdapter.PerformDeviceMethod(mnu.Name, DataIndex);
        }

        private void CurrentDataAdapter_LoadingStarted(object sender)
        {
            LockUserInputs(false);
        }

        private void CurrentDataAdapter_LoadingEnded(object sender)
        {
            LockUserInputs(true);
        }

        private void CurrentDataAdapter_Error(object sender)
        {
        }
    }
}
