/*
 * Shows one transformer's profile as a tree in a single shared form. Assigning CurrentTransformer
 * rebuilds the tree through DisplayTrafo, which adds a winding node with its taps for each winding
 * system (via ShowTaps), the nameplate fields, and one node group for each stored check (via
 * ShowTrafoChecks). Each selection change shows or hides the command buttons from the selected
 * node's flags. The button handlers then act on whichever node type is selected: they edit text
 * fields, open the tap viewer, delete a check with its measurement files, or open its result
 * details. OK reports through DialogResult whether text fields were edited since the transformer
 * was assigned.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Peldetix.DataAdapter;
using Peldetix.Library.CE.Forms;
using Peldetix.Library.CE;
using Peldetix.Library.CE.Controls;

using Peldetix.Firmware.Drivers.Prt;
using Peldetix.Firmware.TR.Measurement;


using Peldetix.Firmware.WR50;

namespace Peldetix.Firmware.TR.Measurement
{
    /// <summary>
    /// Form with a private constructor; callers reach the one shared instance through GetInstance.
    /// </summary>
    class TransformerViewSimple : ExtendedForm
    {
		#region Members
		/// <summary>
		/// Lazily created shared instance; assigning null to GetInstance disposes it and clears it.
		/// </summary>
		static TransformerViewSimple _this;
   		private System.Windows.Forms.Panel pnlCmdButtons;
		private System.Windows.Forms.Button btnDelete;
		private System.Windows.Forms.Button btnResult;
		private System.Windows.Forms.Button btnPrint;
		private System.Windows.Forms.Button btnEdit;
		private System.Windows.Forms.Button btnOK;
		private Config _config;
		private TreeView treeView1;
		private Label label1;

        /// <summary>
        /// Backing value of isActive; AllowEdit reads it, so the Edit button only appears while it
        /// is true.
        /// </summary>
        private bool _boolIsActive;
        /// <summary>
        /// Set true by a text edit in btnEdit_Click and reset whenever a new transformer is
        /// assigned; btnOK_Click turns it into DialogResult.Yes or No.
        /// </summary>
        bool boolUnsafedProfil;

        Peldetix.DataAdapter.Transformer _currentTransformer = null;
        /// <summary>
        /// Results title node of the current tree; each DisplayTrafo call replaces it.
        /// </summary>
        TnTitel tnRestuls;
        #endregion // Members

        #region Properties
        public bool isActive 
        {
            get { return _boolIsActive; }
            set { _boolIsActive = value; }
        }

        /// <summary>
        /// The value must not be null, because DisplayTrafo reads its Profil at once.
        /// </summary>
        public DataAdapter.Transformer CurrentTransformer
        {
            get { return _currentTransformer; }
            set
            {
                _currentTransformer = value;
                // Reset before the rebuild, so OK reports only edits made to this transformer.
                boolUnsafedProfil = false;

                DisplayTrafo();
            }
        }

        #endregion //Properties

        #region Constructor
        private TransformerViewSimple()
        {
      		_config = Config.GetInstance;
            InitializeComponent();
            // Buttons and resource captions are passed in matching order, so reordering one array
            // means reordering the other.
            CmdButton.SetCmdButtons(this.pnlCmdButtons,
                new Button[] { btnResult, btnDelete, btnEdit, btnPrint, btnOK },
                new string[] { Peldetix.Firmware.TR.Res.MainRes.MB_btnResult,
                               Peldetix.Firmware.TR.Res.MainRes.MB_btnDelete,
                               Peldetix.Firmware.TR.Res.MainRes.MB_btnEdit,
                               Peldetix.Firmware.TR.Res.MainRes.MB_btnPrint,
                               Peldetix.Firmware.TR.Res.MainRes.MB_btnEsc });
            // AfterSelect drives button visibility; DisplayTrafo's final selection raises it for
            // the first time.
            this.treeView1.AfterSelect += new TreeViewEventHandler(treeView1_AfterSelect);
			this.btnPrint.Visible = false;
        }

        /// <summary>
        /// The getter creates the instance on first use. The setter reacts only to null: it
        /// disposes and drops the instance, so the next get builds a fresh form. Any non-null value
        /// is ignored.
        /// </summary>
        public static TransformerViewSimple GetInstance
		{
			get
			{
                if (_this == null)
                {
                    _this = new TransformerViewSimple();
                }
				return _this;
			}
            set
            {
				if (value == null)
				{
					if (_this != null)
					{
						_this.Dispose();
						_this = null;
						GC.Collect();
					}
				}
            }
		}

        #endregion //Constructor

        #region Methods
        /// <summary>
        /// Label padded or cut to 20 characters, see FormatLineN.
        /// </summary>
        public static string FormatLine20(string T1, string T2)
        {
            return FormatLineN(T1, T2, 20);
        }
        /// <summary>
        /// Label padded or cut to 10 characters, see FormatLineN.
        /// </summary>
        public static string FormatLine10(string T1, string T2)
        {
            return FormatLineN(T1, T2, 10);
        }

        /// <summary>
        /// Pads T1 with spaces to N characters and then cuts it to exactly N, so the colons line up
        /// in the fixed-width tree font. T2 is appended uncut. Example with N = 10: "Type" gives
        /// "Type      :X" and "Manufacturer" gives "Manufactur:X". T1 must not be null.
        /// </summary>
        public static string FormatLineN(string T1, string T2, int N)
        {
            string res = string.Format("{0}:{1}", T1.PadRight(N).Substring(0, N), T2);
            return res;
        }

        /// <summary>
        /// Rebuilds the whole tree from CurrentTransformer; the old nodes are discarded, not
        /// updated.
        /// </summary>
        void DisplayTrafo()
        {
            DataAdapter.TrafoProfilStructure.ProfilesRow profil = CurrentTransformer.Profil;

            treeView1.SelectedNode = null;
            treeView1.Nodes.Clear();

            // Header label above the tree shows the profile name.
            label1.Text = string.Format("{0}:{1}", Peldetix.Firmware.TR.Res.MainRes.TransformerInfo_NamePlateName, profil.Name);


            TnTitel tnNameplate = new TnTitel(Peldetix.Firmware.TR.Res.MainRes.TransformerInfo_TitNamePlate);
            tnNameplate.Nodes.Add(new TnNP(profil, "Name",
                                    Peldetix.Firmware.TR.Res.MainRes.TransformerInfo_NamePlateName));
            tnNameplate.Nodes.Add(new TnNP(profil, "AddInfoTrafoType",
                                    Peldetix.Firmware.TR.Res.MainRes.TransformerInfo_NamePlateType));
            tnNameplate.Nodes.Add(new TnNP(profil, "AddInfoTrafoSN",
                                    Peldetix.Firmware.TR.Res.MainRes.TransformerInfo_NamePlateSN));
            tnNameplate.Nodes.Add(new TnNP(profil, "AddInfoTrafoLocation",
                                    Peldetix.Firmware.TR.Res.MainRes.TransformerInfo_NamePlateLocation));
            tnNameplate.Nodes.Add(new TnNP(profil, "AddInfoTrafoManufacturer",
                                    Peldetix.Firmware.TR.Res.MainRes.TransformerInfo_NamePlateManufact));
            tnNameplate.Nodes.Add(new TnNP(profil, "AddInfoTrafoRemarks",
                                    Peldetix.Firmware.TR.Res.MainRes.TransformerInfo_NamePlateRemarks));


            TnTitel tnTitGeneral = new TnTitel(Peldetix.Firmware.TR.Res.MainRes.TransformerInfo_TitGeneral);

            TnTitel tnTitRatedVolt = new TnTitel(Peldetix.Firmware.TR.Res.MainRes.TransformerInfo_TitRatedVolt);
            // One winding node per winding system, indexed so that ShowTaps can pair each index
            // with a vector group.
            for (int i = 0; i < CurrentTransformer.WindingSystems.Length; i++)
            {
                this.ShowTaps(tnTitRatedVolt, i, CurrentTransformer);
            }

            tnRestuls = new TnTitel(Peldetix.Firmware.TR.Res.MainRes.TransformerInfo_TitResults);
            this.ShowTrafoChecks(tnRestuls, CurrentTransformer);



            // Top-level order is rated voltages, nameplate, results; only the first and the last
            // are expanded, and the nameplate stays collapsed.
            treeView1.Nodes.Add(tnTitRatedVolt);
            treeView1.Nodes.Add(tnNameplate);
            treeView1.Nodes.Add(tnRestuls);

            tnTitRatedVolt.Expand();
            tnRestuls.Expand();

            treeView1.SelectedNode = null;
            // Selects the last check node added, or the results title itself when there are no
            // checks; the title is then childless, so AfterSelect does not toggle it.
            if (tnRestuls.Nodes.Count > 0)
            {
                treeView1.SelectedNode = tnRestuls.Nodes[tnRestuls.Nodes.Count - 1];
            }
            else
            {
                treeView1.SelectedNode = tnRestuls;
            }
            treeView1.Focus();
        }

        /// <summary>
        /// Builds the node for winding system Wdg with one child per tap. Winding 0 never gets a
        /// vector group; winding Wdg uses VectorGroups[Wdg-1] when that index exists. Example: with
        /// 2 vector groups, Wdg 2 uses VectorGroups[1] and Wdg 3 gets none.
        /// </summary>
        public void ShowTaps(TreeNode tnp, int Wdg, DataAdapter.Transformer Transformer)
        {
            DataAdapter.TrafoProfilStructure.WindingSystemRow wsRow = Transformer.WindingSystems[Wdg];
            DataAdapter.TrafoProfilStructure.SetupTapsRow[] taps = Transformer.GetTaps(wsRow);
            ProfilTypes.strWinding WSName = ProfilTypes.GetWinding(wsRow.Schaltgruppe);
            TrafoProfilStructure.VectorGroupsRow vg = null;
            if (Wdg > 0 && (Wdg-1) < Transformer.VectorGroups.Length )
            {
                vg = Transformer.VectorGroups[Wdg-1];
            }
            TnWS tnWS = new TnWS(wsRow, vg);
            foreach (TrafoProfilStructure.SetupTapsRow tap in taps)
            {
                tnWS.Nodes.Add(new TnST(tap));
            }

            tnp.Nodes.Add(tnWS);
        }

        /// <summary>
        /// Anzeige der TrafoChecks
        /// </summary>
        /// <param name="tn"></param>
        /// <param name="Transformer"></param>
        public void ShowTrafoChecks(TreeNode tn, DataAdapter.Transformer Transformer)
        {
			// Each check loads its measurements before its header rows are read. Any exception
			// ends the loop silently: checks already added stay in the tree and the rest are not
			// shown.
			DataAdapter.TrafoProfilStructure.TrafoCheckRow[] Checks = Transformer.Profil.GetTrafoCheckRows();
            try
            {
                foreach (TrafoProfilStructure.TrafoCheckRow TC in Checks)
                {
                    CurrentTransformer.LoadMeasurements(TC, DataAdapter.Transformer.eLoadTrafoChecks.WithAllMeasurements);

                    TrafoProfilStructure.WRHeaderRow[] WRH = TC.GetWRHeaderRows();
                    bool show=true;
                    TnTC tnTrc, tnTrc2;
                    // Only checks with WR header rows enable the Result button. The title shows
                    // the date and the header count, for example "WR: <date>  (3)".
                    if (WRH.Length > 0)
                    {
                        string s = string.Format("WR: {0}  ({1})", Config.GetInstance.UserDateTimeFormat.ToStringDateTime(TC.Date), WRH.Length);
                        // Typ 4 nodes show the given string as is, apart from the fixed-width
                        // padding in TnBase.Text.
                        tnTrc = new TnTC(TC, 4, s);
                        tnTrc2 = new TnTC(TC, 4, WRH[0].DeviceNameSn);
                    }
                    else
                    {
                        // Checks without WR headers fall back to the first TR header's device, or
                        // to "?" when there is none.
                        show = false;
                        TrafoProfilStructure.TRHeaderRow[] TRH = TC.GetTRHeaderRows();

                        if (TRH.Length > 0)
                        {
                            string t = string.Format("TR: {0} ", Config.GetInstance.UserDateTimeFormat.ToStringDateTime(TC.Date));
                            tnTrc = new TnTC(TC, 4, t);  //ohne Ergebnisfenster
                            tnTrc2 = new TnTC(TC, 4, TRH[0].DeviceNameSn);
                        }
                        else
                        {
                            string t = string.Format("  : {0}", Config.GetInstance.UserDateTimeFormat.ToStringDateTime(TC.Date));
                            tnTrc = new TnTC(TC, 4, t);  //ohne Ergebnisfenster
                            tnTrc2 = new TnTC(TC, 4, "?");
                        }
                    }
                    tnTrc.ShowResultButton = show;
                    tnTrc2.ShowResultButton = show;
                    tn.Nodes.Add(tnTrc);
                    // Each check title gets three children in this order: device, remarks,
                    // operator.
                    tnTrc.Nodes.Add(tnTrc2);

                    // Typ 2 binds the node to the check's Remarks for display and editing.
                    TnTC tnBedienername = new TnTC(TC, 2, "");   //Remarks
                    tnBedienername.ShowEditButton = true;
                    tnBedienername.ShowResultButton = show;
                    tnTrc.Nodes.Add(tnBedienername);

                    // Typ 1 binds the node to the check's Operator.
                    TnTC tno = new TnTC(TC, 1, "");   //Operator
                    tno.ShowEditButton = true;
                    tno.ShowResultButton = show;
                    tnTrc.Nodes.Add(tno);

                    // Check groups start collapsed, so only their title lines show under results.
                    tnTrc.Collapse();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Edit is offered only while the form is flagged active.
        /// </summary>
        protected bool AllowEdit { get { return this.isActive; } }

		#endregion //Methods


        #region ...designer...


        private void InitializeComponent()
        {
            this.pnlCmdButtons = new System.Windows.Forms.Panel();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnResult = new System.Windows.Forms.Button();
            this.btnPrint = new System.Windows.Forms.Button();
            this.btnEdit = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.label1 = new System.Windows.Forms.Label();
            this.pnlCmdButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlCmdButtons
            // 
            this.pnlCmdButtons.Controls.Add(this.btnDelete);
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
            this.btnDelete.Location = new System.Drawing.Point(70, 3);
            this.btnDelete.Name = "btnDiagram";
            this.btnDelete.Size = new System.Drawing.Size(58, 25);
            this.btnDelete.TabIndex = 17;
            this.btnDelete.Text = "Diagram";
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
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
            // treeView1
            // 
            this.treeView1.Font = new System.Drawing.Font("Courier New", 10F, System.Drawing.FontStyle.Regular);
            this.treeView1.Location = new System.Drawing.Point(0, 18);
            this.treeView1.Name = "treeView1";
            this.treeView1.Size = new System.Drawing.Size(320, 191);
            this.treeView1.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(320, 18);
            this.label1.Text = "label1";
            // 
            // TransformerViewSimple
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(638, 455);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.treeView1);
            this.Controls.Add(this.pnlCmdButtons);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "TransformerViewSimple";
            this.pnlCmdButtons.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion //...designer...

        #region TreeNode Events

        /// <summary>
        /// Runs two independent paths on the selected node. ITnEdit nodes (nameplate fields and
        /// check text nodes) get a text prompt, limited by the 80 passed to SIP.InputText. Winding
        /// or tap nodes open the tap viewer instead.
        /// </summary>
        void btnEdit_Click(object sender, EventArgs e)
        {
            //Edit Profilstamm
            ITnEdit ted = this.treeView1.SelectedNode as ITnEdit;
            if (ted != null)
            {
                // The command panel is disabled while the input prompt is open, then enabled
                // again.
                this.pnlCmdButtons.Enabled = false;
                ted.Value = SIP.InputText(ted.Info, ted.Value, 80);
                ted.Refresh();
                this.pnlCmdButtons.Enabled = true;
                // Only this text path marks the profile as changed; the tap path below saves the
                // profile itself.
                boolUnsafedProfil = true;
            }



            // A tap node is resolved to its parent winding node, so both open the viewer for the
            // same winding system.
            TnWS tnws = this.treeView1.SelectedNode as TnWS;

            //Eingabe Taps über Tap-VIewer
            TnST tn = treeView1.SelectedNode as TnST;
            if (tn != null)
            {
                tnws = tn.Parent as TnWS;
            }
            if (tnws != null)
            {
                TapChanger.TapViewer tv = new TapChanger.TapViewer(CurrentTransformer, tnws.WSRow, true, false);
                tv.ShowDialog();

                // The profile is saved after the viewer closes, whatever the dialog returned.
                CurrentTransformer.SaveProfil();

                //Anzeige aktualisieren
                foreach (object o2 in tnws.Nodes)
                {
                    TnBase tb = o2 as TnBase;
                    if (tb != null)
                    {
                        tb.Refresh();
                    }
                }
            }

            this.treeView1.Focus();
        }

        /// <summary>
        /// Deletes the selected check after the user confirms. It first deletes every measurement
        /// file of the check, then the check row, and finally the tree group.
        /// </summary>
        void btnDelete_Click(object sender, EventArgs e)
        {
            //Löschen von TrafoCheck
            TnTC tn = treeView1.SelectedNode as TnTC;
            if (tn != null)
            {
                DialogResult result = MeasurementData.UserDialogs.AskUserDeleteData();
                if (result != DialogResult.Yes) return;

                try
                {
                    //Lösche alle Messungen unterhalb dieser Prüfung
                    string[] WRFilenames = CurrentTransformer.GetFileNamesMeasurementsAll(tn.TCRow);
                    foreach (string s in WRFilenames)
                    {
                        FileSystem.FileDelete(s);
                    }

                    //lösche jetzt die eigentliche Prüfung
                    CurrentTransformer.DeleteTrafoCheck(tn.TCRow);

                    //Anzeige
                    TreeNode tnRun = tn;
                    // Climbs to the topmost TnTC ancestor, so selecting the operator line removes
                    // the whole check group, not just that line.
                    while (tnRun.Parent is TnTC)
                    {
                        tnRun = tnRun.Parent;
                    }
                    tnRun.Remove();
                }
                catch
                {
                    MessageBox1.Show(Peldetix.Firmware.WR50.ResWR.MainRes2.Results_Error_CouldNotDelete,
                        Peldetix.Firmware.WR50.ResWR.MainRes2.Status_Error,
                        MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                }
            }
        }

        /// <summary>
        /// With no check selected, WRH stays null and only the profile header is passed to the
        /// printer.
        /// </summary>
        void btnPrint_Click(object sender, EventArgs e)
        {
            TnTC tn = treeView1.SelectedNode as TnTC;
            TrafoProfilStructure.WRHeaderRow[] WRH = null;
            if (tn != null)
            {
                WRH = tn.TCRow.GetWRHeaderRows();
            }
            UniversalPrinter.GetInstance.Print_ProfilHeader_WRHeaders(CurrentTransformer, WRH);
        }

        /// <summary>
        /// Setting DialogResult closes the form when it is shown modally. Yes means text fields
        /// were edited since the transformer was assigned.
        /// </summary>
        void btnOK_Click(object sender, EventArgs e)
        {
            if (boolUnsafedProfil)
            {

                this.DialogResult = DialogResult.Yes;
            }
            else this.DialogResult = DialogResult.No;
        }

        /// <summary>
        /// Opens result details for the selected check node. Measurements are reloaded only when
        /// the transformer holds no WR results and this check has no WR header rows.
        /// </summary>
        void btnResult_Click(object sender, EventArgs e)
        {
            TnTC tn = treeView1.SelectedNode as TnTC;
            if (tn != null)
            {
                using (ResultOpenDetails3 ResultFrm = new ResultOpenDetails3())
                {
                    try
                    {
                        ShowWaitCursor.Show();

                        //Headers und Daten neu aus den Dateien laden, falls geändert/noch nicht gelesen
                        if (CurrentTransformer._structure.WRResults.Count == 0)
                        {
                            using (StatusForm sf = new StatusForm())
                            {
                                sf.Show(Res.MainRes.TransformerView_Load_LoadResults,
                                    Peldetix.Firmware.WR50.ResWR.MainRes.HRT_Form_lblWait, false);

                                if (tn.TCRow.GetWRHeaderRows().Length == 0)
                                {
                                    CurrentTransformer.LoadMeasurements(tn.TCRow, DataAdapter.Transformer.eLoadTrafoChecks.WithAllMeasurements);
                                }
                            }
                        }

                        // Afterwards the details form decides the node's fate: deleted checks lose
                        // only this node, otherwise its text is refreshed.
                        ResultFrm.ShowDetails(CurrentTransformer, tn.TCRow);

                        //Anzeige geänderte Nodes aktualisieren
                        if (ResultFrm.DeleteTrafoCheck)
                        {
                            tn.Remove();
                        }
                        else
                        {
                            tn.Refresh();
                        }
                    }
                    catch
                    {
                    }
                    finally
                    {
                        // Exceptions from loading or showing results are swallowed, but the wait
                        // cursor is always hidden.
                        ShowWaitCursor.Hide();
                    }
                }
                this.treeView1.Focus();
            }
        }

        /// <summary>
        /// Buttons follow the selected node's flags, and Edit also needs AllowEdit.
        /// </summary>
        void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
        {
            TnBase tb = this.treeView1.SelectedNode as TnBase;
            if (tb != null)
            {
                this.btnEdit.Visible = tb.ShowEditButton && AllowEdit;
                this.btnResult.Visible = tb.ShowResultButton;
                this.btnDelete.Visible = tb.ShowDeleteButton;
            }

            // Selecting a title that has children toggles it. Expanding moves the selection to its
            // first child, which raises this handler again for that child; collapsing leaves the
            // selection on the title.
            if ((this.treeView1.SelectedNode is TnTitel) &&
                this.treeView1.SelectedNode.Nodes.Count > 0)
            {
                if (this.treeView1.SelectedNode.IsExpanded)
                {
                    this.treeView1.SelectedNode.Collapse();
                }
                else
                {
                    this.treeView1.SelectedNode.Expand();
                    this.treeView1.SelectedNode = this.treeView1.SelectedNode.Nodes[0];
                }
            }
        }

        #endregion //TreeNode Events

        /// <summary>
        /// Base of every node in this tree. It carries the button flags read by AfterSelect and a
        /// fixed text width (31 by default).
        /// </summary>
        public abstract class TnBase : TreeNode
        {
            private int _TextLength;
            private bool _ShowEditButton;
            private bool _ShowResultButton;
            private bool _ShowDeleteButton;

            public TnBase()
                : base()
            { TextLength = 31;  }
            public TnBase(string s)
                : base(s)
            { TextLength = 31; }

            /// <summary>
            /// Redraws the node text from its bound data; the base does nothing.
            /// </summary>
            public virtual void Refresh()
            { }

            public virtual int TextLength
            {
                get { return _TextLength; }
                set { _TextLength = value; }
            }

            public virtual bool ShowEditButton
            {
                get { return _ShowEditButton; }
                set { _ShowEditButton = value; }
            }

            public virtual bool ShowResultButton
            {
                get { return _ShowResultButton; }
                set { _ShowResultButton = value; }
            }

            public virtual bool ShowDeleteButton
            {
                get { return _ShowDeleteButton; }
                set { _ShowDeleteButton = value; }
            }



            /// <summary>
            /// Hides TreeNode.Text, so padding applies only when the node is typed as TnBase or a
            /// subclass; assigning through a TreeNode reference bypasses it.
            /// </summary>
            public new string Text
            {
                get { return base.Text; }
                set
                {
                    // Pads with spaces to TextLength and cuts to exactly that length; a null value
                    // throws.
                    base.Text = value.PadRight(TextLength).Substring(0, TextLength);
                }
            }
        }

        /// <summary>
        /// Baum-Eintrag dessen Werte aus dem Profil stammen änderbar sind
        /// </summary>
        public class TnNP : TnBase, ITnEdit
        {
            /// <summary>
            /// Node bound to one named column of the profile row; FeldName is the column name, and
            /// Info is the label and prompt.
            /// </summary>
            DataAdapter.TrafoProfilStructure.ProfilesRow _Profil;
            string _FeldName;
            string _Info;

            public TnNP(DataAdapter.TrafoProfilStructure.ProfilesRow Profil, string nameplate, string info)
                : base()
            {
                this.Profil = Profil;
                FeldName = nameplate;
                Info = info;
                Refresh();
                ShowEditButton = true;
            }
            public DataAdapter.TrafoProfilStructure.ProfilesRow Profil
            {
                get { return _Profil; }
                private set { _Profil = value; }
            }

            public string FeldName
            {
                get { return _FeldName; }
                private set { _FeldName = value; }
            }

            public string Info
            {
                get { return _Info; }
                private set { _Info = value; }
            }

            public override void Refresh()
            {
                // The cast requires the column to hold a string, whereas Value uses ToString.
                Text = FormatLine10(Info, (string)Profil[FeldName]);
            }

            #region ITnBase Members

            public string Value
            {
                get
                {
                    return Profil[FeldName].ToString();
                }
                set
                {
                   // Writes straight into the profile row; Refresh must follow for the node text
                   // to change.
                   Profil[FeldName] = value;
                }
            }
            #endregion
        }

        /// <summary>
        /// Titel-Eintrag im Baum
        /// </summary>
        public class TnTitel : TnBase
        {
            /// <summary>
            /// The title text is padded like any other node. Refresh is the no-op from TnBase.
            /// </summary>
            public TnTitel(string info)
                : base()
            { this.Text = info; Refresh(); }
        }

        /// <summary>
        /// Check node whose Typ selects the display and edit target. Typ 0 shows device and date, 1
        /// the operator, 3 an unlabelled anzahl text, and 4 the anzahl text as is. Typ 2 and any
        /// other value show the remarks.
        /// </summary>
        public class TnTC : TnBase, ITnEdit
        {
            public int Typ;
            public string Device;
            public string anzahl;
            public DataAdapter.TrafoProfilStructure.TrafoCheckRow TCRow;

            /// <summary>
            /// The chained constructor has already refreshed without Device, so Refresh runs again
            /// once Device is set.
            /// </summary>
            public TnTC(DataAdapter.TrafoProfilStructure.TrafoCheckRow TCRow, int Typ, string Text, string Device)
                : this(TCRow, Typ, Text)
            {

                this.Device = Device;
                Refresh();
            }
            public TnTC(DataAdapter.TrafoProfilStructure.TrafoCheckRow TCRow, int Typ, string Text)
                : base()
            {
                this.TCRow = TCRow;
                this.Typ = Typ;
                anzahl = Text;

                Refresh();
                // Every check node starts with the Result and Delete buttons enabled;
                // ShowTrafoChecks then overrides the Result flag.
                this.ShowResultButton = true;
                this.ShowDeleteButton = true;
            }

            string _FeldName;

            public string FeldName
            {
                get { return _FeldName; }
                private set { _FeldName = value; }
            }

            /// <summary>
            /// Prompt text for the edit dialog, used only by Typ 1 and 2; the setter ignores input.
            /// </summary>
            public string Info
            {
                get
                {
                    switch (Typ)
                    {
                        case 1: return Res.MainRes.Setup_Oper_EditOperator;
                        case 2: return Res.MainRes.TransformerInfo_NamePlateRemarks;
                    }
                    return "";
                }
                set
                { }
            }

            #region ITnBase Members

            public string Value
            {
                get
                {
                    switch (Typ)
                    {
                        case 1: return TCRow.Operator;
                        case 2: return TCRow.Remarks;
                    }
                    return "";
                }
                // Only Typ 1 and 2 write to the row; any other Typ silently drops the value.
                set
                {
                    switch (Typ)
                    {
                        case 1:
                            TCRow.Operator = value;
                            break;
                        case 2:
                            TCRow.Remarks = value;
                            break;

                    }
                }
            }
            #endregion

            public override void Refresh()
            {
                switch (Typ)
                {
                    case 0:
                        {
                            Text = string.Format("{0} {1}:{2}", this.Device
                                    , Res.MainRes.TransformerInfo_TitDate
                                    , Config.GetInstance.UserDateTimeFormat.ToStringDateTime(TCRow.Date)); break;
                        }
                    case 1: //Operator
                        {
                            Text = FormatLine10(Res.MainRes.TransformerInfo_NamePlateOperator, TCRow.Operator); break;
                        }
                    // Default sits among the cases, but C# matches cases by value, so Typ 3 and 4
                    // still reach their own branches.
                    default:
                        {
                            Text = FormatLine10(Res.MainRes.TransformerInfo_NamePlateRemarks, TCRow.Remarks); break;
                        }
                    case 3:
                        {
                            Text = FormatLine10("", anzahl); break;
                        }
                    case 4:
                        {
                            Text = anzahl; break;
                        }
                }
            }
        }

        /// <summary>
        /// Winding node showing the winding system, its Schaltgruppe and, when a vector group was
        /// paired, "- " plus that group.
        /// </summary>
        public class TnWS : TnBase
        {
            public DataAdapter.TrafoProfilStructure.WindingSystemRow WSRow;
            public DataAdapter.TrafoProfilStructure.VectorGroupsRow vg;

            public TnWS(DataAdapter.TrafoProfilStructure.WindingSystemRow WSRow, DataAdapter.TrafoProfilStructure.VectorGroupsRow vg)
                : base()
            {
                this.WSRow = WSRow;
                this.vg = vg;
                Refresh();
                ShowEditButton = true;
            }

            public override void Refresh()
            {
                string Schaltgruppe = "";
                if (vg != null)
                {
                    Schaltgruppe = "- "+vg.VectorGroup;
                }

                Text = string.Format("{0} {1} {2}", WSRow.WindingSystem, WSRow.Schaltgruppe, Schaltgruppe);
            }
        }
        /// <summary>
        /// Tap node using a 29-character text width.
        /// </summary>
        public class TnST : TnBase
        {
            public DataAdapter.TrafoProfilStructure.SetupTapsRow SetupTapRow;

            public TnST(DataAdapter.TrafoProfilStructure.SetupTapsRow SetupTapRow)
                : base()
            {
                this.SetupTapRow = SetupTapRow;
                Refresh();
                ShowEditButton = true;
                TextLength = 29;
            }

            public override void Refresh()
            {
                // Unom is scaled by 0.001 before formatting. The suffix is kV when the winding
                // unit is Voltage and A otherwise.
                string s3 = (SetupTapRow.WindingSystemRow.WindingStruct.Unit == ProfilTypes.eUnit.Voltage) ? "kV" : "A";
                Text = FormatLine10(SetupTapRow.Bezeichnung, (SetupTapRow.Unom*0.001f).ToString()+s3);
            }
        }



        /// <summary>
        /// Contract btnEdit_Click relies on: Info is the prompt, Value is read and written around
        /// the input, and Refresh redraws the node afterwards.
        /// </summary>
        private interface ITnEdit
        {
            string FeldName { get; }
            string Info { get; }
            string Value { get; set; }
            void Refresh();
        }
    }
}
