/*
 * Shows one transformer's nameplate info and its stored measurement results in a full-screen
 * dialog, with a left shortcut bar that switches between content panels. The constructor builds
 * the bar, nests the info, settings and results controls in their container panels and wires the
 * events. ShowDialog loads the profile into those controls and checks the profile in, then shows
 * the form. After the form closes, it either saves or rejects any profile changes. Choosing a
 * shortcut calls ShowControl, events from the results control enable Result and Print, and
 * dragging inside the content panel scrolls it.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Design;
using Peldetix.Library.CE.Forms;
using Peldetix.DataAdapter;
using Resco.Controls.OutlookControls;
using Peldetix.Library.CE.Controls;
using System.Drawing;
using static Peldetix.DataAdapter.TrafoProfilStructure;
using Peldetix.Firmware.Capo.DataAdapters;
using Peldetix.Firmware.Capo.MeasurementData;
using Peldetix.Firmware.Drivers.Prt;
using Peldetix.Firmware.MeasurementData.CAPO;
using Peldetix.Firmware.Res;

namespace Peldetix.Firmware.TR.MeasurementData
{
	using Control = System.Windows.Forms.Control;
	using Shortcut = Resco.Controls.OutlookControls.Shortcut;

	/// <summary>
	/// Subclasses can override the OK, Edit and Print handlers and the IsEditor, AllowEdit,
	/// AllowClone and AllowNew properties.
	/// </summary>
	class BaseTransformerView : ExtendedForm
	{
		#region Components

		private System.ComponentModel.IContainer components;
		protected System.Windows.Forms.Panel pnlContent;
		private Button btnOK;
        protected TransformerViewContent trafoConfig;
        protected TransformerViewContent trafoSettings;
        protected TransformerViewContent trafoAddInfo;
		protected TransformerViewContent trafoResults;
		private Button btnEdit;
		private Panel pnlCmdButtons;
		private OutlookShortcutBar oscTrafoView;
		private Panel pnlTitel;
		private Label lblTitle;
		private Button btnPrint;
        private Button btnResult;
        private Label lblTitleR;
        private Button btnDiagram;
        private Button btnDelete;
        /// <summary>
        /// Compared by reference with DataAdapterMeasurement.GetInstance to tell an archived
        /// transformer from the current measurement.
        /// </summary>
        public Transformer CurrentTransformer;

		/// <summary>
		/// These three content controls exist from construction; the parameterized constructor
		/// places them into the containers' pnlContentTrafoSetup panels.
		/// </summary>
		protected TransformerViewAddInfo _cAddInfo = new TransformerViewAddInfo();
		protected TransformerViewSettings _cSettings = new TransformerViewSettings();
		protected TransformerViewResults _cResults = new TransformerViewResults();
        protected Config _config;
        /// <summary>
        /// True when CurrentTransformer is not the DataAdapterMeasurement.GetInstance object; it
        /// selects the archive title text and the results shortcut label.
        /// </summary>
        private bool boolArchive;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
            this.pnlContent = new System.Windows.Forms.Panel();
            this.trafoSettings = new TransformerViewContent();
            this.trafoAddInfo = new TransformerViewContent();
            this.trafoConfig = new TransformerViewContent();
            this.trafoResults = new TransformerViewContent();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnEdit = new System.Windows.Forms.Button();
            this.pnlCmdButtons = new System.Windows.Forms.Panel();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnDiagram = new System.Windows.Forms.Button();
            this.btnResult = new System.Windows.Forms.Button();
            this.btnPrint = new System.Windows.Forms.Button();
            this.oscTrafoView = new Resco.Controls.OutlookControls.OutlookShortcutBar();
            this.pnlTitel = new System.Windows.Forms.Panel();
            this.lblTitleR = new System.Windows.Forms.Label();
            this.lblTitle = new System.Windows.Forms.Label();
            this.pnlContent.SuspendLayout();
            this.pnlCmdButtons.SuspendLayout();
            this.pnlTitel.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlContent
            // 

            this.pnlContent.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlContent.AutoScroll = true;
            this.pnlContent.BackColor = System.Drawing.Color.Transparent;
            this.pnlContent.Controls.Add(this.trafoSettings);
            this.pnlContent.Controls.Add(this.trafoAddInfo);
            this.pnlContent.Controls.Add(this.trafoConfig);
            this.pnlContent.Controls.Add(this.trafoResults);
            this.pnlContent.Location = new System.Drawing.Point(62, 22);
            this.pnlContent.Name = "pnlContent";
            this.pnlContent.Size = new System.Drawing.Size(258, 186);
            // 
            // trafoSettings
            // 
            this.trafoSettings.Location = new System.Drawing.Point(0, 102);
            this.trafoSettings.Name = "trafoSettings";
            this.trafoSettings.Size = new System.Drawing.Size(238, 64);
            this.trafoSettings.TabIndex = 1;
            //
            // trafoAddInfo
            // 
            this.trafoAddInfo.Location = new System.Drawing.Point(0, 172);
            this.trafoAddInfo.Name = "trafoAddInfo";
            this.trafoAddInfo.Size = new System.Drawing.Size(238, 62);
            this.trafoAddInfo.TabIndex = 2;
            // 
            // trafoConfig
            // 
            this.trafoConfig.Location = new System.Drawing.Point(0, 3);
            this.trafoConfig.Name = "trafoConfig";
            this.trafoConfig.Size = new System.Drawing.Size(238, 62);
            this.trafoConfig.TabIndex = 0;
            // 
            // trafoResults
            // 
            this.trafoResults.Location = new System.Drawing.Point(0, 240);
            this.trafoResults.Name = "trafoResults";
            this.trafoResults.Size = new System.Drawing.Size(238, 66);
            this.trafoResults.TabIndex = 2;
            // 
            // btnOK
            // 
            this.btnOK.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            this.btnOK.Location = new System.Drawing.Point(262, 3);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(58, 25);
            this.btnOK.TabIndex = 4;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnEdit
            // 
            this.btnEdit.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            this.btnEdit.Location = new System.Drawing.Point(134, 3);
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Size = new System.Drawing.Size(58, 25);
            this.btnEdit.TabIndex = 14;
            this.btnEdit.Text = "Edit";
            this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
            // 
            // pnlCmdButtons
            // 
            this.pnlCmdButtons.Controls.Add(this.btnDelete);
            this.pnlCmdButtons.Controls.Add(this.btnDiagram);
            this.pnlCmdButtons.Controls.Add(this.btnResult);
            this.pnlCmdButtons.Controls.Add(this.btnPrint);
            this.pnlCmdButtons.Controls.Add(this.btnEdit);
            this.pnlCmdButtons.Controls.Add(this.btnOK);
            this.pnlCmdButtons.Location = new System.Drawing.Point(0, 209);
            this.pnlCmdButtons.Name = "pnlCmdButtons";
            this.pnlCmdButtons.Size = new System.Drawing.Size(320, 31);
            // 
            // btnDelete
            // 
            this.btnDelete.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            this.btnDelete.Location = new System.Drawing.Point(155, 3);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(58, 25);
            this.btnDelete.TabIndex = 18;
            this.btnDelete.Text = "Delete";
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnDiagram
            // 
            this.btnDiagram.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            this.btnDiagram.Location = new System.Drawing.Point(70, 3);
            this.btnDiagram.Name = "btnDiagram";
            this.btnDiagram.Size = new System.Drawing.Size(58, 25);
            this.btnDiagram.TabIndex = 17;
            this.btnDiagram.Text = "Diagram";
            this.btnDiagram.Click += new System.EventHandler(this.btnDiagram_Click);
            // 
            // btnResult
            // 
            this.btnResult.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            this.btnResult.Location = new System.Drawing.Point(4, 3);
            this.btnResult.Name = "btnResult";
            this.btnResult.Size = new System.Drawing.Size(58, 25);
            this.btnResult.TabIndex = 16;
            this.btnResult.Text = "Result";
            this.btnResult.Click += new System.EventHandler(this.btnResult_Click);
            // 
            // btnPrint
            // 
            this.btnPrint.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            this.btnPrint.Location = new System.Drawing.Point(198, 3);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new System.Drawing.Size(58, 25);
            this.btnPrint.TabIndex = 15;
            this.btnPrint.Text = "Print";
            this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
            // 
            // oscTrafoView
            // 
            this.oscTrafoView.GroupHeight = 30;
            this.oscTrafoView.GroupsBackColor = System.Drawing.Color.LawnGreen;
            this.oscTrafoView.GroupsFont = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.oscTrafoView.Location = new System.Drawing.Point(1, 23);
            this.oscTrafoView.Name = "oscTrafoView";
            this.oscTrafoView.SelGroupsBackColor = System.Drawing.Color.Blue;
            this.oscTrafoView.ShowGroups = false;
            this.oscTrafoView.Size = new System.Drawing.Size(61, 185);
            this.oscTrafoView.TabIndex = 2;
            this.oscTrafoView.Text = "Info";
            this.oscTrafoView.SelectedShortcutIndexChanged += new Resco.Controls.OutlookControls.SelectedIndexChangedEventHandler(oscTrafoView_SelectedShortcutIndexChanged);
            this.oscTrafoView.SelectedGroupIndexChanged += new Resco.Controls.OutlookControls.SelectedIndexChangedEventHandler(oscTrafoView_SelectedGroupIndexChanged);
            // 
            // pnlTitel
            // 
            this.pnlTitel.BackColor = System.Drawing.Color.Blue;
            this.pnlTitel.Controls.Add(this.lblTitleR);
            this.pnlTitel.Controls.Add(this.lblTitle);
            this.pnlTitel.Location = new System.Drawing.Point(1, 1);
            this.pnlTitel.Name = "pnlTitel";
            this.pnlTitel.Size = new System.Drawing.Size(318, 21);
            // 
            // lblTitleR
            // 
            this.lblTitleR.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.lblTitleR.ForeColor = System.Drawing.Color.White;
            this.lblTitleR.Location = new System.Drawing.Point(205, 2);
            this.lblTitleR.Name = "lblTitleR";
            this.lblTitleR.Size = new System.Drawing.Size(113, 19);
            this.lblTitleR.Text = "lblTitleR";
            this.lblTitleR.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblTitle
            // 
            this.lblTitle.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.lblTitle.ForeColor = System.Drawing.Color.White;
            this.lblTitle.Location = new System.Drawing.Point(3, 2);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(209, 19);
            this.lblTitle.Text = "lblTitle";
            // 
            // BaseTransformerView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.Yellow;
            this.ClientSize = new System.Drawing.Size(320, 240);
            this.ControlBox = false;
            this.Controls.Add(this.pnlTitel);
            this.Controls.Add(this.oscTrafoView);
            this.Controls.Add(this.pnlCmdButtons);
            this.Controls.Add(this.pnlContent);
            this.FullScreen = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BaseTransformerView";
            this.pnlContent.ResumeLayout(false);
            this.pnlCmdButtons.ResumeLayout(false);
            this.pnlTitel.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

        /// <summary>
        /// Selects the first group, then the shortcut at element; any exception, such as from an
        /// out-of-range index, is swallowed.
        /// </summary>
        public void SelectElement(int element)
        {
            try
            {
                oscTrafoView.SelectedIndex = 0;
                oscTrafoView.Groups[0].SelectedIndex = element;
            }
            catch { }
        }
        
        /// <summary>
        /// Builds only the designer layout; BuildMenu, the content controls and the event wiring
        /// are not run here.
        /// </summary>
        public BaseTransformerView()
        {
            InitializeComponent();
            oscTrafoView.SelectedIndex = 0;
        }

		public BaseTransformerView(Transformer Transformer, bool ShowNewestTrafoCheck)
		{
			// The status form stays visible while the view is built and is disposed when the using
			// block ends.
			using (StatusForm frm = new StatusForm())
			{
				frm.Show(MainRes.TransformerView_Loading_Title, MainRes.TransformerView_Loading_Init, false);

				//
				// Erforderlich für die Unterstützung des Windows Form-Designers
				//
				InitializeComponent();
				CurrentTransformer = Transformer;
                boolArchive = CurrentTransformer != DataAdapterMeasurement.GetInstance;

				// Must follow the boolArchive assignment, because the results label depends on it,
				// and precede ShowControl, which reads each shortcut's Tag.
				BuildMenu(oscTrafoView);
				_cResults.ShowNewestTrafoCheck = ShowNewestTrafoCheck;

				CmdButton.SetCmdButtons(pnlCmdButtons, new Button[] { btnResult, btnDiagram, btnDelete, btnPrint, btnOK },
					new string[] { MainRes.MB_btnResult, MainRes.MB_btnDiagram, MainRes.MB_btnDelete, MainRes.MB_btnPrint, MainRes.MB_btnOK });
				btnDiagram.Visible = false;


				// Must be set before SetEditEnable, which reads _config.CurrentTransformer.
				_config = Config.GetInstance;

                lblTitleR.Text = boolArchive ? MainRes.TransformerInfo_Archive : "";

				trafoAddInfo.pnlContentTrafoSetup.Controls.Add(_cAddInfo);
				trafoSettings.pnlContentTrafoSetup.Controls.Add(_cSettings);
				trafoResults.pnlContentTrafoSetup.Controls.Add(_cResults);
				// Shows the info panel (group 0, shortcut 0) and hides the results panel.
				ShowControl(0, 0);

				oscTrafoView.SelectedIndex = 0;
				oscTrafoView.Groups[0].SelectedIndex = 0;

				// For any culture other than LCID 1033 (English, United States), the group's
				// shortcut font is set to regular 8 pt Tahoma.
				if (_config.Culture.LCID != 1033)
				{
					oscTrafoView.Groups[0].ShortcutsFont = new Font("Tahoma", 8F, FontStyle.Regular);
				}
				// Runs after the content controls are added, so that their nested children also
				// receive the drag-scroll handlers.
				RegisterControl(pnlContent);
				SetEditEnable();

				_cAddInfo.txtName.TextChanged += new EventHandler(txtName_TextChanged);
				_cResults.OnBtnShowClick += new EventHandler(_cResults_OnBtnShowClick);
				_cResults.OnBtnClick += new EventHandler(_cResults_OnBtnClick);

				EnableKeyHandler = true;
				KeyPressHdl += new KeyPressEventHandler(c_KeyPress);
			}
		}

		/// <summary>
		/// Rebuilds the bar as one group of two shortcuts, each Tag holding the container that
		/// ShowControl makes visible; settings and config have no shortcut and stay hidden.
		/// </summary>
		private void BuildMenu(OutlookShortcutBar bar)
		{
			bar.Groups.Clear();
			Group group1 = new Group();
			group1.GradientBackColor = new GradientColor(Color.Transparent, Color.Transparent, FillDirection.FilldirectionHorizontal);
			group1.Name = "gr1";
			Shortcut s1 = new Shortcut();
			Shortcut s2 = new Shortcut();
				
			// 1. Shortcut - Info
			s1.Name = "scInfo";
			s1.Text = MainRes.TransformerInfo_TitNamePlate;
			s1.Tag = trafoAddInfo;
			/* Eigenschaften, Auflegen u. Einschwingen ausgeblennet - nicht loeschen */
			trafoSettings.Hide();
			trafoConfig.Hide();

			// 2. Shortcut
			s2.Name = "scResult";
            s2.Text = boolArchive ? MainRes.TransformerInfo_TitResults : MainRes.TransformerInfo_TitActResults;
			s2.Tag = trafoResults;
				
			group1.Shortcuts.Add(s1);
			group1.Shortcuts.Add(s2);
			group1.ShortcutsBackColor = Color.White;
			group1.ShortcutsFont = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			group1.Text = "Info";
			group1.ShortcutsWidth = 61;
			bar.Groups.Add(group1);
		}

		private void c_KeyPress(object o, KeyPressEventArgs key)
		{
			// Enter (13) and Escape (27) both close the form through the OK handler.
			if (key.KeyChar == 13 || key.KeyChar == 27)
				btnOK_Click(null, null);
		}

		private void txtName_TextChanged(object sender, EventArgs e)
		{
			// Cuts the name to 24 characters; assigning Text raises TextChanged again, which then
			// finds at most 24 characters and only updates the title.
			TextBox2 txt = sender as TextBox2;
			if (txt.Text.Length > 24)
				txt.Text = txt.Text.Substring(0, 24);
			UpdateTitle(txt.Text);
		}

        public DialogResult ShowDialog()
        {
            return ShowDialog(false);
		}
        /// <summary>
        /// CheckInProfil runs before the dialog opens so that ChangedProfil afterwards compares
        /// against that state. With DoNotAsk the changes are saved without a prompt; otherwise Yes
        /// saves and checks in again, and No rejects them. The base dialog's result is returned in
        /// every case.
        /// </summary>
        public DialogResult ShowDialog(bool DoNotAsk)
		{
			this.BackColor = pnlContent.BackColor = trafoSettings.cPanelContent = _cSettings.BackColor = trafoConfig.cPanelContent = trafoConfig.BackColor = trafoAddInfo.cPanelContent = _cAddInfo.BackColor = trafoResults.cPanelContent = trafoResults.BackColor = _cResults.BackColor = _config.ColorBackground.Value;
			_cResults.Size = new Size(258, 186);
			LoadProfil(CurrentTransformer);

			CurrentTransformer.CheckInProfil();

			// Resets scrolling so the dialog opens at the top of the content.
			pnlContent.AutoScrollPosition = new Point(0, 0);
			DialogResult res = base.ShowDialog();

			if (CurrentTransformer.ChangedProfil())
			{
                if (DoNotAsk || 
                    (DialogResult.Yes == MessageBox2.Show(MainRes.TransfomerView_ChangedProfileTitle, MainRes.TransformerView_ChangedProfile, MessageBoxButtons.YesNo)) )
				{
					CurrentTransformer.SaveProfil();
					CurrentTransformer.CheckInProfil();
				}
				else
				{
					CurrentTransformer.RejectProfileChanges();
				}
			}
			return res;
		}

		protected virtual void btnOK_Click(object sender, EventArgs e)
		{
			Close();
		}

		protected virtual void btnEdit_Click(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Prints the transformer with the CAPO headers of the selected measurement; any exception
		/// is swallowed.
		/// </summary>
		protected virtual void btnPrint_Click(object sender, EventArgs e)
		{
			try
			{
				TrafoCheckRow t = _cResults.GetActualTrafoCheck;
				UniversalPrinter.GetInstance.PrintMeasurement(CurrentTransformer, CurrentTransformer.GetCAPOHeaders(t), false);
                System.GC.Collect();
            }
			catch { }
		}

		/// <summary>
		/// Passes AllowEdit to the info and settings controls; the Edit button ends up hidden in
		/// every case.
		/// </summary>
		protected void SetEditEnable()
		{
            _cAddInfo.AllowEdit = _cSettings.AllowEdit = AllowEdit;
			btnEdit.Visible = false;
			if (_config.CurrentTransformer.Profil == null) 
			{	btnEdit.Visible = false;	}
		}

		/// <summary>
		/// With the name "T1" the label reads the resource title followed by " 'T1'"; an empty name
		/// leaves only the title, and longer names are cut to 24 characters.
		/// </summary>
		private void UpdateTitle(string s)
		{
			lblTitle.Text = MainRes.TransformerView_Title;
			if (s.Length > 24)
				s = s.Substring(0, 24);
			if (s.Length > 0)
				lblTitle.Text += string.Format(" '{0}'", s);
		}

        /// <summary>
        /// The title uses CurrentTransformer while the controls load from trafo. Each container
        /// takes its content control's height after loading. The final call enables Result and
        /// Print from the currently selected result.
        /// </summary>
        public void LoadProfil(Transformer trafo)
		{
			if (CurrentTransformer.Profil != null) 
				UpdateTitle(CurrentTransformer.Profil.Name);
			else
				UpdateTitle("");
			SetEditEnable();
			_cSettings.SetTrafoProfil(trafo);
			trafoSettings.Height = _cSettings.Height;
			
			_cAddInfo.SetTrafoProfil(trafo);
			trafoAddInfo.Height = _cAddInfo.Height;
			
			_cResults.SetTrafoChecks(trafo);
            trafoResults.Height = _cResults.Height;

            _cResults_OnBtnClick(null, null);
		}

		/// <summary>
		/// Walks depth-first and attaches the handlers to every descendant but not to ctrl itself;
		/// an exception in a child's subtree is swallowed, and that child still gets its handlers.
		/// </summary>
		public void RegisterControl(Control ctrl)
		{
			foreach (Control c in ctrl.Controls)
			{
				try { RegisterControl(c); }
				catch { }
				
				c.MouseDown += new MouseEventHandler(pnlSettings_MouseDown);
				c.MouseMove += new MouseEventHandler(pnlSettings_MouseMove);
			}
		}

		/// <summary>
		/// Stored in the coordinates of whichever control received the MouseDown.
		/// </summary>
		Point lastMouseDown;

		private void pnlSettings_MouseDown(object sender, MouseEventArgs e)
		{
			lastMouseDown = new Point(e.X, e.Y);
		}

		private void pnlSettings_MouseMove(object sender, MouseEventArgs e)
		{
			// AutoScrollPosition reads back negative. Example: scrolled 40 (reads -40), pressed at
			// Y=100 and moved to Y=80 gives diff 20, so the new position is 60 and the content
			// moves up.
			int diff = lastMouseDown.Y - e.Y;
			if (e.Button == MouseButtons.Left)
			{
				int act = pnlContent.AutoScrollPosition.Y;
				pnlContent.AutoScrollPosition = new Point(0, (Math.Abs(act) + diff));
			}
		}

        protected virtual bool IsEditor
        { get { return false; }  }
        /// <summary>
        /// True only when the profile's AddInfoTrafoSN starts with "Template", ignoring case; a
        /// null profile or serial number throws and yields false.
        /// </summary>
        protected virtual bool AllowEdit
        {
            get 
            {
                try
                {
                    return CurrentTransformer.Profil.AddInfoTrafoSN.StartsWith("Template", StringComparison.OrdinalIgnoreCase);
                }
                catch { }
                return false;
            }
        }
        protected virtual bool AllowClone
        { get { return false; } }
        protected virtual bool AllowNew
        { get { return false; } }
        
		/// <summary>
		/// Hides every panel in the group, then shows the chosen one at the origin. Delete appears
		/// only for the results panel of an archived transformer with a measurement selected.
		/// </summary>
		public void ShowControl(int group, int Ctr)
		{
			foreach (Shortcut s in oscTrafoView.Groups[group].Shortcuts)
			{
				Control c = s.Tag as Control;
				c.Visible = false;
			}

			Control c2 = oscTrafoView.Groups[group].Shortcuts[Ctr].Tag as Control;
			c2.Visible = true;
			c2.Location = new Point(0, 0);

			// Delete nur bei Belastung + Archiv + != null
			btnDelete.Visible = false;
            if (c2 == trafoResults && CurrentTransformer != DataAdapterMeasurement.GetInstance && _cResults.GetActualTrafoCheck != null)
            {
                btnDelete.Visible = true;
            }
		}

		/// <summary>
		/// Only group 0 is handled; Print is shown only for the second shortcut, which is results.
		/// Exceptions are swallowed.
		/// </summary>
		private void oscTrafoView_SelectedShortcutIndexChanged(object sender, SelectedIndexChangedEventArgs e)
		{
			ShortcutsCollection scc = sender as ShortcutsCollection;
			if (scc == null) return;

			try
			{
				if (e.GroupIndex == 0)
				{
					ShowControl(e.GroupIndex, e.ShortcutIndex);
                    btnPrint.Visible = (e.ShortcutIndex == 1);
                }
            }
			catch
			{ }
		}

		private void oscTrafoView_SelectedGroupIndexChanged(object sender, SelectedIndexChangedEventArgs e)
		{
		}

		/// <summary>
		/// Loads only the critical measurement checks before opening the detail view for the
		/// selected check.
		/// </summary>
		void _cResults_OnBtnShowClick(object sender, EventArgs e)
		{
			TransformerViewResultOne tvr = sender as TransformerViewResultOne;
			if (tvr.TrafoCheck != null)
			{
				CurrentTransformer.LoadTrafoChecks(true, Transformer.eLoadTrafoChecks.eLTCriticalOnly);
				ShowMeasurement2 sm = new ShowMeasurement2(CurrentTransformer, _cResults.GetActualTrafoCheck);
				sm.ShowDialog();					
			}
		}

		/// <summary>
		/// Uses the CapoHeader flag of the sender, or of the selected result when the sender is not
		/// a result; with neither, Result and Print are disabled.
		/// </summary>
		void _cResults_OnBtnClick(object sender, EventArgs e)
		{
			bool ena = false;
			if (sender is TransformerViewResultOne)
			{
				ena = (sender as TransformerViewResultOne).CapoHeader;
			}
			else
			{
				TransformerViewResultOne tvr = _cResults.GetActualResultOne;
				if (tvr != null)
					ena = tvr.CapoHeader;
			}
			btnResult.Enabled = ena; btnPrint.Enabled = ena; btnDiagram.Visible = false;
		}

		/// <summary>
		/// Measurement checks are loaded only when none are present yet, and the result window is
		/// disposed after ShowDetails returns.
		/// </summary>
		private void btnResult_Click(object sender, EventArgs e)
		{
			if (CurrentTransformer != null)
			{
				if (CurrentTransformer.TrafoChecks.Length == 0)
					CurrentTransformer.LoadTrafoChecks(true);

			using (Peldetix.Firmware.MeasurementData.CAPO.ShowResultCapo szRes = new Peldetix.Firmware.MeasurementData.CAPO.ShowResultCapo())
				szRes.ShowDetails(CurrentTransformer, _cResults.GetActualTrafoCheck, false);
			}
		}

		private void btnDiagram_Click(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// If the selected check has the current check's date, the current transformer is archived
		/// before the prompt, even when the user answers No. After deletion the list reloads and
		/// the previous offset minus one is selected, so 3 becomes 2. With no selection, the
		/// NullReferenceException is caught.
		/// </summary>
		private void btnDelete_Click(object sender, EventArgs e)
		{
			try
			{
				TrafoCheckRow t = _cResults.GetActualTrafoCheck;
                string msg = string.Format(MainRes.SelectMeasurement_Delete, _config.UserDateTimeFormat.ToStringDateTime(t.Date));

                // do this then auto-save 
                if (t.Date == _config.CurrentTrafoCheck.Date)
                    Capo.MeasurementData.Archive.AddMeasurement(_config.CurrentTransformer); 

                if (MessageBox2.Show(MainRes.Status_Warning, msg, MessageBoxButtons.YesNo) == DialogResult.Yes)
				{
					// Offset ...
					int offset = _cResults._ActiveMeasurement;

					CurrentTransformer.DeleteTrafoCheck(t);
					_cResults.SetTrafoChecks(CurrentTransformer);

					// set to old offset:
					_cResults.ChangeTrafoCheck(offset - 1);
				}
			}
			catch (NullReferenceException)
            { }
		}
	}
}
