/*
 * Lists, per license option, whether it is fully licensed, has rent days left or has expired,
 * reading every state from the RentTimeBase passed in. The list is filled on load and rebuilt
 * after the add-license dialog closes, so a newly entered key shows at once. Without a
 * RentTimeBase the list stays empty and the title carries no serial number.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Peldetix.Library.CE.Forms;
using Peldetix.Library.CE.Res;
using Peldetix.Library.CE.Settings;

namespace Peldetix.Library.CE.LicenseManager
{
    /// <summary>
    /// Übersicht der Lizenzen eines Geräts: je verfügbarer Option (0..15, IsOptionAvailable) ihr
    /// Name (GetOptionString) und ihr Stand (volle Lizenz, verbleibende Tage oder abgelaufen).
    /// Der Knopf öffnet die Eingabe eines Lizenzschlüssels (AddLicense); danach wird die Liste neu
    /// aufgebaut.
    /// </summary>
    public class LicenseManager : PopUpForm
    {
        /// <summary>
        /// Upper bound of the option indices probed by RefreshList, 0 through 15.
        /// </summary>
        public const int MaxOptions = 16;

        private readonly Config _cfg;
        private readonly RentTimeBase _rt;
        private readonly AddLicense _addLicense;
        private ListView lvwLicenses;
        private ColumnHeader colLicense;
        private ColumnHeader colStatus;
        private Button btnAdd;
        private Button btnClose;

        public LicenseManager(Config cfg, RentTimeBase rt, AddLicense addLicense)
        {
            _cfg = cfg;
            _rt = rt;
            _addLicense = addLicense;
            InitializeComponent();
            Text = LibCERes.LicMgr_Title;
            colLicense.Text = LibCERes.LicMgr_colLicense;
            colStatus.Text = LibCERes.LicMgr_colStatus;
            btnAdd.Text = LibCERes.LicMgr_btnAdd;
            btnClose.Text = LibCERes.MB_btnClose;
            StartPosition = eStartPosition.CenterScreen;
        }

        private void InitializeComponent()
        {
            lvwLicenses = new ListView();
            colLicense = new ColumnHeader();
            colStatus = new ColumnHeader();
            btnAdd = new Button();
            btnClose = new Button();
            SuspendLayout();
            lvwLicenses.Columns.Add(colLicense);
            lvwLicenses.Columns.Add(colStatus);
            lvwLicenses.FullRowSelect = true;
            lvwLicenses.Location = new Point(8, 8);
            lvwLicenses.Name = "lvwLicenses";
            lvwLicenses.Size = new Size(248, 128);
            lvwLicenses.View = View.Details;
            colLicense.Width = 120;
            colStatus.Width = 125;
            btnAdd.Location = new Point(8, 144);
            btnAdd.Name = "btnAdd";
            btnAdd.Size = new Size(160, 26);
            btnAdd.Click += btnAdd_Click;
            btnClose.Location = new Point(176, 144);
            btnClose.Name = "btnClose";
            btnClose.Size = new Size(80, 26);
            btnClose.DialogResult = DialogResult.OK;
            BackColor = Color.DarkGray;
            ClientSize = new Size(266, 178);
            Controls.Add(btnAdd);
            Controls.Add(btnClose);
            Controls.Add(lvwLicenses);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "LicenseManager";
            ResumeLayout(false);
        }

        /// <summary>
        /// Die Zeilen der Liste: Option und Stand.
        /// </summary>
        public ListView.ListViewItemCollection Items
        {
            get { return lvwLicenses.Items; }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            RefreshList();
            if (_rt != null)
            {
                // If reading the serial number throws, the title keeps its plain text.
                try { Text += "  " + LibCERes.LicMgr_SerialNumber + _rt.SerialNumberText; }
                catch { }
            }
        }

        /// <summary>
        /// Baut die Liste aus dem Stand der Lizenzen neu auf.
        /// </summary>
        public void RefreshList()
        {
            // Clearing first lets RefreshList be called repeatedly without duplicating rows.
            lvwLicenses.Items.Clear();
            if (_rt == null)
                return;
            for (int i = 0; i < MaxOptions; i++)
            {
                if (!_rt.IsOptionAvailable(i))
                    continue;
                string status;
                if (_rt.IsFullLicense((ushort)i))
                    status = LibCERes.LicMgr_FullLicense;
                else
                {
                    // Zero or negative days count as expired; 5 days shows LicMgr_DaysLeft
                    // formatted with 5.
                    long days = _rt.GetRemainingRentTime((ushort)i);
                    status = days > 0 ? string.Format(LibCERes.LicMgr_DaysLeft, days) : LibCERes.LicMgr_Expired;
                }
                // Underscores in the option name become spaces, so a name like A_B is displayed as
                // A B.
                ListViewItem item = new ListViewItem(_rt.GetOptionString(i).Replace("_", " "));
                item.SubItems.Add(status);
                lvwLicenses.Items.Add(item);
            }
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            AddLicense frm = _addLicense;
            // The AddLicense given to the constructor is reused while it is still usable;
            // otherwise a new one is built with the same config and rent-time object.
            if (frm == null || frm.IsDisposed || !frm.IsInitialized)
                frm = new AddLicense(_cfg, _rt);
            frm.ShowDialog();
            // Rebuilds the list after the dialog closes so that licenses entered there appear.
            RefreshList();
        }
    }
}
