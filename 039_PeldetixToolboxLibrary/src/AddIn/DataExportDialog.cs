/*
 * Runs a modal export dialog for an IDataExport source. ShowDialog fills the device fields and the
 * list of writable formats from the source, then restores the last settings saved under the
 * "DataExport" config section before showing the form. Picking a format rebuilds the file dialog
 * filters and extension. Export hands the file name, the matching standard export type and
 * RefreshProgress to the source. The settings are saved only after a successful export, and the
 * file is then opened if the user asked for that.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Peldetix.Toolbox.Library.AddIn.DataExport;
using Peldetix.Toolbox.Library.MessageHandling;

namespace Peldetix.Toolbox.Library.AddIn
{
	public class DataExportDialog : FormBase
	{
		private Controls.FileNameTextBox txtFileName;
		private ComboBox cmbFormat;
		private Label lblFormat;
		private Label lblFileName;
		private CheckBox chkClearData;
		private Label lblOptions;
		private CheckBox chkOpenFile;
		private Button btnExport;
		private Button btnCancel;
		private ProgressBar pbrExport;
		private Button btnPreview;
		private GroupBox gbxDevice;
		private Label lblFirmware;
		private TextBox txtRecords;
		private TextBox txtSerialNumber;
		private Label lblRecords;
		private TextBox txtFirmware;
		private Label lblSerialNumber;
		private GroupBox gbxSettings;
		private GroupBox gbxProgress;
		private Label lblProgress;
		private IDataExport _dataExport;
		private List<ExportFormat> _exportFormats;
		private bool _bHasData;

		const string REG_SUB_PATH = "DataExport";

		private IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
				components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataExportDialog));
			this.cmbFormat = new System.Windows.Forms.ComboBox();
			this.lblFormat = new System.Windows.Forms.Label();
			this.lblFileName = new System.Windows.Forms.Label();
			this.chkClearData = new System.Windows.Forms.CheckBox();
			this.lblOptions = new System.Windows.Forms.Label();
			this.chkOpenFile = new System.Windows.Forms.CheckBox();
			this.btnExport = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.pbrExport = new System.Windows.Forms.ProgressBar();
			this.btnPreview = new System.Windows.Forms.Button();
			this.gbxDevice = new System.Windows.Forms.GroupBox();
			this.txtRecords = new System.Windows.Forms.TextBox();
			this.txtSerialNumber = new System.Windows.Forms.TextBox();
			this.lblRecords = new System.Windows.Forms.Label();
			this.txtFirmware = new System.Windows.Forms.TextBox();
			this.lblSerialNumber = new System.Windows.Forms.Label();
			this.lblFirmware = new System.Windows.Forms.Label();
			this.gbxSettings = new System.Windows.Forms.GroupBox();
			this.txtFileName = new Peldetix.Toolbox.Library.Controls.FileNameTextBox();
			this.gbxProgress = new System.Windows.Forms.GroupBox();
			this.lblProgress = new System.Windows.Forms.Label();
			this.gbxDevice.SuspendLayout();
			this.gbxSettings.SuspendLayout();
			this.gbxProgress.SuspendLayout();
			this.SuspendLayout();
			// 
			// cmbFormat
			// 
			resources.ApplyResources(this.cmbFormat, "cmbFormat");
			this.cmbFormat.BackgroundImage = null;
			this.cmbFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbFormat.Font = null;
			this.cmbFormat.FormattingEnabled = true;
			this.cmbFormat.Name = "cmbFormat";
			this.cmbFormat.SelectedIndexChanged += new System.EventHandler(this.cmbFormat_SelectedIndexChanged);
			// 
			// lblFormat
			// 
			resources.ApplyResources(this.lblFormat, "lblFormat");
			this.lblFormat.Font = null;
			this.lblFormat.Name = "lblFormat";
			// 
			// lblFileName
			// 
			resources.ApplyResources(this.lblFileName, "lblFileName");
			this.lblFileName.Font = null;
			this.lblFileName.Name = "lblFileName";
			// 
			// chkClearData
			// 
			resources.ApplyResources(this.chkClearData, "chkClearData");
			this.chkClearData.BackgroundImage = null;
			this.chkClearData.Font = null;
			this.chkClearData.Name = "chkClearData";
			this.chkClearData.UseVisualStyleBackColor = true;
			// 
			// lblOptions
			// 
			resources.ApplyResources(this.lblOptions, "lblOptions");
			this.lblOptions.Font = null;
			this.lblOptions.Name = "lblOptions";
			// 
			// chkOpenFile
			// 
			resources.ApplyResources(this.chkOpenFile, "chkOpenFile");
			this.chkOpenFile.BackgroundImage = null;
			this.chkOpenFile.Font = null;
			this.chkOpenFile.Name = "chkOpenFile";
			this.chkOpenFile.UseVisualStyleBackColor = true;
			// 
			// btnExport
			// 
			resources.ApplyResources(this.btnExport, "btnExport");
			this.btnExport.BackgroundImage = null;
			this.btnExport.Font = null;
			this.btnExport.Name = "btnExport";
			this.btnExport.UseVisualStyleBackColor = true;
			this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
			// 
			// btnCancel
			// 
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.BackgroundImage = null;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Font = null;
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// pbrExport
			// 
			resources.ApplyResources(this.pbrExport, "pbrExport");
			this.pbrExport.BackgroundImage = null;
			this.pbrExport.Font = null;
			this.pbrExport.Name = "pbrExport";
			this.pbrExport.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
			// 
			// btnPreview
			// 
			resources.ApplyResources(this.btnPreview, "btnPreview");
			this.btnPreview.BackgroundImage = null;
			this.btnPreview.Font = null;
			this.btnPreview.Name = "btnPreview";
			this.btnPreview.UseVisualStyleBackColor = true;
			this.btnPreview.Click += new System.EventHandler(this.btnPreview_Click);
			// 
			// gbxDevice
			// 
			resources.ApplyResources(this.gbxDevice, "gbxDevice");
			this.gbxDevice.BackgroundImage = null;
			this.gbxDevice.Controls.Add(this.txtRecords);
			this.gbxDevice.Controls.Add(this.btnPreview);
			this.gbxDevice.Controls.Add(this.txtSerialNumber);
			this.gbxDevice.Controls.Add(this.lblRecords);
			this.gbxDevice.Controls.Add(this.txtFirmware);
			this.gbxDevice.Controls.Add(this.lblSerialNumber);
			this.gbxDevice.Controls.Add(this.lblFirmware);
			this.gbxDevice.Font = null;
			this.gbxDevice.Name = "gbxDevice";
			this.gbxDevice.TabStop = false;
			// 
			// txtRecords
			// 
			resources.ApplyResources(this.txtRecords, "txtRecords");
			this.txtRecords.BackgroundImage = null;
			this.txtRecords.Font = null;
			this.txtRecords.Name = "txtRecords";
			this.txtRecords.ReadOnly = true;
			this.txtRecords.TabStop = false;
			// 
			// txtSerialNumber
			// 
			resources.ApplyResources(this.txtSerialNumber, "txtSerialNumber");
			this.txtSerialNumber.BackgroundImage = null;
			this.txtSerialNumber.Font = null;
			this.txtSerialNumber.Name = "txtSerialNumber";
			this.txtSerialNumber.ReadOnly = true;
			this.txtSerialNumber.TabStop = false;
			// 
			// lblRecords
			// 
			resources.ApplyResources(this.lblRecords, "lblRecords");
			this.lblRecords.Font = null;
			this.lblRecords.Name = "lblRecords";
			// 
			// txtFirmware
			// 
			resources.ApplyResources(this.txtFirmware, "txtFirmware");
			this.txtFirmware.BackgroundImage = null;
			this.txtFirmware.Font = null;
			this.txtFirmware.Name = "txtFirmware";
			this.txtFirmware.ReadOnly = true;
			this.txtFirmware.TabStop = false;
			// 
			// lblSerialNumber
			// 
			resources.ApplyResources(this.lblSerialNumber, "lblSerialNumber");
			this.lblSerialNumber.Font = null;
			this.lblSerialNumber.Name = "lblSerialNumber";
			// 
			// lblFirmware
			// 
			resources.ApplyResources(this.lblFirmware, "lblFirmware");
			this.lblFirmware.Font = null;
			this.lblFirmware.Name = "lblFirmware";
			// 
			// gbxSettings
			// 
			resources.ApplyResources(this.gbxSettings, "gbxSettings");
			this.gbxSettings.BackgroundImage = null;
			this.gbxSettings.Controls.Add(this.txtFileName);
			this.gbxSettings.Controls.Add(this.lblFormat);
			this.gbxSettings.Controls.Add(this.cmbFormat);
			this.gbxSettings.Controls.Add(this.lblFileName);
			this.gbxSettings.Controls.Add(this.chkClearData);
			this.gbxSettings.Controls.Add(this.lblOptions);
			this.gbxSettings.Controls.Add(this.chkOpenFile);
			this.gbxSettings.Font = null;
			this.gbxSettings.Name = "gbxSettings";
			this.gbxSettings.TabStop = false;
			// 
			// txtFileName
			// 
			resources.ApplyResources(this.txtFileName, "txtFileName");
			this.txtFileName.BackgroundImage = null;
			this.txtFileName.ColorizeInvalidFileNames = false;
			this.txtFileName.DialogDefaultExtension = "";
			this.txtFileName.DialogFilterIndex = 0;
			this.txtFileName.DialogFilters = "";
			this.txtFileName.DialogTitle = "";
			this.txtFileName.FileName = "";
			this.txtFileName.Name = "txtFileName";
			this.txtFileName.Path = "";
			// 
			// gbxProgress
			// 
			resources.ApplyResources(this.gbxProgress, "gbxProgress");
			this.gbxProgress.BackgroundImage = null;
			this.gbxProgress.Controls.Add(this.lblProgress);
			this.gbxProgress.Controls.Add(this.pbrExport);
			this.gbxProgress.Font = null;
			this.gbxProgress.Name = "gbxProgress";
			this.gbxProgress.TabStop = false;
			// 
			// lblProgress
			// 
			resources.ApplyResources(this.lblProgress, "lblProgress");
			this.lblProgress.Font = null;
			this.lblProgress.Name = "lblProgress";
			// 
			// DataExportDialog
			// 
			this.AcceptButton = this.btnExport;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackgroundImage = null;
			this.CancelButton = this.btnCancel;
			this.Controls.Add(this.gbxProgress);
			this.Controls.Add(this.gbxSettings);
			this.Controls.Add(this.gbxDevice);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnExport);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = null;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DataExportDialog";
			this.ShowInTaskbar = false;
			this.gbxDevice.ResumeLayout(false);
			this.gbxDevice.PerformLayout();
			this.gbxSettings.ResumeLayout(false);
			this.gbxSettings.PerformLayout();
			this.gbxProgress.ResumeLayout(false);
			this.gbxProgress.PerformLayout();
			this.ResumeLayout(false);

		}

		public DataExportDialog()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Must be used instead of the plain ShowDialog, because the format handler reads
		/// _exportFormats and _dataExport. Preview and Export stay disabled when the record count
		/// is 0 or less.
		/// </summary>
		public DialogResult ShowDialog(IDataExport dataExport, IWin32Window owner)
		{
			_dataExport = dataExport;

			txtFirmware.Text = _dataExport.GetDeviceInfo();
			txtSerialNumber.Text = _dataExport.GetSerialNumber();
			int nRecords = _dataExport.GetRecordCount();
			txtRecords.Text = nRecords.ToString();
			_bHasData = nRecords > 0;

			// Assigned before SelectedIndex is set below, because that assignment raises
			// SelectedIndexChanged, which walks this list.
			_exportFormats = _dataExport.GetExportFormats();

			cmbFormat.Items.Clear();
			foreach (ExportFormat format in _exportFormats)
				if (!format.ReadOnly)
					cmbFormat.Items.Add(format.Name);

			if (cmbFormat.Items.Count > 0)
				cmbFormat.SelectedIndex = 0;

			txtFileName.SaveFileDialog.CheckFileExists = false;

			var oConfig = Config.GetInstance();
			// Any restored value is applied after the default first-item selection, so the saved
			// choice wins.
			cmbFormat.Text = oConfig.GetValueAsString(REG_SUB_PATH, "ExportFormat");
			txtFileName.FileName = oConfig.GetValueAsString(REG_SUB_PATH, "FileName");
			chkClearData.Checked = oConfig.GetValueAsBoolean(REG_SUB_PATH, "ClearData");
			chkOpenFile.Checked = oConfig.GetValueAsBoolean(REG_SUB_PATH, "OpenFile");
			btnPreview.Enabled = _bHasData;
			btnExport.Enabled = _bHasData;

			return base.ShowDialog(owner);
		}

		/// <summary>
		/// The filter string covers every format, including read-only ones, so the filter index is
		/// the format's 1-based position in the full list. For example, with formats A (read-only),
		/// B and C, picking C gives index 3 and filters "fA|fB|fC|". An existing "data.csv" then
		/// becomes "data" plus C's default extension.
		/// </summary>
		private void cmbFormat_SelectedIndexChanged(object sender, EventArgs e)
		{
			string filters = string.Empty;
			int nIndex = 0;
			foreach (ExportFormat format in _exportFormats)
			{
				nIndex++;
				if (format.Name == cmbFormat.Text)
				{
					txtFileName.DialogDefaultExtension = format.DefaultExtension;
					txtFileName.DialogFilterIndex = nIndex;
					if (txtFileName.FileName.Length > 0)
						txtFileName.FileName = Path.ChangeExtension(txtFileName.FileName, txtFileName.DialogDefaultExtension);
				}
				filters += format.Filter + '|';
			}

			txtFileName.DialogFilters = filters;
		}

		private void btnPreview_Click(object sender, EventArgs e)
		{
			_dataExport.Preview(this);
		}

		public delegate void RefreshProgressDelegate(int nCurrent, int nTotal);

		/// <summary>
		/// Disabled first because RefreshProgress pumps messages, so a second click could start
		/// another export while one is running.
		/// </summary>
		private void btnExport_Click(object sender, EventArgs e)
		{
			btnExport.Enabled = false;
			// The export type comes from matching the displayed format name against the standard
			// formats.
			DataExportTypes dataExportType = StandardExportFormats.FindDataExportType(StandardExportFormats.StandardFormats, cmbFormat.Text);
			string errorMessage;
			try
			{
				// Both failure paths turn the button back on and return before the config is
				// written. This keeps the last good settings.
				if (!_dataExport.Export(txtFileName.FileName, dataExportType, out errorMessage, RefreshProgress))
				{
					btnExport.Enabled = true;
					MessageBox.Show(errorMessage, DataExport.DataExport_Resources.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
			}
			catch (Exception ex)
			{
				MessageBoxFactory.ShowError(ex.Message, "Data Export");
				btnExport.Enabled = true;
				return;
			}

			var oConfig = Config.GetInstance();
			oConfig.SetValue(REG_SUB_PATH, "ExportFormat", cmbFormat.Text);
			oConfig.SetValue(REG_SUB_PATH, "FileName", txtFileName.FileName);
			oConfig.SetValue(REG_SUB_PATH, "ClearData", chkClearData.Checked);
			oConfig.SetValue(REG_SUB_PATH, "OpenFile", chkOpenFile.Checked);
			MessageBox.Show(DataExport.DataExport_Resources.ExportSuccessfullyMsg, DataExport.DataExport_Resources.ExportSuccessfullyMsgTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);

			// The file is opened after the dialog closes. A failure to open it is only reported,
			// because the export itself has already succeeded.
			DialogResult = DialogResult.OK;
			Close();

			if (chkOpenFile.Checked)
			{
				try
				{
					System.Diagnostics.Process.Start(txtFileName.FileName);
				}
				catch
				{
					MessageBox.Show(string.Format(DataExport.DataExport_Resources.FileOpenErrorMsg, txtFileName.FileName), DataExport.DataExport_Resources.ExportSuccessfullyMsgTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
			}
		}

		/// <summary>
		/// Maximum is set before Value so that Value stays in range. For example, (5, 20) shows 5
		/// of 20. A total of zero or less clears the bar and the text. DoEvents lets the form
		/// repaint between calls.
		/// </summary>
		private void RefreshProgress(int nCurrent, int nTotal)
		{
			if (nTotal > 0)
			{
				pbrExport.Maximum = nTotal;
				pbrExport.Value = nCurrent;
				lblProgress.Text = string.Format(DataExport.DataExport_Resources.ProgressText, nCurrent, nTotal);
			}
			else
			{
				pbrExport.Value = 0;
				lblProgress.Text = string.Empty;
			}
			Application.DoEvents();
		}

	}
}
