/*
 * Shows transformer profiles from two sources in two grids: the device on the internal tab and a
 * removable key on the external tab, which is visible only while a key is attached. Grid selection
 * and tab changes call ButtonShowControl. It shows either the select-mode buttons (Cancel, Clone,
 * Load hand a choice back to the caller) or the manage-mode buttons (info, load, delete, import,
 * export). Adapter add and remove events only set NeedUpdate; the grids rebind when
 * UpdateDataSource runs from ShowDialog or after an edit. The Info path loads checks for one
 * transformer at a time, and every close path unloads them. Load and Clone choices are held in
 * _resultExt and returned by ShowDialog.
 */
using System;
using System.Data;
using System.Threading;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;

using Peldetix.DataAdapter;

using Peldetix.Firmware.Capo;
using Peldetix.Firmware.Capo.MeasurementData;
using Peldetix.Firmware.TR.MeasurementData;
using Peldetix.Library.CE.Forms;
using Peldetix.Library.CE.Resources;
using Peldetix.Controls;
using Resco.Controls.SmartGrid;
using NetThread = System.Threading.Thread;
using System.Drawing;
using Peldetix.Firmware.DataAdapters;
using Peldetix.Library.CE.Controls;

using r = Peldetix.Firmware.Res.MainRes;


namespace Peldetix.Firmware.ArchiveManager
{
	/// <summary>
	/// Summary description for SelectTrafo1.
	/// </summary>
	public class SelectTrafoBase : ExtendedForm, ISelectTrafoBase
	{
		/// <summary>
		/// DialogResult.OK is 1, so these values are 20 and 21, beyond the enum's named values.
		/// CloseWith and ShowDialog carry them past Form.DialogResult.
		/// </summary>
		public const System.Windows.Forms.DialogResult DialogResultLoad = DialogResult.OK + 19;
		public const System.Windows.Forms.DialogResult DialogResultClone = DialogResult.OK + 20;

		#region arguments

		/// <summary>
		/// Chooses between select mode and manage mode in ButtonShowControl and in the double-click
		/// handlers. The constructor sets it false.
		/// </summary>
		public bool bSelectTrafo { get; set; }

		private Config _config = null;

		//we have to update datasource
		public bool NeedUpdate;

		/// <summary>
		/// Column-to-member mappings passed to SetDataMembers, which link the Type columns to
		/// AddInfoTrafoType.
		/// </summary>
		private AdvSmartGrid.DataMemberColumn[] DataMembersSGDev = null;
		private AdvSmartGrid.DataMemberColumn[] DataMembersSGKey = null;

		/// <summary>
		/// Adapter instances for the device and the key, taken from GetInstance in the constructor.
		/// Their events are subscribed there and removed in OnClosed.
		/// </summary>
		private DataAdapterDeviceFast AdpDeviceFast=null;
		private DataAdapterKeyFast AdpUSBKeyFast=null;

		private bool _multiselect = false;

        /// <summary>
        /// The one transformer whose checks are currently loaded, or null. TrafoChecksHandler keeps
        /// at most one loaded.
        /// </summary>
        Transformer TrafoLoadedTrafoChecks = null;

		#endregion

		#region properties

		bool SelectedIntern
		{
			get
			{
				return tpcTrafos.SelectedTab == tpgIntern;
			}
		}

		AdvSmartGrid SelectedSmartGrid
		{
			get
			{
				if (SelectedIntern)
					return sgInternTrafos;
				else
					return sgExternTrafos;
			}
		}

		TrafoProfilStructure.ProfilesRow SelectedProfil
		{
			get
			{
				return (TrafoProfilStructure.ProfilesRow)SelectedSmartGrid.SelectedRow;
			}
		}

		/// <summary>
		/// Reads from the adapter that belongs to the visible tab. Any exception during the lookup
		/// becomes null, so callers test for null instead of catching.
		/// </summary>
		public TransformerFast SelectedTransformer
		{
			get
			{
                try
                {
                    TransformerFast tf = null;

				if (SelectedIntern)
                        tf = AdpDeviceFast.GetTransformer(SelectedProfil);
				else
                        tf = AdpUSBKeyFast.GetTransformer(SelectedProfil);

                    return tf;
                }
                catch
                {
                    return null;
                }
			}
		}

		DataAdapterFast SelectedAdapter
		{
			get
			{
				if (SelectedIntern)
					return AdpDeviceFast;
				else
					return AdpUSBKeyFast;
			}
		}

		TransformerFast[] SelectedTransformers
		{
			get
			{
                if (SelectedIntern)
					return GetTransformers(sgInternTrafos, AdpDeviceFast);
				else
					return GetTransformers(sgExternTrafos, AdpUSBKeyFast);
			}
		}

		/// <summary>
		/// Returns an empty array when the grid reports no selection; otherwise returns one
		/// transformer per selected row, in the order the grid yields them.
		/// </summary>
		private TransformerFast[] GetTransformers(AdvSmartGrid sg, DataAdapterFast Adapter)
		{
			List<TransformerFast> tfs = new List<TransformerFast>();

			if (sg.SelectedRows == null)
				return tfs.ToArray();

			foreach (TrafoProfilStructure.ProfilesRow Row in sg.SelectedRows)
			{
				tfs.Add(Adapter.GetTransformer(Row));
			}
			return tfs.ToArray();
		}

		/// <summary>
		/// Applies to both grids, flags a rebind and refreshes the buttons. The constructor sets it
		/// to true, which replaces the designer's false.
		/// </summary>
		public bool MultiSelect
		{
			get
			{
				return _multiselect;
			}
			set
			{
				_multiselect = value;
				sgInternTrafos.Multiselect = value;
				sgExternTrafos.Multiselect = value;
				NeedUpdate = true;
				ButtonShowControl();
			}
		}
		/// <summary>
		/// Hebt die Auswahl beider Listen auf (SelectTrafo.TransformerHandler vor dem Öffnen).
		/// </summary>
		public void ClearSelected()
		{
			sgInternTrafos.SelectAll(false);
			sgExternTrafos.SelectAll(false);
		}
		#endregion

		#region init functions

		/// <summary>
		/// Recomputes which buttons are visible and enabled from the mode, the active tab and the
		/// selection count. It runs after every selection or tab change.
		/// </summary>
		public void ButtonShowControl()
		{
			bool Intern = SelectedIntern;
            int NumSelected;
            
            if (bSelectTrafo)
            {
                NumSelected = SelectedSmartGrid.NumOfSelected;

                btnSelectAll.Visible =
				btnDelete.Visible =
				btnInfo.Visible =
				btnExport.Visible =
				btnImport.Visible =
				btnOk.Visible =
				btnLoad.Visible = false;

                btnCancel.Visible =
                btnSelClone.Visible =
                btnSelLoad.Visible = true;

                // In select mode, Clone needs exactly one row, and Load also needs that row to
                // resolve to a transformer that is not a template.
                btnSelClone.Enabled = (NumSelected == 1);

                btnSelLoad.Enabled = (NumSelected == 1) && (SelectedTransformer != null) &&(!SelectedTransformer.isTemplate());
            }
            else
            {
                NumSelected = SelectedSmartGrid.NumOfSelected;
                // The array is built only as a probe. If building it throws, NumSelected becomes
                // -1, so none of bClear, bOne or bMult holds and of the manage buttons only Ok
                // stays visible.
                try
                {
                    TransformerFast[] tfs = SelectedTransformers;
                }
                catch
                {
                    NumSelected = -1;
                }

                // Example: three rows selected on the internal tab give bMult, so Delete and
                // Export show while Info, Load and Import hide. With zero rows only Select All and
                // Ok remain.
                bool bClear = NumSelected == 0;
                bool bOne = NumSelected == 1;
                bool bMult = NumSelected > 0;

                btnSelectAll.Visible = bClear;
                // For a single template, Load is relabelled Clone and Info becomes Edit. Either
                // way Load works only on the internal tab.
                if (bOne && (SelectedTransformer!=null) && (SelectedTransformer.isTemplate()))
                {
                    btnLoad.Text = r.MB_btnClone;
                    btnLoad.Visible = bOne;
                    btnLoad.Enabled = Intern;
                    btnInfo.Text = r.MB_btnEdit;
                }
                else
                {
                    btnLoad.Text = r.MB_btnLoad;
                    btnLoad.Visible = bOne;
                    btnLoad.Enabled = Intern;
                    btnInfo.Text = r.MB_btnInfo;
                }
                btnInfo.Visible = bOne;
                btnDelete.Visible = bMult;
                btnExport.Visible = bMult && Intern;
                // Export shows on the internal tab but is enabled only while the external tab, and
                // so a key, is present.
                btnExport.Enabled = tpgExtern.Visible;
                btnImport.Visible = bMult && !Intern;
                btnOk.Visible = true;
                btnCancel.Visible =
                btnSelClone.Visible =
                btnSelLoad.Visible = false;
            }
        }

		public SelectTrafoBase()
        {
            ShowWaitCursor.Show();
                
            _config = Config.GetInstance;
            //
			// Required for Windows Form Designer support
			//
            InitializeComponent();

            // Three button sets of five slots each for pnlCmdButton, with null where a set has no
            // button in that slot. ButtonShowControl later decides which buttons are visible.
            CmdButton.SetCmdButtons(pnlCmdButton,
                new Button[] {
                    btnInfo, btnLoad, btnDelete, btnImport, btnOk},
                new string[] {
                    r.MB_btnInfo, r.MB_btnLoad, r.MB_btnDelete, r.MB_btnImport, r.MB_btnOK});

            CmdButton.SetCmdButtons(pnlCmdButton,
                new Button[] {
                    null, btnSelectAll, null, btnExport, null},
                new string[] {
                    null, r.MB_btnSelectAll, null, r.MB_btnExport, null});

            CmdButton.SetCmdButtons(pnlCmdButton,
                new Button[] {
                    btnCancel, null, null, btnSelClone, btnSelLoad},
                new string[] {
                    r.MB_btnCancel, null, null, r.MB_btnClone, r.MB_btnLoad});

            AdpDeviceFast = DataAdapterDeviceFast.GetInstance;
            ShowWaitCursor.Show();
                
            AdpUSBKeyFast = DataAdapterKeyFast.GetInstance;
            ShowWaitCursor.Show();

            AdpDeviceFast.TransformerAdded += new DataAdapterFast.TransformerEventHandler(DeviceChanged);
            AdpDeviceFast.TransformerRemoved += new DataAdapterFast.TransformerEventHandler(DeviceChanged);

            AdpUSBKeyFast.TransformerAdded += new DataAdapterFast.TransformerEventHandler(USBKeyChanged);
            AdpUSBKeyFast.TransformerRemoved += new DataAdapterFast.TransformerEventHandler(USBKeyChanged);

			// The external tab starts hidden. USBKeyAttached reveals it and loads the key list
			// when the key adapter reports its database root as available.
			tpgExtern.Visible = false;
			tpcTrafos.SelectedTab = tpgIntern;

            SetDatasourceDevice(false);
            USBKeyAttached(AdpUSBKeyFast.DataBaseRootAvaiable);

            DataMembersSGDev = new AdvSmartGrid.DataMemberColumn[4] { 
					new AdvSmartGrid.DataMemberColumn(cDevName), 
					new AdvSmartGrid.DataMemberColumn(cDevLocation),
					new AdvSmartGrid.DataMemberColumn(cDevSN),
					new AdvSmartGrid.DataMemberColumn(cDevType, "AddInfoTrafoType")};

            this.sgInternTrafos.SetDataMembers(DataMembersSGDev);

            DataMembersSGKey = new AdvSmartGrid.DataMemberColumn[4] {
                                  new AdvSmartGrid.DataMemberColumn(cKeyName), 
                                  new AdvSmartGrid.DataMemberColumn(cKeyLocation), 
                                  new AdvSmartGrid.DataMemberColumn(cKeySN),
                                  new AdvSmartGrid.DataMemberColumn(cKeyType, "AddInfoTrafoType")};

            this.sgExternTrafos.SetDataMembers(DataMembersSGKey);
            // bSelectTrafo must be set before MultiSelect, because the MultiSelect setter calls
            // ButtonShowControl, which reads it.
            bSelectTrafo = false;
            MultiSelect = true;

            sgInternTrafos.DoubleClick += new EventHandler(sGDeviceTransformers_DoubleClick);
            sgExternTrafos.DoubleClick += new EventHandler(sGKeyTransformers_DoubleClick);
            sgInternTrafos.SelectionChangedAfter += new SelectionChangingHandler(sgIntExtTrafos_SelectionChangedAfter);
            sgExternTrafos.SelectionChangedAfter += new SelectionChangingHandler(sgIntExtTrafos_SelectionChangedAfter);

            this.EnableKeyHandler = true;
            this.KeyPressHdl += new KeyPressEventHandler(c_KeyPress);

        }
        #endregion
        #region events
		public delegate void DiskAttachedInvoker(bool attached);
		public void UpdateDataSource_Invoke(bool force)
		{
			InvokeCond(delegate() { UpdateDataSource(force); });
		}

		public void UpdateDataSource(bool force)
		{
			if (NeedUpdate || force)
			{
				SetDatasourceDevice(true);
				SetDatasourceUSBKey(true);
				NeedUpdate = false;
			}
		}

		void DeviceChanged(TransformerFast Transformer)
		{
			NeedUpdate = true;
		}

		void USBKeyChanged(TransformerFast Transformer)
		{
			NeedUpdate = true;
		}

		/// <summary>
		/// Unsubscribes from the long-lived adapters so they no longer hold this form. Removing a
		/// newly created delegate works because delegate equality compares the target and the
		/// method.
		/// </summary>
		protected override void OnClosed(EventArgs e)
		{
			base.OnClosed(e);
			AdpDeviceFast.TransformerAdded -= new DataAdapterFast.TransformerEventHandler(DeviceChanged);
			AdpDeviceFast.TransformerRemoved -= new DataAdapterFast.TransformerEventHandler(DeviceChanged);

			AdpUSBKeyFast.TransformerAdded -= new DataAdapterFast.TransformerEventHandler(USBKeyChanged);
			AdpUSBKeyFast.TransformerRemoved -= new DataAdapterFast.TransformerEventHandler(USBKeyChanged);
		}

		/// <summary>
		/// Enter calls the Cancel handler and Escape calls the Ok handler. Both close with Cancel,
		/// so either key dismisses the dialog.
		/// </summary>
		void c_KeyPress(object o, KeyPressEventArgs key)
		{
			if (key.KeyChar == (char)Keys.Enter)
				btnCancel_Click(null, null);
			if (key.KeyChar == (char)Keys.Escape)
				btnOk_Click(null, null);
		}

		void sgIntExtTrafos_SelectionChangedAfter(object sender, SelectionChangingEventArgs e)
		{
			ButtonShowControl();
		}

		void btnCancel_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
            TrafoChecksHandler(null);
            Close();
		}

		/// <summary>
		/// Same steps as Cancel: the result is Cancel, any loaded checks are unloaded, and the form
		/// closes.
		/// </summary>
		void btnOk_Click(object sender, EventArgs e)
		{
            DialogResult = DialogResult.Cancel;
            TrafoChecksHandler(null);
            Close();
		}

        /// <summary>
        /// Example: with A loaded, a call with B unloads A and loads B. A call with null only
        /// unloads. A call with the transformer already held does nothing.
        /// </summary>
        void TrafoChecksHandler(Transformer NewTrafo)
        { 
            if (TrafoLoadedTrafoChecks != NewTrafo)
            {
                if (TrafoLoadedTrafoChecks != null)
                {
                    TrafoLoadedTrafoChecks.DeLoadTrafoChecks();
                    TrafoLoadedTrafoChecks = null;
                }
                if (NewTrafo != null)
                {
                    NewTrafo.LoadTrafoChecks(true);
                    TrafoLoadedTrafoChecks = NewTrafo;
                }
            }
        }
        
        /// <summary>
        /// Export passes true to ImportExport and Import passes false. Both then force a rebind and
        /// re-mark the active profile.
        /// </summary>
        void btnExport_Click(object sender, EventArgs e)
		{
			Archive.ImportExport(true, SelectedTransformers);
			UpdateDataSource(true);
			MarkActiveRow();
		}

		void btnImport_Click(object sender, EventArgs e)
		{
			Archive.ImportExport(false, SelectedTransformers);
			UpdateDataSource(true);
			MarkActiveRow();
		}

		/// <summary>
		/// Loads the full transformer and its checks, then shows it modally. The checks stay loaded
		/// until the next TrafoChecksHandler call, at the latest when the dialog closes.
		/// </summary>
		void btnInfo_Click(object sender, EventArgs e)
		{
			TransformerFast TFast = SelectedTransformer;

			if (TFast == null)
				return;

            
            Cursor.Current = Cursors.WaitCursor;

            Transformer Tr = TFast.LoadTransformer(false);

            TrafoChecksHandler(Tr);

            BaseTransformerView TrafoView = new BaseTransformerView(Tr, false);
			TrafoView.ShowDialog();
		}

		void tpcTrafos_SelectedIndexChanged(object sender, EventArgs e)
		{
			ButtonShowControl();
		}

		/// <summary>
		/// Only the internal grid is marked, since the active profile comes from the device.
		/// </summary>
		void MarkActiveRow()
		{
			MarkActiveRow(this.sgInternTrafos);
		}
		
		/// <summary>
		/// Clears the mark, then marks the first non-deleted row whose Guid equals the current
		/// profile's. It repaints only when the marked row changed and returns whether a match was
		/// found. Example: with no match the mark stays null, nothing repaints, and the result is
		/// false.
		/// </summary>
		bool MarkActiveRow(AdvSmartGrid grid)
		{
			DataRow LastMarkedRow = grid.MarkedRow;

			int ActualProfileGUID = this._config.CurrentTransformer.Profil.Guid;
			grid.MarkedRow = null;
			for (int i = 0; i < grid.Rows.Count; i++)
			{
				TrafoProfilStructure.ProfilesRow profil =(TrafoProfilStructure.ProfilesRow) grid.Rows[i].Data;

				if (profil.RowState == DataRowState.Deleted)
					continue;

				if (profil.Guid == ActualProfileGUID)
				{
					grid.MarkedRow = profil;

					if (grid.MarkedRow == LastMarkedRow)
						break;

					grid.Refresh();

					break;
				}
			}
			return grid.MarkedRow != null;
		}

		void btnDelete_Click(object sender, System.EventArgs e)
		{
			TransformerFast[] tfs = null;
			// With multiselect every selected row is taken; otherwise only the single selection,
			// and nothing when it resolves to null.
			if (_multiselect)
				tfs = SelectedTransformers;
			else
			{
				if (SelectedTransformer!=null)
					tfs = new TransformerFast[] { SelectedTransformer };
			}

			if ((tfs != null) && (tfs.Length>0))
			{
				string strBox;
				// The confirmation names the count for several transformers or the profile name
				// for one.
				if (tfs.Length > 1)
					strBox = string.Format(r.SelectTrafo_DeleteTransformers, tfs.Length);
				else
					strBox = string.Format(r.SelectTrafo_DeleteTransformer, tfs[0].ProfilRow.Name);

				if (MessageBox2.Show(r.Status_Warning, strBox, MessageBoxButtons.YesNo) == DialogResult.Yes)
				{
					foreach (TransformerFast tf in tfs)
					{
						try
						{
							// Key rows and profiles other than the active one are deleted
							// directly. Deleting the active device profile first creates a default
							// transformer and checks in the current one's profile and
							// measurements.
							if (!SelectedIntern || (_config.CurrentTransformerProfil.Guid != tf.ProfilRow.Guid))
							{
								SelectedAdapter.DeleteTransformer(tf, true);
							}
							else
							{
								Archive.CreateDefaultTransformer();
								var m = _config.CurrentMeasurement;
								_config.CurrentTransformer.CheckInProfil();
								_config.CurrentTransformer.CheckInMeasurements();
								_config.CurrentTransformer.DataSavedInArchive();
								SelectedAdapter.DeleteTransformer(tf, true);
							}
						}
						catch (Exception)
						{
						}
					}
				}
			}
			else
			{
				MessageBox2.Show(r.Status_Error, r.Result_SelectTrafo_NoTransformersSel, MessageBoxButtons.OK);
			}
			// Runs whether or not anything was deleted, to rebind, re-mark and refresh the
			// buttons.
			UpdateDataSource(true);
			MarkActiveRow();
			ButtonShowControl();
		}

		void btnLoad_Click(object sender, System.EventArgs e)
		{
			// Loading into the archive must return OK before a template is cloned. Setting
			// DialogResult on a modal form then closes it.
			if (Archive.LoadTransformer(SelectedTransformer.LoadTransformer(false)) == DialogResult.OK)
			{
				if (SelectedTransformer.isTemplate())
					Archive.CloneActualTransformer();
				DialogResult = DialogResult.OK;
			}
		}
        /// <summary>
        /// Any close, including the Ok, Cancel and Escape paths, unloads the checks held from Info.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            TrafoChecksHandler(null);
            base.OnClosing(e);
        }

		void btnSelectAll_Click(object sender, EventArgs e)
		{
			SelectedSmartGrid.SelectAll();
            SelectedSmartGrid.UpdateLayout();
            ButtonShowControl();
		}

		/// <summary>
		/// Closes with the Clone result through CloseWith; the checks are unloaded after the result
		/// is set.
		/// </summary>
		void btnSelClone_Click(object sender, EventArgs e)
		{
			if (SelectedTransformer != null)
			{
				CloseWith(SelectTrafoBase.DialogResultClone);
                TrafoChecksHandler(null);
			}
		}

		void btnSelLoad_Click(object sender, EventArgs e)
		{
			if (SelectedTransformer != null)
			{
				CloseWith(SelectTrafoBase.DialogResultLoad);
                TrafoChecksHandler(null);
            }
		}

		/// <summary>
		/// Only acts in select mode. A template row is cloned and any other row is loaded.
		/// </summary>
		void sGDeviceTransformers_DoubleClick(object sender, EventArgs e)
		{
			if (this.bSelectTrafo)
			{
				TransformerFast tf = SelectedTransformer;
				if (tf != null && tf.isTemplate())
					btnSelClone_Click(sender, e);
				else
					btnSelLoad_Click(sender, e);
			}
		}

		void sGKeyTransformers_DoubleClick(object sender, EventArgs e)
		{
			if (this.bSelectTrafo)
				btnSelLoad_Click(sender, e);

		}

		/// <summary>
		/// Shows or hides the external tab and switches to it when attached, then loads or clears
		/// the key's list. It rebinds only if NeedUpdate is set, and always refreshes the buttons.
		/// </summary>
		public void USBKeyAttached(bool Attached)
		{
			tpgExtern.Visible = Attached;
			tpcTrafos.SelectedTab = Attached ? tpgExtern : tpgIntern;
			
			if (Attached)
                AdpUSBKeyFast.LoadTransformers();
			else
                AdpUSBKeyFast.ClearTransformers();

            UpdateDataSource(false);
            ButtonShowControl();
            
		}
		/// <summary>
		/// Marshals Func to the UI thread when called from elsewhere. Invoke blocks until Func has
		/// run there.
		/// </summary>
		[System.Diagnostics.DebuggerStepThrough]
		public void InvokeCond(Action Func)
		{
			if (this.InvokeRequired)
				this.Invoke(Func);
			else
				Func();
		}

		/// <summary>
		/// While hidden, the grid rebinds only on Force; the repaint happens only while the form is
		/// visible.
		/// </summary>
		public void SetDatasourceUSBKey(bool Force)
		{
			this.InvokeCond(delegate()
			{
                if (this.Visible || Force)
                    sgExternTrafos.DataSource = AdpUSBKeyFast.GetProfiles();

                if (this.Visible)
                    sgExternTrafos.Update();
			});
		}

		public void SetDatasourceDevice(bool Force)
		{
			this.InvokeCond(delegate()
			{
                if (this.Visible || Force)
                    sgInternTrafos.DataSource = AdpDeviceFast.GetProfiles();

                if (this.Visible)
                    sgInternTrafos.Update();
			});
		}

		public void UpdateLayout()
		{
			sgExternTrafos.UpdateLayout();
			sgInternTrafos.UpdateLayout();
		}

		/// <summary>
		/// Reveals and selects the external tab if needed, then rebinds the key grid lazily.
		/// </summary>
		void AdapterKey_TransformerAdded(Transformer Transformer)
		{
			if (!tpgExtern.Visible)
			{
				tpgExtern.Visible = true;
				tpcTrafos.SelectedTab = tpgExtern;
			}
			SetDatasourceUSBKey(false);
		}

		/// <summary>
		/// Applies the panel colour, runs any pending rebind, marks the active profile and clears
		/// the kept result. Example: CloseWith(DialogResultLoad) makes the base call return OK, so
		/// 21 comes back; a Cancel close returns Cancel.
		/// </summary>
		public new DialogResult ShowDialog()
		{
			BackColor=tpgExtern.BackColor = tpgIntern.BackColor =
			tpcTrafos.BackColor =_config.ColorPanel.Value;

			UpdateDataSource(false);
			MarkActiveRow();
			_resultExt = DialogResult.None;
			DialogResult ret = base.ShowDialog();
			return (ret == DialogResult.OK && _resultExt != DialogResult.None) ? _resultExt : ret;
		}

		/// <summary>
		/// Load and Clone lie outside the DialogResult values, which desktop WinForms refuses in
		/// Form.DialogResult (InvalidEnumArgumentException). The form closes with OK and ShowDialog
		/// returns the kept choice, as SelectTrafo.GetTransformer expects it.
		/// </summary>
		private DialogResult _resultExt = DialogResult.None;
		/// <summary>
		/// Keeps the wider result and closes the form with OK, a value Form.DialogResult accepts.
		/// </summary>
		private void CloseWith(DialogResult result)
		{
			_resultExt = result;
			DialogResult = DialogResult.OK;
		}
		#endregion
		#region Dispose

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		private System.ComponentModel.IContainer components;
		public Peldetix.Controls.AdvSmartGrid sgInternTrafos;
		public Peldetix.Controls.AdvSmartGrid sgExternTrafos;
		private System.Windows.Forms.BindingSource profilesRowBindingSource;
		private System.Windows.Forms.Button btnDelete;
		private System.Windows.Forms.Button btnSelectAll;
		private System.Windows.Forms.Button btnInfo;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.ImageList iLSorting;
		private System.Windows.Forms.Panel pnlCmdButton;
		private Resco.Controls.CommonControls.TabControl tpcTrafos;
		private Resco.Controls.CommonControls.TabPage tpgIntern;
		private Resco.Controls.CommonControls.TabPage tpgExtern;
		private Resco.Controls.SmartGrid.Style Style1;
		private Resco.Controls.SmartGrid.Style Style2;
		private Resco.Controls.SmartGrid.Column cDevName;
		private Resco.Controls.SmartGrid.Column cDevType;
		private Resco.Controls.SmartGrid.Column cDevSN;
		private Resco.Controls.SmartGrid.Column cDevLocation;
		private Resco.Controls.SmartGrid.Style style3;
		private Resco.Controls.SmartGrid.Style style4;
		private Resco.Controls.SmartGrid.Style sDevSelected;
		private Resco.Controls.SmartGrid.Style sDevDeselected;
		private Resco.Controls.SmartGrid.Style sDevSorting;
		private Resco.Controls.SmartGrid.Column cKeyName;
		private Resco.Controls.SmartGrid.Column cKeyType;
		private Resco.Controls.SmartGrid.Column cKeySN;
		private Resco.Controls.SmartGrid.Column cKeyLocation;
		private Resco.Controls.SmartGrid.Style style5;
		private Resco.Controls.SmartGrid.Style style6;
		private Resco.Controls.SmartGrid.Style sDevDeselected2;
		private Resco.Controls.SmartGrid.Style sDevSorting2;
		private System.Windows.Forms.Button btnLoad;
		private System.Windows.Forms.Button btnExport;
		private System.Windows.Forms.Button btnImport;
		private System.Windows.Forms.Button btnSelLoad;
		private System.Windows.Forms.Button btnSelClone;
		private System.Windows.Forms.Button btnOk;

		/// <summary>
		/// Both grids start bound to the shared profilesRowBindingSource typed as ProfilesRow until
		/// the SetDatasource calls replace it. cDevType and cKeyType have no DataMember here and
		/// receive one through SetDataMembers.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(SelectTrafoBase));
			this.profilesRowBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this.iLSorting = new System.Windows.Forms.ImageList();
			this.tpcTrafos = new Resco.Controls.CommonControls.TabControl();
			this.tpgIntern = new Resco.Controls.CommonControls.TabPage();
			this.sgInternTrafos = new Peldetix.Controls.AdvSmartGrid();
			this.cDevName = new Resco.Controls.SmartGrid.Column();
			this.cDevType = new Resco.Controls.SmartGrid.Column();
			this.cDevSN = new Resco.Controls.SmartGrid.Column();
			this.cDevLocation = new Resco.Controls.SmartGrid.Column();
			this.style3 = new Resco.Controls.SmartGrid.Style();
			this.style4 = new Resco.Controls.SmartGrid.Style();
			this.sDevSelected = new Resco.Controls.SmartGrid.Style();
			this.sDevDeselected = new Resco.Controls.SmartGrid.Style();
			this.sDevSorting = new Resco.Controls.SmartGrid.Style();
			this.tpgExtern = new Resco.Controls.CommonControls.TabPage();
			this.sgExternTrafos = new Peldetix.Controls.AdvSmartGrid();
			this.cKeyName = new Resco.Controls.SmartGrid.Column();
			this.cKeyType = new Resco.Controls.SmartGrid.Column();
			this.cKeySN = new Resco.Controls.SmartGrid.Column();
			this.cKeyLocation = new Resco.Controls.SmartGrid.Column();
			this.style5 = new Resco.Controls.SmartGrid.Style();
			this.style6 = new Resco.Controls.SmartGrid.Style();
			this.sDevDeselected2 = new Resco.Controls.SmartGrid.Style();
			this.sDevSorting2 = new Resco.Controls.SmartGrid.Style();
			this.btnSelectAll = new System.Windows.Forms.Button();
			this.btnDelete = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnInfo = new System.Windows.Forms.Button();
			this.pnlCmdButton = new System.Windows.Forms.Panel();
			this.btnOk = new System.Windows.Forms.Button();
			this.btnSelLoad = new System.Windows.Forms.Button();
			this.btnSelClone = new System.Windows.Forms.Button();
			this.btnExport = new System.Windows.Forms.Button();
			this.btnLoad = new System.Windows.Forms.Button();
			this.btnImport = new System.Windows.Forms.Button();
			this.Style1 = new Resco.Controls.SmartGrid.Style();
			this.Style2 = new Resco.Controls.SmartGrid.Style();
			((System.ComponentModel.ISupportInitialize)(this.profilesRowBindingSource)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.tpcTrafos)).BeginInit();
			this.tpcTrafos.SuspendLayout();
			this.tpgIntern.SuspendLayout();
			this.tpgExtern.SuspendLayout();
			this.pnlCmdButton.SuspendLayout();
			this.SuspendLayout();
			// 
			// profilesRowBindingSource
			// 
			this.profilesRowBindingSource.DataSource = typeof(Peldetix.DataAdapter.TrafoProfilStructure.ProfilesRow);
			// 
			// iLSorting
			// 
			this.iLSorting.Images.Clear();
			this.iLSorting.Images.Add(((System.Drawing.Image)(resources.GetObject("resource"))));
			this.iLSorting.Images.Add(((System.Drawing.Image)(resources.GetObject("resource1"))));
			// 
			// tpcTrafos
			// 
			this.tpcTrafos.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.tpcTrafos.BackgroundImage = ((System.Drawing.Bitmap)(resources.GetObject("tpcTrafos.BackgroundImage")));
			this.tpcTrafos.ItemsAlignment = Resco.Controls.CommonControls.Alignment.Centered;
			this.tpcTrafos.Location = new System.Drawing.Point(0, 0);
			this.tpcTrafos.Name = "tpcTrafos";
			this.tpcTrafos.SelectedIndex = 0;
			this.tpcTrafos.Size = new System.Drawing.Size(320, 211);
			this.tpcTrafos.TabIndex = 0;
			this.tpcTrafos.TabPages.Add(this.tpgIntern);
			this.tpcTrafos.TabPages.Add(this.tpgExtern);
			this.tpcTrafos.Text = "tabControl1";
			this.tpcTrafos.ToolbarSize = new System.Drawing.Size(320, 45);
			this.tpcTrafos.SelectedIndexChanged += new System.EventHandler(this.tpcTrafos_SelectedIndexChanged);
			// 
			// tpgIntern
			// 
			this.tpgIntern.Controls.Add(this.sgInternTrafos);
			this.tpgIntern.Location = new System.Drawing.Point(0, 0);
			this.tpgIntern.Name = "tpgIntern";
			this.tpgIntern.Size = new System.Drawing.Size(320, 166);
			// 
			// 
			// 
			this.tpgIntern.TabItem.CustomSize = new System.Drawing.Size(0, 0);
			this.tpgIntern.TabItem.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
			this.tpgIntern.TabItem.ImageDefault = ((System.Drawing.Bitmap)(resources.GetObject("resource.ImageDefault")));
			this.tpgIntern.TabItem.ImagePressed = ((System.Drawing.Bitmap)(resources.GetObject("resource.ImagePressed")));
			this.tpgIntern.TabItem.Name = "";
			// 
			// sgInternTrafos
			// 
			this.sgInternTrafos.BackgroundColor = System.Drawing.Color.White;
			this.sgInternTrafos.Columns.Add(this.cDevName);
			this.sgInternTrafos.Columns.Add(this.cDevType);
			this.sgInternTrafos.Columns.Add(this.cDevSN);
			this.sgInternTrafos.Columns.Add(this.cDevLocation);
			this.sgInternTrafos.DataSource = this.profilesRowBindingSource;
			this.sgInternTrafos.Dock = System.Windows.Forms.DockStyle.Fill;
			this.sgInternTrafos.FullRowSelect = true;
			this.sgInternTrafos.Location = new System.Drawing.Point(0, 0);
			this.sgInternTrafos.Multiselect = false;
			this.sgInternTrafos.Name = "sgInternTrafos";
			this.sgInternTrafos.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.sgInternTrafos.ScrollHeight = 20;
			this.sgInternTrafos.ScrollWidth = 20;
			this.sgInternTrafos.Size = new System.Drawing.Size(320, 166);
			this.sgInternTrafos.Styles.Add(this.style3);
			this.sgInternTrafos.Styles.Add(this.style4);
			this.sgInternTrafos.Styles.Add(this.sDevSelected);
			this.sgInternTrafos.Styles.Add(this.sDevDeselected);
			this.sgInternTrafos.Styles.Add(this.sDevSorting);
			this.sgInternTrafos.TabIndex = 0;
			// 
			// cDevName
			// 
			this.cDevName.CustomizeCells = true;
			this.cDevName.DataMember = "Name";
			this.cDevName.HeaderStyle = "sDevSorting";
			this.cDevName.HeaderText = "Name";
			this.cDevName.Name = "cDevName";
			this.cDevName.Width = 80;
			// 
			// cDevType
			// 
			this.cDevType.CustomizeCells = true;
			this.cDevType.HeaderStyle = "sDevSorting";
			this.cDevType.HeaderText = "Type";
			this.cDevType.MinimumWidth = 0;
			this.cDevType.Name = "cDevType";
			this.cDevType.Width = 79;
			// 
			// cDevSN
			// 
			this.cDevSN.CustomizeCells = true;
			this.cDevSN.DataMember = "AddInfoTrafoSN";
			this.cDevSN.HeaderStyle = "sDevSorting";
			this.cDevSN.HeaderText = "SN";
			this.cDevSN.Name = "cDevSN";
			this.cDevSN.Width = 79;
			// 
			// cDevLocation
			// 
			this.cDevLocation.CustomizeCells = true;
			this.cDevLocation.DataMember = "AddInfoTrafoLocation";
			this.cDevLocation.HeaderStyle = "sDevSorting";
			this.cDevLocation.HeaderText = "Location";
			this.cDevLocation.Name = "cDevLocation";
			this.cDevLocation.Width = 80;
			// 
			// style3
			// 
			this.style3.BackColor = System.Drawing.Color.Black;
			this.style3.ForeColor = System.Drawing.Color.White;
			this.style3.Name = "style3";
			// 
			// style4
			// 
			this.style4.BackColor = System.Drawing.Color.White;
			this.style4.ForeColor = System.Drawing.Color.Black;
			this.style4.Name = "style4";
			// 
			// sDevSelected
			// 
			this.sDevSelected.BackColor = System.Drawing.Color.Black;
			this.sDevSelected.ForeColor = System.Drawing.Color.White;
			this.sDevSelected.Name = "sDevSelected";
			// 
			// sDevDeselected
			// 
			this.sDevDeselected.BackColor = System.Drawing.Color.White;
			this.sDevDeselected.ForeColor = System.Drawing.Color.Black;
			this.sDevDeselected.Name = "sDevDeselected";
			// 
			// sDevSorting
			// 
			this.sDevSorting.AutoTransparent = true;
			this.sDevSorting.BackColor = System.Drawing.Color.Cyan;
			this.sDevSorting.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.sDevSorting.ImageAlignment = Resco.Controls.SmartGrid.Alignment.Right;
			this.sDevSorting.ImagePosition = Resco.Controls.SmartGrid.ImagePosition.Image;
			this.sDevSorting.Name = "sDevSorting";
			// 
			// tpgExtern
			// 
			this.tpgExtern.Controls.Add(this.sgExternTrafos);
			this.tpgExtern.Location = new System.Drawing.Point(0, 0);
			this.tpgExtern.Name = "tpgExtern";
			this.tpgExtern.Size = new System.Drawing.Size(320, 166);
			// 
			// 
			// 
			this.tpgExtern.TabItem.CustomSize = new System.Drawing.Size(0, 0);
			this.tpgExtern.TabItem.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
			this.tpgExtern.TabItem.ImageDefault = ((System.Drawing.Bitmap)(resources.GetObject("resource.ImageDefault1")));
			this.tpgExtern.TabItem.ImagePressed = ((System.Drawing.Bitmap)(resources.GetObject("resource.ImagePressed1")));
			this.tpgExtern.TabItem.Name = "";
			// 
			// sgExternTrafos
			// 
			this.sgExternTrafos.BackgroundColor = System.Drawing.Color.White;
			this.sgExternTrafos.Columns.Add(this.cKeyName);
			this.sgExternTrafos.Columns.Add(this.cKeyType);
			this.sgExternTrafos.Columns.Add(this.cKeySN);
			this.sgExternTrafos.Columns.Add(this.cKeyLocation);
			this.sgExternTrafos.DataSource = this.profilesRowBindingSource;
			this.sgExternTrafos.Dock = System.Windows.Forms.DockStyle.Fill;
			this.sgExternTrafos.FullRowSelect = true;
			this.sgExternTrafos.Location = new System.Drawing.Point(0, 0);
			this.sgExternTrafos.Multiselect = false;
			this.sgExternTrafos.Name = "sgExternTrafos";
			this.sgExternTrafos.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.sgExternTrafos.ScrollHeight = 20;
			this.sgExternTrafos.ScrollWidth = 20;
			this.sgExternTrafos.Size = new System.Drawing.Size(320, 166);
			this.sgExternTrafos.Styles.Add(this.style5);
			this.sgExternTrafos.Styles.Add(this.style6);
			this.sgExternTrafos.Styles.Add(this.sDevDeselected2);
			this.sgExternTrafos.Styles.Add(this.sDevSorting2);
			this.sgExternTrafos.TabIndex = 0;
			// 
			// cKeyName
			// 
			this.cKeyName.CustomizeCells = true;
			this.cKeyName.DataMember = "Name";
			this.cKeyName.HeaderStyle = "sDevSorting2";
			this.cKeyName.HeaderText = "Name";
			this.cKeyName.Name = "cKeyName";
			this.cKeyName.Width = 80;
			// 
			// cKeyType
			// 
			this.cKeyType.CustomizeCells = true;
			this.cKeyType.HeaderStyle = "sDevSorting2";
			this.cKeyType.HeaderText = "Type";
			this.cKeyType.MinimumWidth = 0;
			this.cKeyType.Name = "cKeyType";
			this.cKeyType.Width = 79;
			// 
			// cKeySN
			// 
			this.cKeySN.CustomizeCells = true;
			this.cKeySN.DataMember = "AddInfoTrafoSN";
			this.cKeySN.HeaderStyle = "sDevSorting2";
			this.cKeySN.HeaderText = "SN";
			this.cKeySN.Name = "cKeySN";
			this.cKeySN.Width = 79;
			// 
			// cKeyLocation
			// 
			this.cKeyLocation.CustomizeCells = true;
			this.cKeyLocation.DataMember = "AddInfoTrafoLocation";
			this.cKeyLocation.HeaderStyle = "sDevSorting2";
			this.cKeyLocation.HeaderText = "Location";
			this.cKeyLocation.Name = "cKeyLocation";
			this.cKeyLocation.Width = 80;
			// 
			// style5
			// 
			this.style5.BackColor = System.Drawing.Color.Black;
			this.style5.ForeColor = System.Drawing.Color.White;
			this.style5.Name = "style5";
			// 
			// style6
			// 
			this.style6.BackColor = System.Drawing.Color.White;
			this.style6.ForeColor = System.Drawing.Color.Black;
			this.style6.Name = "style6";
			// 
			// sDevDeselected2
			// 
			this.sDevDeselected2.BackColor = System.Drawing.Color.White;
			this.sDevDeselected2.ForeColor = System.Drawing.Color.Black;
			this.sDevDeselected2.Name = "sDevDeselected2";
			// 
			// sDevSorting2
			// 
			this.sDevSorting2.AutoTransparent = true;
			this.sDevSorting2.BackColor = System.Drawing.Color.Cyan;
			this.sDevSorting2.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.sDevSorting2.ImageAlignment = Resco.Controls.SmartGrid.Alignment.Right;
			this.sDevSorting2.ImagePosition = Resco.Controls.SmartGrid.ImagePosition.Image;
			this.sDevSorting2.Name = "sDevSorting2";
			// 
			// btnSelectAll
			// 
			this.btnSelectAll.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
			this.btnSelectAll.Location = new System.Drawing.Point(124, 3);
			this.btnSelectAll.Name = "btnSelectAll";
			this.btnSelectAll.Size = new System.Drawing.Size(57, 25);
			this.btnSelectAll.TabIndex = 7;
			this.btnSelectAll.Text = "Select All";
			this.btnSelectAll.Click += new System.EventHandler(this.btnSelectAll_Click);
			// 
			// btnDelete
			// 
			this.btnDelete.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
			this.btnDelete.Location = new System.Drawing.Point(66, 3);
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Size = new System.Drawing.Size(57, 25);
			this.btnDelete.TabIndex = 2;
			this.btnDelete.Text = "Delete";
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
			this.btnCancel.Location = new System.Drawing.Point(3, 3);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(57, 25);
			this.btnCancel.TabIndex = 0;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnInfo
			// 
			this.btnInfo.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
			this.btnInfo.Location = new System.Drawing.Point(39, 3);
			this.btnInfo.Name = "btnInfo";
			this.btnInfo.Size = new System.Drawing.Size(57, 25);
			this.btnInfo.TabIndex = 1;
			this.btnInfo.Text = "Info";
			this.btnInfo.Click += new System.EventHandler(this.btnInfo_Click);
			// 
			// pnlCmdButton
			// 
			this.pnlCmdButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.pnlCmdButton.Controls.Add(this.btnOk);
			this.pnlCmdButton.Controls.Add(this.btnSelLoad);
			this.pnlCmdButton.Controls.Add(this.btnSelClone);
			this.pnlCmdButton.Controls.Add(this.btnInfo);
			this.pnlCmdButton.Controls.Add(this.btnExport);
			this.pnlCmdButton.Controls.Add(this.btnLoad);
			this.pnlCmdButton.Controls.Add(this.btnImport);
			this.pnlCmdButton.Controls.Add(this.btnSelectAll);
			this.pnlCmdButton.Controls.Add(this.btnCancel);
			this.pnlCmdButton.Controls.Add(this.btnDelete);
			this.pnlCmdButton.Location = new System.Drawing.Point(0, 209);
			this.pnlCmdButton.Name = "pnlCmdButton";
			this.pnlCmdButton.Size = new System.Drawing.Size(320, 31);
			// 
			// btnOk
			// 
			this.btnOk.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
			this.btnOk.Location = new System.Drawing.Point(260, 3);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(57, 25);
			this.btnOk.TabIndex = 0;
			this.btnOk.Text = "Ok";
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// btnSelLoad
			// 
			this.btnSelLoad.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
			this.btnSelLoad.Location = new System.Drawing.Point(132, 3);
			this.btnSelLoad.Name = "btnSelLoad";
			this.btnSelLoad.Size = new System.Drawing.Size(57, 25);
			this.btnSelLoad.TabIndex = 5;
			this.btnSelLoad.Text = "Load";
			this.btnSelLoad.Click += new System.EventHandler(this.btnSelLoad_Click);
			// 
			// btnSelClone
			// 
			this.btnSelClone.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
			this.btnSelClone.Location = new System.Drawing.Point(102, 3);
			this.btnSelClone.Name = "btnSelClone";
			this.btnSelClone.Size = new System.Drawing.Size(57, 25);
			this.btnSelClone.TabIndex = 4;
			this.btnSelClone.Text = "Clone";
			this.btnSelClone.Click += new System.EventHandler(this.btnSelClone_Click);
			// 
			// btnExport
			// 
			this.btnExport.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
			this.btnExport.Location = new System.Drawing.Point(228, 3);
			this.btnExport.Name = "btnExport";
			this.btnExport.Size = new System.Drawing.Size(57, 25);
			this.btnExport.TabIndex = 9;
			this.btnExport.Text = "Export";
			this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
			// 
			// btnLoad
			// 
			this.btnLoad.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
			this.btnLoad.Location = new System.Drawing.Point(190, 3);
			this.btnLoad.Name = "btnLoad";
			this.btnLoad.Size = new System.Drawing.Size(57, 25);
			this.btnLoad.TabIndex = 8;
			this.btnLoad.Text = "Load";
			this.btnLoad.Click += new System.EventHandler(this.btnLoad_Click);
			// 
			// btnImport
			// 
			this.btnImport.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
			this.btnImport.Location = new System.Drawing.Point(150, 3);
			this.btnImport.Name = "btnImport";
			this.btnImport.Size = new System.Drawing.Size(57, 25);
			this.btnImport.TabIndex = 6;
			this.btnImport.Text = "Import";
			this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
			// 
			// Style1
			// 
			this.Style1.BackColor = System.Drawing.Color.Black;
			this.Style1.ForeColor = System.Drawing.Color.White;
			this.Style1.Name = "Style1";
			// 
			// Style2
			// 
			this.Style2.BackColor = System.Drawing.Color.White;
			this.Style2.ForeColor = System.Drawing.Color.Black;
			this.Style2.Name = "Style2";
			// 
			// SelectTrafoBase
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(320, 240);
			this.Controls.Add(this.pnlCmdButton);
			this.Controls.Add(this.tpcTrafos);
			this.FullScreen = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SelectTrafo1";
			this.Text = "Transformer Selector";
			((System.ComponentModel.ISupportInitialize)(this.profilesRowBindingSource)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.tpcTrafos)).EndInit();
			this.tpcTrafos.ResumeLayout(false);
			this.tpgIntern.ResumeLayout(false);
			this.tpgExtern.ResumeLayout(false);
			this.pnlCmdButton.ResumeLayout(false);
			this.ResumeLayout(false);

		}
	}
}
