/*
 * A full-screen debug form with only one instance at a time. Its Play and Hold buttons decide
 * whether calls to the static UpdateResults refresh the shown values. Its Print and Save buttons
 * export collected text. The constructor reads the device control from Config, refreshes once and
 * starts in Hold. Closing clears the static instance, so GetInstance builds a new form afterwards.
 */
using System;
using System.Windows.Forms;
using Peldetix.Library.CE;
using Peldetix.Library.CE.Forms;
using Peldetix.Library.TR;
using Peldetix.Firmware.Drivers;
using Peldetix.Firmware.TR.Res;
using Peldetix.Firmware.Drivers.Prt;
using System.IO;
using System.Globalization;

namespace Peldetix.Firmware.TR.Settings
{
    public partial class DebugVariables : ExtendedForm
    {
        IDeviceControl _dc;

        #region [ Singelton Methods ]

        /// <summary>
        /// The one open form. It is null before the first GetInstance and after closing, and
        /// UpdateResults does nothing while it is null.
        /// </summary>
        private static DebugVariables _this;

        /// <summary>
        /// Builds the form on first read and returns that same form until OnClosing clears it.
        /// </summary>
        public static DebugVariables GetInstance
        {
            get
            {
                if (_this == null)
                {
                    _this = new DebugVariables();
                }
                return _this;
            }
        }

        #endregion

        UniversalPrinter _printer;
        Config _config;

        private DebugVariables()
        {
            InitializeComponent();
            _config = Config.GetInstance;
            _dc = _config.DeviceControl;
            RefreshAll();
            // Set after InitializeComponent because the Play setter touches the buttons. The form
            // opens in Hold, with Play enabled and Hold disabled.
            Play = false;
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // Cleared before closing so that a later GetInstance creates a fresh form instead of
            // returning this closed one.
            _this = null;
            base.OnClosing(e);
        }

        /// <summary>
        /// Time of the last RefreshAll, used in the saved file name, so the name shows when the
        /// values were read, not when Save was pressed.
        /// </summary>
        DateTime _HoldDate = DateTime.Now;

        public static void UpdateResults()
        {
            // Refreshes only while a form is open and in Play mode.
            if (_this != null && _this.Play)
            {
                _this.UpdateDebugVariables2FormNewData();
            }
        }

        public void UpdateDebugVariables2FormNewData()
        {
            RefreshAll();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }


        private void btnRefresh_Click(object sender, EventArgs e)
        {
            RefreshAll();
        }

        private void btnHold_Click(object sender, EventArgs e)
        {
            Play = false;
        }

        private bool m_Play = false;

        /// <summary>
        /// The setter keeps exactly one of the Play and Hold buttons enabled.
        /// </summary>
        private bool Play
        {
            get { return m_Play; }
            set
            {
                m_Play = value;
                btnPlay.Enabled = (!value);
                btnHold.Enabled = (value);
            }
        }

        private void btnPlay_Click(object sender, EventArgs e)
        {
            Play = true;
        }

        private void btnPrint_Click(object sender, EventArgs e)
        {
            _printer = UniversalPrinter.GetInstance;
            // Print stays disabled while PrintSomeText runs.
            btnPrint.Enabled = false;
            _printer.PrintSomeText(DataCollect());
            btnPrint.Enabled = true;
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // Saving needs the \Hard Disk directory. Without it the user is warned and nothing is
            // written.
            if (!FileSystem.DirectoryExists(@"\Hard Disk"))
            {
                MessageBox1.Show(MainRes.Result_USBDriveNotAvailable,
                    MainRes.Result_USBDriveNotAvailableTitle, MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            btnSave.Enabled = false;
            StatusForm frm = new StatusForm();
            frm.Show(MainRes.Results_Status_Exporting_Title, "", false);
            try
            {
                frm.UpdateShow(string.Format(MainRes.Results_Status_Exporting_Msg_TXT, "1", "1"));
                // Builds SR_, then the serial in invariant format, then the hold time as
                // yyyyMMdd_HHmmss. For example, serial 1234 gives SR_1234_ followed by that stamp
                // and .txt.
                string FileName = @"\Hard Disk\" + "SR_" + _dc.Device.Equip.iSN.ToString(CultureInfo.InvariantCulture.NumberFormat) + @"_{0:yyyyMMdd_HHmmss}.txt";
                FileName = string.Format(FileName, _HoldDate);
                // AppendText appends to an existing file, so the file is deleted first to start it
                // empty.
                FileSystem.FileDelete(FileName);
                StreamWriter sw = File.AppendText(FileName);
                try
                {
                    // Removes the bold tags used for printing and writes each line with the
                    // writer's own newline. The system info follows the lines.
                    string val = DataCollect().Replace("<b>", "").Replace("</b>","");
                    foreach(string s in val.Split('\n'))
                        sw.WriteLine(s);
                    sw.Write(DebugMonitor.GetSysInfo);
                    sw.Flush();
                    sw.Close();
                }
                finally
                {
                    if (sw != null)
                        sw.Dispose();
                }
            }
            catch {}
            // Reached whether the export succeeded or threw, because the catch swallows errors.
            // The status form closes and Save is enabled again.
            frm.Close();
            frm.Dispose();
            btnSave.Enabled = true;
        }

        /// <summary>
        /// Returns the largest argument, for example (3, 7, 5) gives 7. Needs at least one
        /// argument, because list[0] throws on an empty array.
        /// </summary>
        private static int calcIlen(params int[] list)
        {
            int max = list[0];
            foreach (int i in list)
                if (i > max)
                    max = i;
            return max;
        }

        private string DataCollect()
        {
            // Switches to Hold, so the values stop updating while they are printed or saved.
            Play = false;
            string result = string.Empty;

            return result;
        }

        private void RefreshAll()
        {
            _HoldDate = DateTime.Now;
            RefreshWR14();
            RefreshLDU();
            RefreshPCU();
            RefreshUU();
            RefreshIU();
        }
        
        private static void RefreshWR14()
        {
        }

        private static void RefreshLDU()
        {
        }

        private static void RefreshPCU()
        {
        }

        private static void RefreshUU()
        {
        }

        private static void RefreshIU()
        {
        }
    }
}
