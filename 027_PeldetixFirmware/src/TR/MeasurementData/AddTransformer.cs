/*
 * Runs a full-screen, single-instance dialog for choosing a transformer's primary, secondary and
 * optional tertiary winding types, their vector groups and the test voltage. A click on a slot in
 * the embedded TransformerWindings view goes through transfomerView_MouseDown, which fills the
 * pnlWindings strip with candidate symbol buttons. A click on a candidate writes it back into the
 * slot stored in SelectedWinding, SelectedVector or SelectedVoltage, then AutoJumpWindingVector
 * moves the selection to the next slot. Candidates are filtered against
 * strWindingCombi.AllCombies, so only valid primary/secondary pairings and their vector groups are
 * offered. NewTransformer, NewClearTransformer and CopyActualTransformer prepare the view from the
 * shared DataAdapterMeasurement and then call ShowDialog; the button handlers end the dialog with
 * OK, Cancel or one of two custom result codes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Peldetix.Library.CE.Forms;
using Peldetix.Library.CE.Controls;
using Peldetix.DataAdapter;
using static Peldetix.DataAdapter.ProfilTypes;
using static Peldetix.DataAdapter.TrafoProfilStructure;
using Peldetix.Firmware.WR.Profil.DataAdapters;
using Peldetix.Firmware.WR.Profil;
using Peldetix.Firmware.TR.Res;
using Peldetix.Firmware.WR;
using System.Threading;
using Peldetix.Library.TR.Devices;
using Peldetix.Firmware.BaseBoards;
using Peldetix.Firmware.TR.MeasurementData;


namespace Peldetix.Firmware.TR.MeasurementData
{
	/// <summary>
	/// The constructor is private, so callers can only reach this form through GetInstance.
	/// </summary>
	public class AddTransformer : ExtendedForm
	{
		/// <summary>
		/// Set by btnInfo_Click so the caller of ShowDialog can tell an Info request apart from OK
		/// or Cancel.
		/// </summary>
		public const DialogResult DialogResultGoInfo = (DialogResult)10;
		/// <summary>
		/// Set by btnSaveTemplate_Click to report a template request through the dialog result.
		/// </summary>
		public const DialogResult DialogResultTempInfo = (DialogResult)11;
		private System.ComponentModel.IContainer components;
		private CmdButton btnFinish;
		private CmdButton btnCancel;
		private CmdButton btnSaveTemplate;
		private CmdButton btnLoad;
		private CmdButton btnInfo;
		private CmdButton btnNew;
		/// <summary>
		/// Embedded view that holds the current winding, vector and voltage symbols; every choice
		/// made on this form is read from it and written back into it.
		/// </summary>
		public TransformerWindings transformerWindings;
		private System.Windows.Forms.Panel pnlWindings;
		private System.Windows.Forms.Panel pnlWindings0;
		private System.Windows.Forms.Panel pnlCmdButtons;
		private System.Windows.Forms.Panel pnlTitle;
		private System.Windows.Forms.Label lblTitle;
		/// <summary>
		/// Shared measurement adapter taken in the constructor; LoadTransformer reads its profile
		/// and vector groups.
		/// </summary>
		public Peldetix.Firmware.WR.Profil.DataAdapters.DataAdapterMeasurement Transformer;
		/// <summary>
		/// Cached single instance; GetInstance creates a new one whenever this is null or has been
		/// disposed.
		/// </summary>
		private static AddTransformer _this = null;
		private static Object Mutex = new Object();
		private WR50.Config _config;
		private Peldetix.Library.TR.Devices.IDevice _Dev;

		private string ProfilName; //Name of the transformer
		/// <summary>
		/// The slot that the next click on a winding candidate writes into;
		/// transfomerView_MouseDown sets it.
		/// </summary>
		private WindingSymbol SelectedWinding;	//Selected Winding
		private VectorSymbol SelectedVector; //selected vector on secondary or tertiary side
		private TestVoltageSymbol SelectedVoltage; //selected voltage
		/// <summary>
		/// In show-only mode this decides whether Go returns OK or Cancel; CopyActualTransformer,
		/// btnNew_Click and btnLoad_Click set it.
		/// </summary>
		public Boolean TransformerChanged;	

		/// <summary>
		/// Layout of the candidate buttons in pnlWindings: top offset, horizontal gap and height;
		/// the width fields below are chosen by how many candidates a row must hold.
		/// </summary>
		private int SymbolButtonsY0;
		private int SymbolButtonsdX;
		private int SymbolButtonsHeight;
		private int SymbolButtonsWidth4;
		private int SymbolButtonsWidth6;
		private int SymbolButtonsWidth7;
		private int SymbolButtonsWidth9;
		private int SymbolButtonsWidth13;
		private Font SymbolVectorFont6;
		private Font SymbolVectorFont13;
		private Font SymbolVectorFontVolt;
		/// <summary>
		/// GetPrimWindings returns this list directly whenever it is non-null.
		/// </summary>
		private strWinding[] PrimWindings;
		/// <summary>
		/// Together with SecWindingsS and SecWindingsCP this list is indexed in parallel by
		/// SetWindingChoose; null entries hold a position that AddWinding skips while still
		/// advancing the row.
		/// </summary>
		private strWinding[] SecWindings;
		private strWinding[] SecWindingsS;
		private strWinding[] SecWindingsCP;

		private Boolean _ShowOnly;	
		/// <summary>
		/// The setter relabels btnFinish with the Go text whatever value is assigned, so it can
		/// only run after InitializeComponent; btnFinish_Click reads the value to choose between
		/// closing at once and checking the tap count.
		/// </summary>
		private Boolean ShowOnly
		{
			get
			{
				return _ShowOnly;
			}
			set
			{
				_ShowOnly = value;
				btnFinish.Text = MainRes.MB_btnGo;
			}
		}
		/// <summary>
		/// Returns the cached form, creating it when none exists or the last one was disposed.
		/// Assigning null disposes the current instance and forces a garbage collection; any other
		/// assigned value is ignored.
		/// </summary>
		public static AddTransformer GetInstance
		{
			get
			{
				if ((_this == null)||(_this.IsDisposed))
				{
					lock (Mutex)
					{
						_this = new AddTransformer();
					}
				}
				return _this;
			}
			set
			{
				if (value == null)
				{
					_this.Dispose();
					_this = null;
					GC.Collect();
				}
			}
		}
		/// <summary>
		/// Appends the quoted profile name to the localized title, e.g. ProfilName "T1*" gives the
		/// title followed by " 'T1*'"; the empty catch leaves just the bare title when ProfilName
		/// is null. It also brings the background colour back in line with the configuration.
		/// </summary>
		private void UpdateTitle()
		{
			String _profilName = string.Empty;
			try { if (ProfilName.Length > 0) { _profilName = string.Format(" '{0}'", ProfilName); } }
			catch { }
			lblTitle.Text = MainRes.AddTransformer_Title + _profilName;
			if (BackColor != this._config.ColorBackground.Value)
				BackColor = this._config.ColorBackground.Value;
		}
		
		#region "Constructors & Destructors"
		/// <summary>
		/// Layout sizes and fonts are set before InitializeComponent; everything that touches
		/// controls, including ShowOnly, has to come after it.
		/// </summary>
		private AddTransformer()
		{
			SymbolButtonsY0 = 1;
			SymbolButtonsdX = 2;
			SymbolButtonsHeight = 38;
			SymbolButtonsWidth4 = 55;
			SymbolButtonsWidth6 = 47;
			SymbolButtonsWidth7 = 38;
			SymbolButtonsWidth9 = 32;
			SymbolButtonsWidth13 = 22;
			SymbolVectorFont6 = new Font("Tahoma",14F,FontStyle.Bold);
			SymbolVectorFont13 = new Font("Tahoma",10F,FontStyle.Bold);
			SymbolVectorFontVolt = new Font("Tahoma",10F,FontStyle.Bold);

			PrimWindings = 	new strWinding[] {

                                                 strWinding.Winding_D_,
                                                 strWinding.Winding_Yn,
                                                 strWinding.Winding_Y_,
                                                 strWinding.Winding_Z_,
                                                 strWinding.Winding_ZN,
                                                 strWinding.Winding_S_,
                                                 strWinding.Winding_C_,
                                                 strWinding.Winding_3P,
                                                 strWinding.Winding_T_,
                                              };

			SecWindings =	new strWinding[] {
                                                 strWinding.Winding_D_,
                                                 strWinding.Winding_Yn,
                                                 strWinding.Winding_Y_,
                                                 strWinding.Winding_Z_,
                                                 strWinding.Winding_ZN,
                                                 strWinding.Winding_Ya,
                                                 null,
                                              };
			
			SecWindingsS = new strWinding[] {
                                                 null,
                                                 null,
                                                 null,
                                                 null,
                                                 strWinding.Winding_S_,
                                                 strWinding.Winding_Sa,
                                                 strWinding.Winding_Sd,
                                                 null,
                                              };
			
			SecWindingsCP = new strWinding[] {
                                                 null,
                                                 null,
                                                 null,
                                                 null,
                                                 null,
                                                 strWinding.Winding_C_,
                                                 strWinding.Winding_Cm,
                                                 strWinding.Winding_3P,
                                              };
												

			// Required designer variables
			InitializeComponent();

			this._config = WR50.Config.GetInstance;

			// Labels are matched to buttons by position, so both arrays must keep the same order
			// and length; btnLoad is given null.
			CmdButton.SetCmdButtons(pnlCmdButtons, new Button[] { btnCancel, btnLoad, btnSaveTemplate, btnInfo, btnFinish },
									new string[] { MainRes.MB_btnCancel, null, MainRes.MB_btnSaveTemp, MainRes.MB_btnInfoGo, MainRes.MB_btnOK });
			// These settings override the designer, which starts btnCancel and btnSaveTemplate
			// hidden.
			btnNew.Visible = false;
			btnCancel.Visible = true;
			btnInfo.Visible = false;
			btnSaveTemplate.Visible = true;
			btnLoad.Visible = false;

			ProfilName = "";

			ShowOnly = true;
			CmdButton.SetFont5(btnCancel);
			this._Dev = WR50.Config.GetInstance.TRDevice;
			// All six slots share one handler, which tells them apart by the sender's runtime
			// type.
			this.transformerWindings.wSPrim.MouseDown += new MouseEventHandler(this.transfomerView_MouseDown);
			this.transformerWindings.wSSec.MouseDown += new MouseEventHandler(this.transfomerView_MouseDown);
			this.transformerWindings.wSTer.MouseDown += new MouseEventHandler(this.transfomerView_MouseDown);			
			this.transformerWindings.vectorSymbolSec.MouseDown += new MouseEventHandler(this.transfomerView_MouseDown);
			this.transformerWindings.vectorSymbolTer.MouseDown += new MouseEventHandler(this.transfomerView_MouseDown);
			this.transformerWindings.TestVoltage.MouseDown += new MouseEventHandler(this.transfomerView_MouseDown);
			this.transformerWindings.chkTertiary.CheckStateChanged += new EventHandler(chkTertiary_Changed);
			
			
			Transformer = DataAdapterMeasurement.GetInstance;
																																						 
			// Forced so the configured colours are applied even if the background already matches.
			SetColors(true);
			this.EnableKeyHandler = true;
			this.KeyPressHdl += new KeyPressEventHandler(AddTransformer_KeyPressHdl);
		}
		/// <summary>
		/// Escape cancels the dialog; assigning DialogResult closes a form that was opened with
		/// ShowDialog.
		/// </summary>
		void AddTransformer_KeyPressHdl(object sender, KeyPressEventArgs e)
		{
			if (((int)e.KeyChar) == (int)Keys.Escape)
			{
				this.DialogResult = DialogResult.Cancel;
			}	
		}
		/// <summary>
		/// Applies the configured colours only when forced or when the configured background
		/// differs from the current one; the windings strip ends up gray.
		/// </summary>
		private void SetColors(bool force)
		{
			if (force || (_config.ColorBackground.Value != this.BackColor))
			{
				BackColor =
				pnlWindings.BackColor = _config.ColorBackground.Value;
				transformerWindings.BackColor = _config.ColorPanel.Value;
                pnlWindings.BackColor = Color.Gray;
			}
		}
		/// <summary>
		/// Disposes the designer component container before the base form.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
				if (components != null)
					components.Dispose();

			base.Dispose( disposing );
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Designer layout for a 320x240 full-screen form: title bar at the top, the windings view
		/// below it, the candidate strip pnlWindings inside pnlWindings0, and the command buttons
		/// along the bottom.
		/// </summary>
		private void InitializeComponent()
		{
			this.pnlWindings = new System.Windows.Forms.Panel();
			this.pnlWindings0 = new System.Windows.Forms.Panel();
			this.pnlCmdButtons = new System.Windows.Forms.Panel();
			this.btnNew = new CmdButton();
			this.btnLoad = new CmdButton();
			this.btnInfo = new CmdButton();
			this.btnSaveTemplate = new CmdButton();
			this.btnCancel = new CmdButton();
			this.btnFinish = new CmdButton();
			this.pnlTitle = new System.Windows.Forms.Panel();
			this.lblTitle = new System.Windows.Forms.Label();
			this.transformerWindings = new TransformerWindings();
			this.pnlWindings0.SuspendLayout();
			this.pnlCmdButtons.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.btnNew)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.btnLoad)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.btnInfo)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.btnSaveTemplate)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.btnCancel)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.btnFinish)).BeginInit();
			this.pnlTitle.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlWindings
			// 
			this.pnlWindings.BackColor = System.Drawing.Color.White;
			this.pnlWindings.Location = new System.Drawing.Point(1, 2);
			this.pnlWindings.Name = "pnlWindings";
			this.pnlWindings.Size = new System.Drawing.Size(316, 40);
			// 
			// pnlWindings0
			// 
			this.pnlWindings0.Controls.Add(this.pnlWindings);
			this.pnlWindings0.Location = new System.Drawing.Point(1, 151);
			this.pnlWindings0.Name = "pnlWindings0";
			this.pnlWindings0.Size = new System.Drawing.Size(318, 44);
			// 
			// pnlCmdButtons
			// 
			this.pnlCmdButtons.BackColor = System.Drawing.SystemColors.AppWorkspace;
			this.pnlCmdButtons.Controls.Add(this.btnNew);
			this.pnlCmdButtons.Controls.Add(this.btnLoad);
			this.pnlCmdButtons.Controls.Add(this.btnInfo);
			this.pnlCmdButtons.Controls.Add(this.btnSaveTemplate);
			this.pnlCmdButtons.Controls.Add(this.btnCancel);
			this.pnlCmdButtons.Controls.Add(this.btnFinish);
			this.pnlCmdButtons.Location = new System.Drawing.Point(0, 209);
			this.pnlCmdButtons.Name = "pnlCmdButtons";
			this.pnlCmdButtons.Size = new System.Drawing.Size(320, 31);
			// 
			// btnNew
			// 
			this.btnNew.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.btnNew.Location = new System.Drawing.Point(6, 2);
			this.btnNew.Name = "btnNew";
			this.btnNew.Size = new System.Drawing.Size(59, 27);
			this.btnNew.TabIndex = 0;
			this.btnNew.Text = "New";
			this.btnNew.Click += new System.EventHandler(this.btnNew_Click);
			// 
			// btnLoad
			// 
			this.btnLoad.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.btnLoad.Location = new System.Drawing.Point(71, 2);
			this.btnLoad.Name = "btnLoad";
			this.btnLoad.Size = new System.Drawing.Size(59, 27);
			this.btnLoad.TabIndex = 2;
			this.btnLoad.Text = "Load";
			this.btnLoad.Click += new System.EventHandler(this.btnLoad_Click);
			// 
			// btnInfo
			// 
			this.btnInfo.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.btnInfo.Location = new System.Drawing.Point(196, 2);
			this.btnInfo.Name = "btnInfo";
			this.btnInfo.Size = new System.Drawing.Size(59, 27);
			this.btnInfo.TabIndex = 4;
			this.btnInfo.Text = "Info";
			this.btnInfo.Click += new System.EventHandler(this.btnInfo_Click);
			// 
			// btnSaveTemplate
			// 
			this.btnSaveTemplate.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.btnSaveTemplate.Location = new System.Drawing.Point(131, 2);
			this.btnSaveTemplate.Name = "btnSaveTemplate";
			this.btnSaveTemplate.Size = new System.Drawing.Size(59, 27);
			this.btnSaveTemplate.TabIndex = 3;
			this.btnSaveTemplate.Text = "Template";
			this.btnSaveTemplate.Visible = false;
			this.btnSaveTemplate.Click += new System.EventHandler(this.btnSaveTemplate_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.btnCancel.Location = new System.Drawing.Point(46, 2);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(59, 27);
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Text = "New";
			this.btnCancel.Visible = false;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnFinish
			// 
			this.btnFinish.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.btnFinish.Location = new System.Drawing.Point(261, 2);
			this.btnFinish.Name = "btnFinish";
			this.btnFinish.Size = new System.Drawing.Size(56, 27);
			this.btnFinish.TabIndex = 5;
			this.btnFinish.Text = "Go";
			this.btnFinish.Click += new System.EventHandler(this.btnFinish_Click);
			// 
			// pnlTitle
			// 
			this.pnlTitle.BackColor = System.Drawing.Color.Blue;
			this.pnlTitle.Controls.Add(this.lblTitle);
			this.pnlTitle.Location = new System.Drawing.Point(1, 1);
			this.pnlTitle.Name = "pnlTitle";
			this.pnlTitle.Size = new System.Drawing.Size(318, 21);
			// 
			// lblTitle
			// 
			this.lblTitle.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
			this.lblTitle.ForeColor = System.Drawing.Color.White;
			this.lblTitle.Location = new System.Drawing.Point(5, 1);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(301, 19);
			this.lblTitle.Text = "Transformer Setup";
			// 
			// transformerWindings
			// 
			this.transformerWindings.Location = new System.Drawing.Point(0, 26);
			this.transformerWindings.Name = "transformerWindings";
			this.transformerWindings.Size = new System.Drawing.Size(320, 115);
			this.transformerWindings.TabIndex = 0;
			this.transformerWindings.Validated += new System.EventHandler(this.transformerWindings_Validated);
			// 
			// AddTransformer
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(320, 240);
			this.Controls.Add(this.pnlTitle);
			this.Controls.Add(this.pnlCmdButtons);
			this.Controls.Add(this.pnlWindings0);
			this.Controls.Add(this.transformerWindings);
			this.FullScreen = true;
			this.Name = "AddTransformer";
			this.Text = "AddTransformator";
			this.pnlWindings0.ResumeLayout(false);
			this.pnlCmdButtons.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.btnNew)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.btnLoad)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.btnInfo)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.btnSaveTemplate)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.btnCancel)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.btnFinish)).EndInit();
			this.pnlTitle.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Copies the profile name and the first vector group into the view; a second vector group
		/// fills the tertiary slot and ticks chkTertiary. Any exception, such as a null profile or
		/// an empty VectorGroups array, clears both the adapter and the view and blanks the name.
		/// The title and a repaint follow in either case.
		/// </summary>
		void LoadTransformer(DataAdapterMeasurement ActTrafo)
		{
			try 
			{
				Peldetix.DataAdapter.TrafoProfilStructure.ProfilesRow profileRow =  ActTrafo.Profil;
				ProfilName = profileRow.Name;

				transformerWindings.wSPrim.Winding  = ActTrafo.VectorGroups[0].WindingCombi.TypPrim;
				// Whether taps can be edited follows the loaded primary winding type.
				transformerWindings.TapsAllowed  = transformerWindings.wSPrim.Winding.TapsAllowed;
				transformerWindings.wSSec.Winding  = ActTrafo.VectorGroups[0].WindingCombi.TypSec;
				transformerWindings.vectorSymbolSec.Vector =  ActTrafo.VectorGroups[0].Kennzahl;
				if (ActTrafo.VectorGroups.Length > 1)
				{
					transformerWindings.wSTer.Winding  = ActTrafo.VectorGroups[1].WindingCombi.TypSec;
					transformerWindings.vectorSymbolTer.Vector =  ActTrafo.VectorGroups[1].Kennzahl;
					transformerWindings.chkTertiary.Checked = true;
				}
				else
				{
					transformerWindings.wSTer.Winding  = null;
					transformerWindings.vectorSymbolTer.Vector =  null;
					transformerWindings.chkTertiary.Checked = false;
				}
				transformerWindings.SetWindings(ActTrafo);


			}
			catch (Exception) {ActTrafo.ClearAll();transformerWindings.ClearAll(); ProfilName = String.Empty;}
			UpdateTitle();
			this.Refresh();
		}

		/// <summary>
		/// Counts measurement combinations: primary taps times secondary taps, plus primary times
		/// tertiary taps only when tertiary taps are checked. Example: 17 primary, 3 secondary and
		/// 3 checked tertiary taps give 51 + 51 = 102, well under the 500 limit in btnFinish_Click.
		/// </summary>
		private int CalcTotalResults()
		{
			int TapResult1 = transformerWindings.TapsPrimary.TapCount * transformerWindings.TapsSecondary.TapCount;
			int TapResult2 = transformerWindings.TapsPrimary.TapCount * (transformerWindings.chkTapsTert.Checked ? transformerWindings.TapsTertiary.TapCount : 0);
			return TapResult1 + TapResult2;
		}
		/// <summary>
		/// When called from another thread it re-enters itself on the UI thread through Invoke; any
		/// exception from Invoke or Close is ignored.
		/// </summary>
		public void Cancel()
		{
			try
			{
                if (this.InvokeRequired)
                    this.Invoke(new delCancel(Cancel));
                else
                {
                    this.DialogResult = DialogResult.Cancel;
                    Close();
                }
            }
			catch
			{}
		}
		/// <summary>
		/// Shows the current transformer as an editable copy: after loading and validating, a
		/// non-empty name gets a trailing "*" (e.g. "T1" becomes "T1*") unless it already ends in
		/// "***". Editing is then enabled whether or not a profile exists, which also turns
		/// ShowOnly off, so Go checks the tap limit.
		/// </summary>
		public DialogResult CopyActualTransformer() 
		{
			LoadTransformer(Transformer);
			EnableControls(Transformer.Profil == null);
			// Sets the enabled state of Finish, Info and Template from the loaded windings and
			// vectors.
			transformerWindings_Validated(null, null);
			if ((ProfilName.Length > 0)&&(!ProfilName.EndsWith("***", StringComparison.OrdinalIgnoreCase)))
			{
				ProfilName += "*";
			}
			EnableControls(true);
			TransformerChanged = true;
			UpdateTitle();
			// Starts with the primary slot selected, so the strip shows the primary candidates.
			transfomerView_MouseDown(transformerWindings.wSPrim, null);
            if (_config.SimpleMode)
            {
                transformerWindings.chkTertiary.Visible = false;
            }
			UpdateTitle();
			return ShowDialog()	;
		}

		/// <summary>
		/// The parameter hides the ShowOnly property. When true, the current transformer is shown
		/// and can be edited only if it has no profile; otherwise the view starts empty with taps
		/// off and Finish disabled.
		/// </summary>
		public DialogResult NewTransformer(Boolean ShowOnly)
		{
			if (ShowOnly){
				LoadTransformer(Transformer);
				// A loaded profile puts the form into read-only mode; with no profile, editing is
				// enabled.
				EnableControls(Transformer.Profil == null);
				transformerWindings_Validated(null, null);
			}
			else{
				transformerWindings.ClearAll();
				EnableControls(true);
				transformerWindings.TapsAllowed = false;
				btnFinish.Enabled = false;
			}
			transfomerView_MouseDown(transformerWindings.wSPrim, null);
            if (_config.SimpleMode)
            {
                transformerWindings.chkTertiary.Visible = false;
            }
			UpdateTitle();
			return ShowDialog();
		}

		/// <summary>
		/// Opens the dialog for an unnamed, empty transformer with the test voltage set to Auto,
		/// then runs validation so the buttons match the empty state.
		/// </summary>
		public DialogResult NewClearTransformer()
		{
			ProfilName = string.Empty;
			transformerWindings.ClearAll();
			EnableControls(true);
			transformerWindings.TapsAllowed = false;
			transformerWindings.TestVoltage.Voltage = VoltageType.Voltage_Auto;
			transformerWindings_Validated(null, null);
			transfomerView_MouseDown(transformerWindings.wSPrim, null);
            if (_config.SimpleMode)
            {
                transformerWindings.chkTertiary.Visible = false;
            }
			UpdateTitle();
			// Moves focus away from the windings view, so no windings control starts out focused.
			pnlCmdButtons.Focus();
			return ShowDialog();
		}		

		#region Drawing Types with Symbols
		/// <summary>
		/// Left edge that centres Count buttons of the given width with SymbolButtonsdX gaps.
		/// Example with the designer width 318: six buttons 47 wide give (318 - 282 - 10) / 2 = 13.
		/// </summary>
		private int CalcPosX0(int width, int Count)
		{
			return (pnlWindings0.Size.Width - Count * width - (Count - 1) * SymbolButtonsdX) / 2;
		}
		/// <summary>
		/// Creates a clickable winding candidate at PosX, or skips a null entry; PosX advances
		/// either way, so null entries leave gaps that keep the parallel lists aligned.
		/// </summary>
		private  void AddWinding(strWinding Winding, DataAdapter.DataAdapter.WS WindingType, int width, ref int PosX)
		{
			if (Winding != null)
			{
				WindingSymbol NewSymbol = new WindingSymbol();
				NewSymbol.WindingType = WindingType;
				NewSymbol.Winding = Winding;
				NewSymbol.MouseDown += new MouseEventHandler(this.windingSymbol_MouseDown);
				NewSymbol.Size = new Size (width, SymbolButtonsHeight);
				NewSymbol.Location = new Point(PosX,SymbolButtonsY0);
				NewSymbol.Font = this.SymbolVectorFont6;
				NewSymbol.Name = Winding.PrimText;
				this.pnlWindings.Controls.Add(NewSymbol);
				NewSymbol.BackColor = this.pnlWindings.BackColor;
			}
			PosX = PosX + (width + SymbolButtonsdX); 
		}
		/// <summary>
		/// Candidate for one vector group; the smaller font is used only below 30 pixels, which
		/// here means SymbolButtonsWidth13.
		/// </summary>
		private VectorSymbol AddVector(VectorGroups Vector, int width, ref int PosX)
		{
			VectorSymbol NewSymbol = new VectorSymbol();
			NewSymbol.Vector = Vector;
			NewSymbol.MouseDown += new MouseEventHandler(this.vectorSymbol_MouseDown);
			NewSymbol.Size = new Size (width, SymbolButtonsHeight);
			NewSymbol.Location = new Point(PosX,SymbolButtonsY0);
			NewSymbol.Name = Vector.Bez;
			NewSymbol.Font = width<30 ? this.SymbolVectorFont13 : this.SymbolVectorFont6;
			NewSymbol.BackColor = pnlWindings.BackColor;
			this.pnlWindings.Controls.Add(NewSymbol);
			PosX = PosX + (NewSymbol.Size.Width + SymbolButtonsdX); 
			return NewSymbol;
		}
		/// <summary>
		/// Candidate for one test voltage; like the other Add methods it advances PosX by its width
		/// plus the gap.
		/// </summary>
		private TestVoltageSymbol AddVoltage(VoltageType Voltage, int width, ref int PosX)
		{
			TestVoltageSymbol NewSymbol = new TestVoltageSymbol();
			NewSymbol.Voltage = Voltage;
			NewSymbol.MouseDown += new MouseEventHandler(this.testVoltageSymbol_MouseDown);
			NewSymbol.Size = new Size (width, SymbolButtonsHeight);
			NewSymbol.Location = new Point(PosX,SymbolButtonsY0);
			NewSymbol.Font = this.SymbolVectorFontVolt;
			this.pnlWindings.Controls.Add(NewSymbol);
			PosX = PosX + (NewSymbol.Size.Width + SymbolButtonsdX); 
			return NewSymbol;
		}
		#endregion
		/// <summary>
		/// Returns the cached list when present. Otherwise it collects distinct primaries from
		/// AllCombies by comparing each entry's primary by reference with the one before, which
		/// relies on combinations with the same primary being next to each other; Combi_Qmqm is
		/// skipped unless the device enables winding detection.
		/// </summary>
		strWinding[] GetPrimWindings()
		{
			if (PrimWindings != null)
			{
				return PrimWindings;
			}

			// Scratch buffer of 20 entries, copied into an array of exactly cnt entries below.
			strWinding[] TempResult = new strWinding[20];
			
			strWindingCombi LastCombi = strWindingCombi.Combi_3P3p;
			int cnt = 0;
			foreach (strWindingCombi WindingCombi in strWindingCombi.AllCombies)
			{
				if ((object)WindingCombi.TypPrim != (object)LastCombi.TypPrim)
				{
					if (this._Dev.EnableWindingDetection || (object)WindingCombi != (object)strWindingCombi.Combi_Qmqm)
					{
						TempResult[cnt] = WindingCombi.TypPrim;
						cnt++;
					}
				}
				LastCombi = WindingCombi;
			}

			PrimWindings = new strWinding[cnt];
			for (int i = 0; i < cnt; i++)
			{
				PrimWindings[i] = TempResult[i];
			}
			return PrimWindings;
		}
		/// <summary>
		/// Rebuilds the strip for the selected slot. For the primary slot, the width depends on the
		/// count: fewer than 6 gives 47, 6 to 8 gives 38, otherwise 32, so nine primaries get
		/// 32-pixel buttons.
		/// </summary>
		void SetWindingChoose(WindingSymbol Symbol)	//Choose Prim Windings
		{
			foreach (System.Windows.Forms.Control wind in pnlWindings.Controls)
			{
				wind.Dispose();
			}
			// Clearing the collection leaves the strip empty before new candidates are added.
			pnlWindings.Controls.Clear();
			// Width of the each Symbols
			int width = SymbolButtonsWidth6;
			// The first entry must be a primary winding
			if (Symbol.WindingType == DataAdapter.DataAdapter.WS.Primary)
			{
				int count = GetPrimWindings().Length;
				// Width of the each Symbols
				if (count <6)
					width = SymbolButtonsWidth6;
				else
					if (count < 9)
					width = SymbolButtonsWidth7;
				else
					width = SymbolButtonsWidth9;

				int PosXPrim = this.CalcPosX0(width, count);
				foreach (strWinding W in GetPrimWindings())
				{
					AddWinding(W,Symbol.WindingType, width, ref PosXPrim);
				}
				return;
			}
			// For each index, the first combination in AllCombies that pairs the current primary
			// with SecWindings[i], SecWindingsCP[i] or SecWindingsS[i] puts that entry into its
			// matching temp array. ResultWindings ends up as the array that matched last, so only
			// one of the three lists is shown.
			int cnt = SecWindings.Length;
			strWinding[] TempWindings = new strWinding[cnt];
			strWinding[] TempWindings2 = new strWinding[cnt];
			strWinding[] TempWindings3 = new strWinding[cnt];
			strWinding[] ResultWindings = TempWindings;
			for (int i = 0 ;i < cnt; i++)
			{
				TempWindings[i]  = null ;
				foreach (strWindingCombi combi in strWindingCombi.AllCombies)
				{
						if ((combi.TypPrim.Equals(transformerWindings.wSPrim.Winding))&&((combi.TypSec.Equals(SecWindings[i]))))
						{
							TempWindings[i]  = SecWindings[i];
							ResultWindings = TempWindings;
							break;
						}
						if ((combi.TypPrim.Equals(transformerWindings.wSPrim.Winding))&&((combi.TypSec.Equals(SecWindingsCP[i]))))
						{
							TempWindings2[i]  = SecWindingsCP[i];
							ResultWindings = TempWindings2;
							break;
						}
						if ((combi.TypPrim.Equals(transformerWindings.wSPrim.Winding))&&((combi.TypSec.Equals(SecWindingsS[i]))))
						{
							TempWindings3[i]  = SecWindingsS[i];
							ResultWindings = TempWindings3;
							break;
						}
				}
			}
			// SecWindings has seven entries, so this picks SymbolButtonsWidth7.
			width = (cnt>6) ?SymbolButtonsWidth7:SymbolButtonsWidth6;
			int PosX = this.CalcPosX0(width, cnt);
			foreach (strWinding W in ResultWindings)
			{
				AddWinding(W,Symbol.WindingType, width, ref PosX);
			}
		}
		/// <summary>
		/// Pairs the primary winding with the tertiary winding when the tertiary vector slot is
		/// given, otherwise with the secondary winding; every caller wraps it in try/catch.
		/// </summary>
		strWindingCombi GetCombi(VectorSymbol Vector)
		{
			strWinding wSec;
			if (Vector == this.transformerWindings.vectorSymbolTer)
			{
				wSec = transformerWindings.wSTer.Winding;
			}
			else
			{ 
				wSec = transformerWindings.wSSec.Winding;
			}
			return ProfilTypes.GetWindingCombination (transformerWindings.wSPrim.Winding, wSec);
		}
		/// <summary>
		/// Offers the vector groups valid for the slot's winding pair, in narrow 22-pixel buttons
		/// when the primary is the 3P type. A pair with only one group assigns it straight away; if
		/// no combination is found, the strip stays empty.
		/// </summary>
		void SetVectorChoose(VectorSymbol Vector)	//Choose Vector Group
		{
			this.pnlWindings.Controls.Clear();
			try
			{
				strWindingCombi M = GetCombi(Vector);
				int width = SymbolButtonsWidth7;
				if (M.TypPrim.Equals(strWinding.Winding_3P))
					width = SymbolButtonsWidth13;
				int PosX = this.CalcPosX0(width, M.VG.Length);
				foreach (VectorGroups v in M.VG)
				{
					AddVector(v, width, ref PosX);
				}
				if (M.VG.Length == 1)
					Vector.Vector = M.VG[0];
			}
			catch {}
		}
		/// <summary>
		/// Only Auto is offered: one 55-pixel button, centred at (318 - 55) / 2 = 131 with the
		/// designer width.
		/// </summary>
		void SetVoltageChoose()	//Choose Voltages 
		{
			this.pnlWindings.Controls.Clear();
			try
			{
                IList<VoltageType> volts = new VoltageType[] { VoltageType.Voltage_Auto };
				int width = SymbolButtonsWidth4;
				int PosX = this.CalcPosX0(width, volts.Count);
				foreach (VoltageType v in volts)
				{
					AddVoltage(v, width, ref PosX);
				}
			}
			catch {}
		}
		/// <summary>
		/// Returns true when the slot's vector belongs to the current winding pair; an exception,
		/// such as an unknown pair, counts as not belonging. With AllowChange it repairs the slot:
		/// Ukn is preferred and reported as true, otherwise the first group is set and false is
		/// still returned.
		/// </summary>
		bool CheckVector(VectorSymbol Vector, bool AllowChange)
		{
			strWindingCombi M1;
			try {
				M1 = GetCombi(Vector);
				if (Vector.Vector.isMemberOf(M1.VG)){
					return true;
				}
			} catch{}
			if (AllowChange)
			{
				try {
					strWindingCombi M = GetCombi(Vector);
					if (VectorGroups.Ukn.isMemberOf(M.VG))
					{
						transformerWindings.SetVector(VectorGroups.Ukn, Vector);
						return true;
					}
					transformerWindings.SetVector(M.VG[0], Vector);
				}
				catch{}
			}
			return false;
		}

		/// <summary>
		/// Resets the voltage slot to Auto whatever the arguments are, and reports false.
		/// </summary>
		bool CheckVoltage(TestVoltageSymbol Volt , bool AllowChange)
		{
			
			Volt.Voltage = VoltageType.Voltage_Auto;
			return false;
		}

		/// <summary>
		/// True when exactly one entry in AllCombies has the current primary winding, compared by
		/// reference, so the secondary and tertiary windings follow from the primary.
		/// </summary>
		private bool IsOneOneCombi
		{
			get
			{
				int count = 0;
				foreach (strWindingCombi combi in strWindingCombi.AllCombies)
				{
					if ((object)combi.TypPrim == (object)transformerWindings.wSPrim.Winding)
					{
						count++;
					}
				}
				return count == 1;
			}
		}

		/// <summary>
		/// Moves the selection on after a click. With a single combination: primary winding goes to
		/// the secondary vector, and the secondary vector goes to the tertiary vector if tertiary
		/// is ticked. Otherwise: primary goes to the secondary winding, secondary to the secondary
		/// vector, tertiary to the tertiary vector, and the secondary vector goes to the tertiary
		/// winding when tertiary is ticked.
		/// </summary>
		void AutoJumpWindingVector(Object symbol)
		{
			Type type = symbol.GetType();
			bool CurrentIsWinding = type == typeof(WindingSymbol);
			if (IsOneOneCombi)
			{
				if (CurrentIsWinding && (SelectedWinding.WindingType == DataAdapter.DataAdapter.WS.Primary))
				{
					this.transfomerView_MouseDown(transformerWindings.vectorSymbolSec, null);
				}

				if (!CurrentIsWinding && (SelectedVector == this.transformerWindings.vectorSymbolSec) && (this.transformerWindings.chkTertiary.Checked))
				{
					this.transfomerView_MouseDown(transformerWindings.vectorSymbolTer, null);
					return;
				}
			}
			else
			{
				if (CurrentIsWinding)
					switch (SelectedWinding.WindingType)
					{
						case DataAdapter.DataAdapter.WS.Primary :
							this.transfomerView_MouseDown(transformerWindings.wSSec, null);
							break;

						case DataAdapter.DataAdapter.WS.Secondary :
							this.transfomerView_MouseDown(transformerWindings.vectorSymbolSec, null);
							break;
						case DataAdapter.DataAdapter.WS.Tertiary :
							this.transfomerView_MouseDown(transformerWindings.vectorSymbolTer, null);
							break;
					}
				else
				{
					if ((SelectedVector == this.transformerWindings.vectorSymbolSec) && (this.transformerWindings.chkTertiary.Checked))
					{
						this.transfomerView_MouseDown(transformerWindings.wSTer, null);
					}
				}
			}

		}
        private bool _DisplayInitialized = false;

        /// <summary>
        /// The board display is set up once per form instance, on the first paint.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (!_DisplayInitialized)
            {
                ActualBoard.GetBoard.InitializeDisplay();
                _DisplayInitialized = true;
            }
        }
		#region Event Handlers

		/// <summary>
		/// Writes the clicked voltage into the selected voltage slot.
		/// </summary>
		void testVoltageSymbol_MouseDown(object sender, MouseEventArgs e)
		{
			TestVoltageSymbol Symbol = (TestVoltageSymbol)sender;
			this.transformerWindings.SetVoltage(Symbol.Voltage, SelectedVoltage);
		}
		/// <summary>
		/// Writes the clicked vector into the selected vector slot, then moves to the next slot.
		/// </summary>
		void vectorSymbol_MouseDown(object sender, MouseEventArgs e) 
		{
			VectorSymbol Symbol = (VectorSymbol)sender;
			this.transformerWindings.SetVector(Symbol.Vector, SelectedVector);
			AutoJumpWindingVector(sender);
		}
		/// <summary>
		/// Writes the chosen winding into the selected slot. A new primary is copied into the
		/// secondary and tertiary slots when only one combination exists for it. Then the secondary
		/// and tertiary are cleared if they no longer form a combination with the primary, and
		/// vectors and voltage are repaired. The jump to the next slot happens only for real
		/// clicks, which carry a non-null e.
		/// </summary>
		void windingSymbol_MouseDown(object sender, MouseEventArgs e)
		{
			WindingSymbol W = (WindingSymbol)sender;
			transformerWindings.SetWinding(W.Winding, SelectedWinding);
			if (this.SelectedWinding.WindingType == DataAdapter.DataAdapter.WS.Primary)
			{
				if (this.IsOneOneCombi)
				{
					transformerWindings.SetWinding(SelectedWinding.Winding, DataAdapter.DataAdapter.WS.Secondary);
					transformerWindings.SetWinding(SelectedWinding.Winding, DataAdapter.DataAdapter.WS.Tertiary);
				}
				// Search for Valid Winding Combination for Secondary
				try { ProfilTypes.GetWindingCombination (this.transformerWindings.wSPrim.Winding.PrimId, this.transformerWindings.wSSec.Winding.SecId); }
				catch { transformerWindings.SetWinding(null, DataAdapter.DataAdapter.WS.Secondary); }
			}
			// Search for Valid Winding Combination for Tertiary
			try
			{
				if (this.transformerWindings.chkTertiary.Checked && (this.transformerWindings.wSTer != null))
					ProfilTypes.GetWindingCombination (this.transformerWindings.wSPrim.Winding.PrimId, this.transformerWindings.wSTer.Winding.SecId); 
			}
			catch { transformerWindings.SetWinding(null, DataAdapter.DataAdapter.WS.Tertiary);}
			
			// Repairs both vector slots so they hold a group that is valid for the windings that
			// may have just changed.
			this.CheckVector(this.transformerWindings.vectorSymbolSec, true);
			this.CheckVector(this.transformerWindings.vectorSymbolTer, true);
			this.CheckVoltage(this.transformerWindings.TestVoltage, true);			
			if (e != null)
				AutoJumpWindingVector(sender);
		}

		/// <summary>
		/// Ticking tertiary selects its winding slot and revalidates it as if it had just been
		/// chosen; unticking returns to the primary slot.
		/// </summary>
		private void chkTertiary_Changed(Object o, EventArgs e)
		{
			if (this.transformerWindings.chkTertiary.Checked)
			{
				transfomerView_MouseDown(this.transformerWindings.wSTer, null);
				this.windingSymbol_MouseDown(this.transformerWindings.wSTer, null);
			}
			else
				transfomerView_MouseDown(this.transformerWindings.wSPrim, null);
		}

		/// <summary>
		/// Clears every slot's highlight, then matches the sender's exact runtime type to show the
		/// right candidates and remember the slot. The event arguments are not read, so internal
		/// callers pass null.
		/// </summary>
		void transfomerView_MouseDown(object sender, MouseEventArgs e)
		{
			transformerWindings.wSPrim.Selected = false ;
			transformerWindings.wSSec.Selected = false ;
			transformerWindings.wSTer.Selected = false ;
			transformerWindings.vectorSymbolSec.Selected = false ;
			transformerWindings.vectorSymbolTer.Selected = false ;
			transformerWindings.TestVoltage.Selected = false ;

			if (sender.GetType() == typeof(WindingSymbol))
			{
				WindingSymbol Symbol = (WindingSymbol)sender;
				this.SetWindingChoose(Symbol);
				Symbol.Selected = true;
				this.SelectedWinding = Symbol;
				return;
			}
			
			if (sender.GetType() == typeof(VectorSymbol))
			{
				VectorSymbol Symbol = (VectorSymbol)sender;
				this.SetVectorChoose(Symbol);
				Symbol.Selected = true;
				this.SelectedVector = Symbol;
				return;
			}
			
			if (sender.GetType() == typeof(TestVoltageSymbol))
			{
				TestVoltageSymbol Symbol = (TestVoltageSymbol)sender;
				this.SetVoltageChoose();
				Symbol.Selected = true;
				this.SelectedVoltage = Symbol;
				return;
			}
			

		}
		/// <summary>
		/// In show-only mode it closes with OK only if the transformer changed. Otherwise it
		/// refuses more than 500 tap combinations, e.g. 501 shows the error and keeps the dialog
		/// open, while 500 returns OK.
		/// </summary>
		void btnFinish_Click(object sender, System.EventArgs e)
		{
			if (ShowOnly)
			{
				if (TransformerChanged)
				{
					this.DialogResult = DialogResult.OK;
				}
				else
				{
					this.DialogResult = DialogResult.Cancel;
				}
				Close();
				return;
			}
			int TotalResults = CalcTotalResults();
			if  (TotalResults>500)
			{
				MessageBox2.Show(MainRes.Status_Error, string.Format(MainRes.AddTapsError_Limitation500, TotalResults, 500), MessageBoxButtons.OK);
				return;
			}
			this.DialogResult = DialogResult.OK;
		}
		void btnCancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			Close();
		}

		/// <summary>
		/// Each later check overwrites the earlier result: a primary alone gives true, a secondary
		/// makes the secondary vector check decide, and a ticked tertiary makes the tertiary check
		/// decide. So a valid secondary with an invalid tertiary vector disables Finish, Info and
		/// Template.
		/// </summary>
		void transformerWindings_Validated(object sender, EventArgs e)
		{
		  bool checkValue = false;
		  if (transformerWindings.wSPrim.Winding != null )
		  {
			checkValue = true;
		  }
			
		  if (transformerWindings.wSSec.Winding != null )
		  {
			checkValue = this.CheckVector(transformerWindings.vectorSymbolSec, false);
		  }

		  if (transformerWindings.chkTertiary.Checked )
		  {
			 checkValue = this.CheckVector(transformerWindings.vectorSymbolTer, false);
		  }
			
		  btnSaveTemplate.Enabled = btnInfo.Enabled = btnFinish.Enabled = checkValue;
		  transformerWindings.TapsAllowed = ((transformerWindings.wSPrim.Winding != null) && (transformerWindings.wSPrim.Winding.TapsAllowed));
		}

		/// <summary>
		/// Setting DialogResult closes the modal dialog with the Info code.
		/// </summary>
		private void btnInfo_Click(object sender, EventArgs e)
		{
		  this.DialogResult = AddTransformer.DialogResultGoInfo;
		}

		/// <summary>
		/// Setting DialogResult closes the modal dialog with the template code.
		/// </summary>
		private void btnSaveTemplate_Click(object sender, EventArgs e)
		{
		  this.DialogResult = AddTransformer.DialogResultTempInfo;
		}
		/// <summary>
		/// Shows or hides the candidate strip and enables the tap checkboxes together; the tertiary
		/// checkbox stays hidden in simple mode, and ShowOnly is set to the opposite of the editing
		/// state.
		/// </summary>
		void EnableControls(Boolean en)
		{
			 pnlWindings0.Visible = transformerWindings.chkTapsPrim.Enabled = transformerWindings.chkTapsSec.Enabled = transformerWindings.chkTapsTert.Enabled = en;
             transformerWindings.chkTertiary.Visible = en & !_config.SimpleMode;
			 this.ShowOnly = !en;
		}
		#endregion

		/// <summary>
		/// Clones the current transformer and marks its name and serial info with a trailing "*"
		/// when they are not empty, then switches to editing.
		/// </summary>
		private void btnNew_Click(object sender, EventArgs e)
		{
			Transformer.InitializeClone();
			if (Transformer.Profil.Name.Length>0)
			{
				Transformer.Profil.Name += "*";
			}
			if (Transformer.Profil.AddInfoTrafoSN.Length>0)
			{
				Transformer.Profil.AddInfoTrafoSN += "*";
			}
			EnableControls(true);
			TransformerChanged = true;
			UpdateTitle();
		}

		/// <summary>
		/// Lets the user pick a stored transformer, loads it into the archive, and clones it when
		/// the selection dialog returns result 21; the view is then reloaded in read-only mode.
		/// </summary>
		private void btnLoad_Click(object sender, EventArgs e)
		{
			TransformerFast M = null;
			var result = SelectTrafo.GetTransformer( ref M);
			if (result == DialogResult.Cancel) return;	//Load was Canceld
		
			Archive.LoadTransformer(M);
			if (result == (DialogResult)21)
			{
				Archive.CloneActualTransformer();
			}
			LoadTransformer(Transformer);
			TransformerChanged = true;
            EnableControls(false);
		}
		/// <summary>
		/// Signature used by Cancel to re-invoke itself on the UI thread.
		/// </summary>
		delegate void delCancel();
	}
}
