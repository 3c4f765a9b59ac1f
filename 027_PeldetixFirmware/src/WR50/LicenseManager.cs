/*
 * A pop-up that lists the device's licenses and their state, with a button to enter a new key. On
 * load the form centres itself on the screen, fills the list and appends the serial number to its
 * title. After the key-entry dialog closes, the list is rebuilt so that it shows what the entry
 * changed.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Resources;
using System.Net.NetworkInformation;
using Peldetix.Firmware.WR50.DevControl;

namespace Peldetix.Firmware.WR50
{
	public class LicenseManager : Peldetix.Library.CE.Forms.PopUpForm
	{
		
      #region Designer
		private ColumnHeader colLicense;
		private ListView lvwLicenses;
		private ColumnHeader colStatus;
		private Button btnAdd;

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}

		private void InitializeComponent()
        {
			this.lvwLicenses = new System.Windows.Forms.ListView();
			this.colLicense = new System.Windows.Forms.ColumnHeader();
			this.colStatus = new System.Windows.Forms.ColumnHeader();
			this.btnAdd = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lvwLicenses
			// 
			this.lvwLicenses.Columns.Add(this.colLicense);
			this.lvwLicenses.Columns.Add(this.colStatus);
			this.lvwLicenses.FullRowSelect = true;
			this.lvwLicenses.Location = new System.Drawing.Point(8, 8);
			this.lvwLicenses.Name = "lvwLicenses";
			this.lvwLicenses.Size = new System.Drawing.Size(248, 128);
			this.lvwLicenses.TabIndex = 1;
			this.lvwLicenses.View = System.Windows.Forms.View.Details;
			// 
			// colLicense
			// 
			this.colLicense.Text = "License";
			this.colLicense.Width = 120;
			// 
			// colStatus
			// 
			this.colStatus.Text = "Status";
			this.colStatus.Width = 125;
			// 
			// btnAdd
			// 
			this.btnAdd.Location = new System.Drawing.Point(8, 144);
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Size = new System.Drawing.Size(160, 24);
			this.btnAdd.TabIndex = 0;
			this.btnAdd.Text = "Enter New License Key";
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			// 
			// LicenseManager
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.BackColor = System.Drawing.Color.DarkGray;
			this.ClientSize = new System.Drawing.Size(266, 176);
			this.Controls.Add(this.btnAdd);
			this.Controls.Add(this.lvwLicenses);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "LicenseManager";
			this.Text = "License Manager";
			this.ResumeLayout(false);

		}
		#endregion

        #region Konstruktor
        public LicenseManager()
        {
            // The resource culture is set before the designer code and the label texts below, so
            // every localized string uses the configured culture.
            ResWR.MainRes.Culture = Config.GetInstance.Culture;
            this.InitializeComponent();
			colLicense.Text = ResWR.MainRes.LicManager_colLicense;
			colStatus.Text = ResWR.MainRes.LicManager_colStatus;
			this.Text = ResWR.MainRes.LicManager_Title;
			btnAdd.Text = ResWR.MainRes.LicManager_btnAdd;
        }

        #endregion

		#region public Methoden
        protected override void OnLoad(EventArgs e)
        {
			base.OnLoad(e);
			Left = (Library.CE.WinCE.ScreenWidth - this.Width) / 2;
			Top = (Library.CE.WinCE.ScreenHeight - this.Height) / 2;
            RefreshList();
            this.Text += "  " + ResWR.MainRes.LicMgr_SerialNumber + DeviceControl.SerialNumber;
        }


		/// <summary>
		/// ShowDialog blocks until the entry dialog closes, so the refresh sees its result.
		/// </summary>
		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			AddLicense frm = new AddLicense();
			frm.ShowDialog();
			RefreshList();
		}

		public void RefreshList()
		{
			lvwLicenses.Items.Clear();
			RentTime rentTime = RentTime.GetInstance();
			// Scans codes 0 to 15 and keeps only those that are defined in RentTimeOption and are
			// at most 4; the option name, with underscores shown as spaces, fills the first
			// column.
			for (ushort i = 0; i < 16; i++)
			{
                if (Enum.IsDefined(typeof(RentTimeOption), i))
                {
                    if (i <= 4) //Standard-Rentoptionen anzeigen
                    {
                        RentTimeOption option = (RentTimeOption)i;
                        string optionName = option.ToString().Replace("_", " ");
                        ushort remainingTime = rentTime.GetRemainingRentTime(option);
                        bool fullLicense = rentTime.IsFullLicense(option);

                        string string2Display;
                        // A full license takes precedence over a remaining day count; zero days
                        // without a full license is shown as expired.
                        if (fullLicense)
                        {
                            string2Display = ResWR.MainRes.LicMgr_FullLicense;
                        }
                        else if (remainingTime > 0)
                        {
                            string2Display = String.Format(ResWR.MainRes.LicMgr_DaysRemaining, remainingTime);
                        }
                        else
                        {
                            string2Display = ResWR.MainRes.LicMgr_Expired;
                        }

                        ListViewItem lvi = new ListViewItem(optionName);
                        lvi.SubItems.Add(string2Display);
                        this.lvwLicenses.Items.Add(lvi);
                    }

                }
			}

			// HRT extended editing is not a rent option and is listed separately as a full license
			// when the configuration enables it.
			if (Config.GetInstance.HRT_Extended_Edit)
			{
                ListViewItem lvi = new ListViewItem("HRT Ext Edit");
                lvi.SubItems.Add(ResWR.MainRes.LicMgr_FullLicense);
                this.lvwLicenses.Items.Add(lvi);
			}
		}

    #endregion
	}
}
