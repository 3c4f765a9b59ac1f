/*
 * Modal picker that lists firmware files and returns the one the user chooses. Show sorts the
 * list, fills the list box in the same order and opens the dialog; Load then preselects the last
 * entry, and the Install button closes with OK so Show can map the selected index back to the
 * list.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Peldetix.Library.CE.Res;

namespace Peldetix.Library.CE.FirmwareUpdate
{
	/// <summary>
	/// Lets the user select a firmware version to install.
	/// </summary>
	public class FirmwareUpdateSelector : Forms.ExtendedForm
	{
		#region Private Members

		private System.Windows.Forms.ListBox lstVersion;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnInstall;
		ArrayList _FirmwareFiles;

		#endregion

		#region Construct Destruct

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lstVersion = new System.Windows.Forms.ListBox();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnInstall = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lstVersion
			// 
			this.lstVersion.Location = new System.Drawing.Point(8, 8);
			this.lstVersion.Name = "lstVersion";
			this.lstVersion.Size = new System.Drawing.Size(200, 98);
			this.lstVersion.TabIndex = 2;
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(8, 110);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(66, 25);
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Visible = false;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnInstall
			// 
			this.btnInstall.Location = new System.Drawing.Point(136, 110);
			this.btnInstall.Name = "btnInstall";
			this.btnInstall.Size = new System.Drawing.Size(72, 25);
			this.btnInstall.TabIndex = 0;
			this.btnInstall.Text = "Install";
			this.btnInstall.Click += new System.EventHandler(this.btnInstall_Click);
			// 
			// FirmwareUpdateSelector
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.BackColor = System.Drawing.Color.DarkGray;
			this.ClientSize = new System.Drawing.Size(218, 138);
			this.Controls.Add(this.btnInstall);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.lstVersion);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FirmwareUpdateSelector";
			this.Text = "Firmware Update";
			this.Load += new System.EventHandler(this.FirmwareUpdateSelector_Load);
			this.ResumeLayout(false);
		}
		#endregion

		public FirmwareUpdateSelector()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// The cancel button gets the close text from resources; it stays hidden because the
			// designer code sets Visible to false.
			btnCancel.Text = LibCERes.MB_btnClose;
			btnInstall.Text = LibCERes.MB_btnInstall;
			this.Text = LibCERes.FirmwareUpdate_Title;
			this.CenterForm();
		}
		#endregion

		#region Public methods
		public FirmwareFile Show(ArrayList FirmwareFiles)
		{
			_FirmwareFiles = FirmwareFiles;
			FirmwareFile.Sort(_FirmwareFiles);

			for (int i = 0; i < _FirmwareFiles.Count; i++)
			{
				// Items are added in list order, so each list-box index equals the file's position
				// in _FirmwareFiles, which is also stored in ID.
				FirmwareFile f = (FirmwareFile)_FirmwareFiles[i];
				// add item and save its id
				f.ID = lstVersion.Items.Add(f.DisplayName);
				// update item in list
				_FirmwareFiles[i] = f;
			}

			// Returns null when the dialog closes without OK or with nothing selected, for example
			// on an empty list.
			if (ShowDialog() == DialogResult.OK && lstVersion.SelectedIndex >= 0)
			{
				return (FirmwareFile)_FirmwareFiles[lstVersion.SelectedIndex];
			}

			return null;
		}
		#endregion

		#region Public properties
		#endregion

		#region Events
		private void FirmwareUpdateSelector_Load(object sender, System.EventArgs e)
		{
			if (lstVersion.Items.Count > 0)
				lstVersion.SelectedIndex = lstVersion.Items.Count - 1;
		}

		private void btnInstall_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.OK;
			Close();
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}
		#endregion

	}
}
