/*
 * Runs a modal settings dialog over a Config object. ShowOptions copies the config's values into
 * the tab controls, blocks in ShowDialog and returns the DialogResult that the OK or Cancel
 * handler sets. OK copies every field back into the same Config and calls SaveConfig, while Cancel
 * calls LoadConfig instead. Licenses go to the config through AddLicense as soon as their button
 * is pressed, not when OK is pressed. ShowOptions must run before any handler, since all of them
 * use _config.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Peldetix.Toolbox.RemoteApp.Library;
using Peldetix.Toolbox.RemoteApp.Remote.Drivers.Base;
using Peldetix.DataAdapter;

namespace Peldetix.Toolbox.RemoteApp.Remote
{
    public partial class Settings : DevExpress.XtraEditors.XtraForm
    {
        public Settings()
        {
            InitializeComponent();
        }

        #region Member
        /// <summary>
        /// Set only by ShowOptions; every handler reads or writes this object, so it is null until
        /// then.
        /// </summary>
        Config _config;
        #endregion

        /// <summary>
        /// A SerialDevice value fills the two device boxes only when splitting on '-' gives exactly
        /// two parts: "AB1-234" gives "AB1" and "234", while "AB1" or "A-B-C" leaves both boxes
        /// empty.
        /// </summary>
        public DialogResult ShowOptions(Config config, string SerialDevice)
        {
            _config = config;

            // AddEnum lists the Standards values, so EditValue can hold the config's enum value
            // directly and btnOK can cast it back.
            cBStandard.Properties.Items.AddEnum(typeof(DataAdapter.DataAdapter.Standards));
            cBStandard.EditValue = _config.Standard;

            txtMaxResDev.Text = _config.MaxResDev.ToString();
            txtMaxRatioDev.Text = _config.MaxRatioDev.ToString();
            txtDatabasePath.Text = _config.DataBaseFolder;

            //Turnratio
            txtReportPathTR.Text = _config.ReportDirTurnRatio;
            // The chooser gets the same folder as the text box beside it, plus the report
            // interface type for this measurement.
            reportChooserTurnRatio.SetSettings(_config.UseStandardReportTurnRatio, _config.ReportDirTurnRatio, _config.AddReportTurnRatio, typeof(ITurnRatioReport));

            //Windingres
            txtReportPathWR.Text = _config.ReportDirWindingRes;
            reportChooserWindingRes.SetSettings(_config.UseStandardReportWindingRes, _config.ReportDirWindingRes, _config.AddReportWindingRes, typeof(IWindingResistanceReport));

            if (!string.IsNullOrEmpty(SerialDevice))
            {
                string[] s = SerialDevice.Split('-');
                if (s.Length == 2)
                {
                    txtAddSerialDevice1.Text = s[0];
                    txtAddSerialDevice2.Text = s[1];
                }
            }

            FillLicenses();
            SetRptEnable();
            FillOperators();
            ShowDialog();

            return base.DialogResult;
        }

        /// <summary>
        /// Clears the list and rebuilds it from _config.Licenses, showing each entry as serial,
        /// underscore, license.
        /// </summary>
        private void FillLicenses()
        {
            iLBLicenses.Items.Clear();
            foreach (Config.LicenseType item in _config.Licenses)
            {
                iLBLicenses.Items.Add(item.Serial + "_" + item.License);
            }
        }

        private void SetRptEnable()
        {

        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // The cast expects EditValue to hold one of the Standards values added in ShowOptions.
            _config.Standard = (DataAdapter.DataAdapter.Standards)cBStandard.EditValue;
            _config.MaxRatioDev = Mathematics.ConvertToSingle(txtMaxRatioDev.Text);
            _config.MaxResDev = Mathematics.ConvertToSingle(txtMaxResDev.Text);
            _config.DataBaseFolder = txtDatabasePath.Text;

            //TurnRatio
            _config.ReportDirTurnRatio = txtReportPathTR.Text;
            _config.UseStandardReportTurnRatio = reportChooserTurnRatio.UseStandard;
            _config.AddReportTurnRatio = reportChooserTurnRatio.AddReport;

            //Windingres
            _config.ReportDirWindingRes = txtReportPathWR.Text;
            _config.UseStandardReportWindingRes = reportChooserWindingRes.UseStandard;
            _config.AddReportWindingRes = reportChooserWindingRes.AddReport;

            // SaveConfig runs only after every field has been copied, so the saved state matches
            // the form.
            _config.SaveConfig();
            base.DialogResult = DialogResult.OK;
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Nothing from the form's fields is copied into the config here; LoadConfig is called
            // in place of SaveConfig.
            _config.LoadConfig();
            base.DialogResult = DialogResult.Cancel;
            Close();
        }

        private void btnAddLicense_Click(object sender, EventArgs e)
        {
            // The serial joins the two device boxes with '-', the same form ShowOptions splits,
            // and the license joins three boxes with no separator. For example, "AB1"+"-"+"234"
            // gives the serial and "123"+"456"+"7890" gives the license.
            Config.LicenseType l = new Config.LicenseType(txtAddSerialDevice1.Text + "-" + txtAddSerialDevice2.Text,
                txtAddLicense1.Text + txtAddLicense2.Text + txtAddLicense3.Text);
            // A message naming the license and serial appears only when AddLicense returns false;
            // the list is refreshed either way.
            if (!_config.AddLicense(l))
            {
                XtraMessageBox.Show(string.Format(MainRes.RentTime_InvalidLicense_Message, l.License, l.Serial), MainRes.RentTime_InvalidLicense_Title,
                        MessageBoxButtons.OK);
            }
            FillLicenses();
        }

        private void txtDatabasePath_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            FolderBrowserDialog fbd = new FolderBrowserDialog();
            fbd.SelectedPath = txtDatabasePath.Text;
            fbd.ShowDialog();
            // The field takes SelectedPath, which starts as the field's current text.
            txtDatabasePath.Text = fbd.SelectedPath;
        }

        private void txtReportPathTR_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            FolderBrowserDialog fbd = new FolderBrowserDialog();
            fbd.SelectedPath = txtReportPathTR.Text;
            fbd.ShowDialog();
            txtReportPathTR.Text = fbd.SelectedPath;
            // Passes the new folder to the chooser but keeps its current standard and add-report
            // choices.
            reportChooserTurnRatio.SetSettings(reportChooserTurnRatio.UseStandard, fbd.SelectedPath, reportChooserTurnRatio.AddReport, typeof(ITurnRatioReport));
        }

        private void txtReportPathWR_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            FolderBrowserDialog fbd = new FolderBrowserDialog();
            fbd.SelectedPath = txtReportPathWR.Text;
            fbd.ShowDialog();
            txtReportPathWR.Text = fbd.SelectedPath;
            reportChooserWindingRes.SetSettings(reportChooserWindingRes.UseStandard, fbd.SelectedPath, reportChooserWindingRes.AddReport, typeof(IWindingResistanceReport));
        }

        #region Operator

        /// <summary>
        /// Gives the row behind the selected list item, or null when the selection is not an
        /// OperatorStruct.
        /// </summary>
        Peldetix.DataAdapter.OperatorStructure.OperatorsRow CurrentOperator
        {
            get
            {
                if (!(imageListBoxControl1.SelectedValue is OperatorStruct))
                    return null;
                OperatorStruct os = (OperatorStruct)imageListBoxControl1.SelectedValue;
                return os.Operator;
            }
        }

        private void FillOperators()
        {

        }

        private void btnOperatorAdd_Click(object sender, EventArgs e)
        {
            OperatorEdit oe = new OperatorEdit(Peldetix.Toolbox.RemoteApp.Remote.DataAdapters.Archiv.getInstance());
            // Any result other than None refreshes the operator list.
            if (oe.ShowDialog() != DialogResult.None)
            {
                FillOperators();
            }
        }

        private void btnOperatorDelete_Click(object sender, EventArgs e)
        {
            // With no operator selected there is nothing to delete.
            if (CurrentOperator == null)
                return;
            CurrentOperator.Delete();
            FillOperators();
        }

        private void btnOperatorModify_Click(object sender, EventArgs e)
        {
            OperatorEdit oe = new OperatorEdit(Peldetix.Toolbox.RemoteApp.Remote.DataAdapters.Archiv.getInstance(), CurrentOperator);
            if (oe.ShowDialog() != DialogResult.None)
            {
                FillOperators();
            }
        }

        /// <summary>
        /// Wraps an operator row so the list box can show it through ToString: first name and
        /// surname, then the remark on a new line.
        /// </summary>
        private struct OperatorStruct
        {
            public OperatorStruct(OperatorStructure.OperatorsRow Operator)
            {
                this.Operator = Operator;
            }

            public OperatorStructure.OperatorsRow Operator;

            public override string ToString()
            {
                return Operator.FirstName + " " + Operator.SurName + "\n" + Operator.Remark;
            }
        }

        #endregion
    }
}
