/*
 * Lets the user pick a firmware file, checks it through an IFirmwareUpdate instance and applies it
 * to the device while showing progress. The ShowDialog(firmwareUpdate, owner) overload stores the
 * updater that every handler uses and fills the device fields. Each text change in the file box
 * revalidates the file and decides whether Update is enabled. The update runs on the UI thread,
 * with RefreshProgress passed as the callback that redraws the bar. Cancel asks for confirmation,
 * raises OnCacelUpdate and sets a flag that makes FormClosing refuse that one close.
 */
using System;
using System.Windows.Forms;
using Peldetix.Toolbox.Library.Common;
using Peldetix.Toolbox.Library.Common.Ressources;
using Peldetix.Toolbox.Library.Controls;
using Peldetix.Toolbox.Library.AddIn.Firmware_Update;
using Peldetix.Toolbox.Library.MessageHandling;

namespace Peldetix.Toolbox.Library.AddIn
{
    public partial class FirmwareUpdateDialog : FormBase
    {
        /// <summary>
        /// Signature matches RefreshProgress: current step, total steps and an optional
        /// description.
        /// </summary>
        public delegate void RefreshProgressDelegate(int nCurrent, int nTotal, string strDescription);

        #region Event

        /// <summary>
        /// Raised from btnCancel_Click only after the user answers Yes; the dialog itself neither
        /// stops the update nor closes.
        /// </summary>
        public event EventHandler OnCacelUpdate;

        #endregion

        #region Member

        /// <summary>
        /// When false, the next FormClosing is cancelled; btnCancel_Click clears it and every
        /// FormClosing sets it back to true.
        /// </summary>
        private bool actionCanCloseForm = true;

        #endregion

        #region Properties

        /// <summary>
        /// Null until the ShowDialog overload below stores it, so the handlers that use it depend
        /// on that overload having run.
        /// </summary>
        private IFirmwareUpdate _firmwareUpdate;

        #endregion

        #region Constructor / Destructor

        public FirmwareUpdateDialog()
        {
            this.InitializeComponent();
        }

        #endregion

        #region Methods

        public DialogResult ShowDialog(IFirmwareUpdate firmwareUpdate, IWin32Window owner)
        {
            this._firmwareUpdate = firmwareUpdate;

            // Set dialog to current firmware info
            this.txtFirmware.Text = this._firmwareUpdate.GetDeviceInfo();
            this.txtSerialNumber.Text = this._firmwareUpdate.GetSerialNumber();

            // Set filtering options for file dialog
            this.txtFileName.DialogDefaultExtension = this._firmwareUpdate.GetDefaultExtension();
            this.txtFileName.DialogFilters = this._firmwareUpdate.GetFilters();
            // File dialog filter indexes start at 1, so this selects the first filter returned by
            // GetFilters.
            this.txtFileName.DialogFilterIndex = 1;
            this.txtFileName.DialogType = FileNameTextBox.DialogTypes.Open;

            // Verifier le fichier lu a chaque changement dans le textbox
            this.txtFileName.TextBox.TextChanged += txtFileName_TextChanged;
            this.btnUpdate.Enabled = false; // The button wil be enable if the firmware file is valid

            // Base Form.ShowDialog, which blocks until the dialog closes and returns its
            // DialogResult.
            return this.ShowDialog(owner);
        }

        #endregion

        #region Events Handlers

        private void txtFileName_TextChanged(object sender, EventArgs e)
        {
            // Reset to the invalid state first, so every early exit leaves Update disabled; a path
            // to a missing file therefore shows InvalidFirmwareFile.
            this.btnUpdate.Enabled = false;
            this.txtVersion.Text = FirmwareUpdate_Resources.InvalidFirmwareFile;
            this.pnlWarning.Visible = false;

            if (System.IO.File.Exists(this.txtFileName.FileName) == true)
            {
                Version nNewFirmwareVersion; // Receive the new firmware version (Confirmed by IsValidFirmwareFile)
                if (this._firmwareUpdate.IsValidFirmwareFile(this.txtFileName.FileName, out nNewFirmwareVersion) == false)
                {
                    return;
                }

                this.txtVersion.Text = nNewFirmwareVersion.ToString();

                // Check if the choosen firmware version is lower than the current device firmware version
                Version nCurrentFirmwareVersion = this._firmwareUpdate.GetVersion();
                // Warning only on a downgrade: new 1.2.0 against current 1.3.0 shows it, while
                // equal versions do not.
                this.pnlWarning.Visible = nNewFirmwareVersion < nCurrentFirmwareVersion;

                this.btnUpdate.Enabled = true;
            }
        }

        private void btnUpdate_Click(object sender, EventArgs e)
        {
            // Kept disabled during the update because RefreshProgress pumps messages, which would
            // otherwise accept a second click.
            this.btnUpdate.Enabled = false;

            try
            {
                string strErrorMessage;
                // Update calls RefreshProgress as it runs and returns false with a message on
                // failure.
                if (this._firmwareUpdate.Update(this.txtFileName.FileName, out strErrorMessage, this.RefreshProgress))
                {
                    if (this._firmwareUpdate.IsRebootRequired() == true)
                    {
                        MessageBox.Show(FirmwareUpdate_Resources.RebootAfterFirmwareUpdateMsg, FirmwareUpdate_Resources.FirmwareUpdateMsgTitle,
                                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        MessageBox.Show(FirmwareUpdate_Resources.FirmwareUpdateSuccessfully, FirmwareUpdate_Resources.FirmwareUpdateMsgTitle, MessageBoxButtons.OK,
                                        MessageBoxIcon.Information);
                    }

                    this.DialogResult = DialogResult.OK;
                    this.Close();
                }
                else // Failed
                {
                    // A failure whose message equals ACTION_ABORTED_BY_USER counts as a user
                    // cancel, so it shows and logs nothing.
                    if (strErrorMessage.Equals(CommonMessages.ACTION_ABORTED_BY_USER) == false)
                    {
                        var errBox = new
                        {
                            title = FirmwareUpdate_Resources.FirmwareUpdateMsgTitle, 
                            message = FirmwareUpdate_Resources.FirmwareUpdateFailed + strErrorMessage, 
                            detail = string.Empty, 
                            type = LogType.Error, 
                            isExtended = true
                        };

                        using (var dlgErrBox = new InfoBox(errBox.title, errBox.message, errBox.detail, errBox.type, errBox.isExtended))
                        {
                            dlgErrBox.addToLog(this.GetType(), "btnUpdate_Click", strErrorMessage, string.Empty);
                            dlgErrBox.ShowDialog();
                        }
                    }
                }

                // nTotal 0 takes the reset branch of RefreshProgress, clearing the bar and label
                // before another attempt.
                this.RefreshProgress(0, 0, string.Empty);
                this.btnUpdate.Enabled = true;
            }
            catch (Exception ex)
            {
                // On an exception the two lines above are skipped, so the button stays disabled
                // and the progress is not cleared.
                using (var dlgErrBox = new InfoBox(CommonMessages.SMTP_ERROR_TITLE, ex.Message, ex.StackTrace, LogType.Error, true))
                {
                    dlgErrBox.addToLog(this.GetType(), "btnUpdate_Click", ex.Message, ex.StackTrace);
                    dlgErrBox.ShowDialog();
                }
            }
        }

        /// <summary>
        /// nCurrent must lie between 0 and nTotal, or setting Value throws. Maximum is set before
        /// Value so the new value is in range: 3 and 10 show a bar at 3 of 10 and a ProgressMsg
        /// label built from 3 and 10. A total of 0 or less resets the bar and label.
        /// </summary>
        private void RefreshProgress(int nCurrent, int nTotal, string strDescription)
        {
            if (nTotal > 0)
            {
                pbrUpdate.Maximum = nTotal;
                pbrUpdate.Value = nCurrent;
                lblProgress.Text = string.Format(FirmwareUpdate_Resources.ProgressMsg, nCurrent, nTotal);
                if (strDescription.Length > 0)
                    lblProgress.Text += string.Format(" " + FirmwareUpdate_Resources.ProgressText, strDescription);
            }
            else
            {
                pbrUpdate.Value = 0;
                lblProgress.Text = string.Empty;
            }

            // Allow progress redrawing
            System.Windows.Forms.Application.DoEvents();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            string textQuestion = FirmwareUpdate_Resources.QUESTION_CANCEL_UPDATE;
            string textTitle = FirmwareUpdate_Resources.FIRMWARE_UPDATE;

            var dlgResult = MessageBoxFactory.ShowSimpleQuestion(textQuestion, textTitle);

            if (dlgResult.Equals(DialogResult.Yes) && OnCacelUpdate != null)
            {
                OnCacelUpdate(this, EventArgs.Empty);
            }
            // Set whatever the answer, so the Cancel button's own DialogResult close is refused.
            this.actionCanCloseForm = false;
        }

        private void FirmwareUpdateDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this.actionCanCloseForm == false)
                e.Cancel = true;

            // Reset after each close attempt, so only the close that follows a Cancel click is
            // blocked.
            this.actionCanCloseForm = true;
        }

        #endregion
    }
}
