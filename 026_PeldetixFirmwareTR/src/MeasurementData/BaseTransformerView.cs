/*
 * Shows one transformer profile in a full-screen form, with four panels that the user switches
 * between from a shortcut bar. The constructor places the setup, add-info, settings and results
 * controls inside their containers, selects the first panel and wires the name, results, key and
 * drag handlers. ShowDialog colours and loads everything through LoadProfil, checks the profile
 * in, shows the form, and after it closes asks whether to save or reject any changes. Selection in
 * the results control decides which command buttons are enabled. Dragging on any nested control
 * scrolls pnlContent.
 */
using System;
using System.Drawing;
using System.Windows.Forms;


using Peldetix.Library.CE.Controls;
using Peldetix.Library.CE.Forms;
using Peldetix.Firmware.Drivers.Prt;
using Peldetix.Firmware.TR.MeasurementData.Chart;

using Resco.Controls.OutlookControls;

using Peldetix.DataAdapter;
using static Peldetix.DataAdapter.TrafoProfilStructure;
using Peldetix.Firmware.TR.DataAdapters;
using Peldetix.Firmware.TR.Res;

namespace Peldetix.Firmware.TR.MeasurementData
{
    // 017 bringt den Namensraum Peldetix.Control; hier ist System.Windows.Forms.Control gemeint
    using Control = System.Windows.Forms.Control;
    class BaseTransformerView : ExtendedForm
    {
        #region Merkmale

        /// <summary>
        /// Content controls that the constructor places inside the four TransformerViewContent
        /// containers; LoadProfil fills them from the transformer.
        /// </summary>
        protected TransformerViewAddInfo  _cAddInfo  = new TransformerViewAddInfo();
        protected TransformerViewSettings _cSettings = new TransformerViewSettings();
        protected TransformerViewSetup    _cSetup    = new TransformerViewSetup();
        protected TransformerViewResults  _cResults  = new TransformerViewResults();

        /// <summary>
        /// Index order must match the shortcut order in group "gr1" (scNom, scInfo, scGen,
        /// scResult), because ShowControl is called with the shortcut index.
        /// </summary>
        System.Windows.Forms.Control[] AllPanels = null;

        public Transformer CurrentTransformer = null;
        protected Config _config;
        /// <summary>
        /// True when the shown transformer is not the object returned by
        /// DataAdapterMeasurement.GetInstance; it selects the results caption and the archive
        /// label.
        /// </summary>
        private bool boolArchive;

        #endregion
        /// <summary>
        /// Only lays out the form; AllPanels, _config and CurrentTransformer stay null, so
        /// ShowDialog and ShowControl need the transformer constructor instead.
        /// </summary>
        public BaseTransformerView()
        {
            InitializeComponent();
            oscTrafoView.SelectedIndex = 0;
        }

        public BaseTransformerView(Transformer Transformer)
        {
            // The status form stays visible while the whole setup below runs and is disposed when
            // the using block ends.
            using (StatusForm frm = new StatusForm())
            {
                frm.Show(MainRes.TransformerView_Loading_Title,
                         MainRes.TransformerView_Loading_Init, false);
                InitializeComponent();

                CurrentTransformer = Transformer;
                boolArchive        = !(CurrentTransformer ==
                                       DataAdapterMeasurement.GetInstance);

                // details
                var scs = oscTrafoView.Groups["gr1"].Shortcuts;
                // Resource texts replace the designer's fixed English shortcut texts, looked up by
                // the names set in InitializeComponent.
                scs["scNom" ].Text = MainRes.TransformerInfo_TitRatedVolt;
                scs["scInfo"].Text = MainRes.TransformerInfo_TitNamePlate;
                scs["scGen" ].Text = MainRes.TransformerInfo_TitGeneral;
                scs["scResult"].Text = boolArchive ?
                                            MainRes.TransformerInfo_TitResults :
                                            MainRes.TransformerInfo_TitActResults;

                // alle einblenden
                AllPanels = new Control[]{ trafoConfig, trafoAddInfo,
                                           trafoSettings, trafoResults};

                // The button and label arrays are parallel, so each label belongs to the button at
                // the same position; btnEdit is not passed.
                CmdButton.SetCmdButtons(pnlCmdButtons, new[] { btnResult,
                                                               btnDiagram,
                                                               btnDelete,
                                                               btnPrint,
                                                               btnOK },
                                             new[] { MainRes.MB_btnResult,
                                             MainRes.MB_btnDiagram,
                                             MainRes.MB_btnDelete,
                                             MainRes.MB_btnPrint,
                                             MainRes.MB_btnOK });

                _config = Config.GetInstance;

                lblTitleR.Text = boolArchive ?
                    MainRes.TransformerInfo_Archive : "";

                // Each content control goes into its container's inner panel, so it scrolls with
                // pnlContent.
                trafoConfig.     pnlContentTrafoSetup.Controls.Add(_cSetup);
                trafoSettings.   pnlContentTrafoSetup.Controls.Add(_cSettings);
                trafoAddInfo.    pnlContentTrafoSetup.Controls.Add(_cAddInfo);
                trafoResults.    pnlContentTrafoSetup.Controls.Add(_cResults);

                // Index 0 is trafoConfig, the rated-voltage setup panel.
                ShowControl(0);
                oscTrafoView.SelectedIndex = 0;
                oscTrafoView.Groups[0].SelectedIndex = 0;

                // 0x0409 is the en-US locale; every other culture gets an explicit Tahoma 8 font
                // for the shortcuts.
                if (((System.Globalization.CultureInfo)_config.Culture).LCID != 0x0409)
                {
                    oscTrafoView.Groups[0].ShortcutsFont =
                      new Font("Tahoma", 8, FontStyle.Regular);
                }

                // Runs after the content controls have been added, so the recursion also gives
                // them the drag-to-scroll handlers.
                RegisterControl(pnlContent);

                SetEditEnable();
                _cAddInfo.txtName.TextChanged += txtName_TextChanged;

                _cResults.OnBtnShowClick += _cResults_OnBtnShowClick;
                _cResults.OnBtnClick     += _cResults_OnBtnClick;

                EnableKeyHandler = true;
                KeyPressHdl += c_KeyPress;
            }
        }

        /// <summary>
        /// Enter and Escape both go through btnOK_Click, so an override in a derived class also
        /// decides what these keys do.
        /// </summary>
        void c_KeyPress(object o, KeyPressEventArgs key)
        {
            if ((key.KeyChar == (Char)Keys.Enter)
             || (key.KeyChar == (Char)Keys.Escape))
                btnOK_Click(null, null);
        }

        /// <summary>
        /// A name longer than 24 characters is cut to its first 24 (a 30-character entry keeps 24),
        /// and the title then shows the cut name.
        /// </summary>
        void txtName_TextChanged(object sender, EventArgs e)
        {
            var tb = sender as TextBox2;
            if (tb.Text.Length > 24)
                tb.Text = tb.Text.Substring(0, 24);
            UpdateTitle(tb.Text);
        }

        /// <summary>
        /// Order matters: LoadProfil fills the controls, CheckInProfil runs before the form opens,
        /// and ChangedProfil is asked only after the user closes it.
        /// </summary>
        public DialogResult ShowDialog()
        {
            BackColor = pnlContent.BackColor =
                trafoSettings.cPanelContent = _cSettings.BackColor =
                trafoConfig.cPanelContent = trafoConfig.BackColor =
                _cSetup.BackColor =
                trafoAddInfo.cPanelContent = _cAddInfo.BackColor =
                trafoResults.cPanelContent = trafoResults.BackColor =
                _cResults.BackColor =
                    _config.ColorBackground.Value;

            // Resets the results control to the designer size of pnlContent, 258 by 186.
            _cResults.Size = new Size(258, 186);
            LoadProfil(CurrentTransformer);

            CurrentTransformer.CheckInProfil();

            // Starts every showing scrolled to the top.
            this.pnlContent.AutoScrollPosition = new Point(0, 0);
            DialogResult ret = base.ShowDialog();

            // Yes saves and checks the profile in again; No rejects the changes. Either way the
            // dialog result from the form is returned unchanged.
            if (CurrentTransformer.ChangedProfil())
            {
                if (MessageBox2.Show(MainRes.TransformerView_ChangedProfileTitle,
                                     MainRes.TransformerView_ChangedProfile,
                                     MessageBoxButtons.YesNo)
                  == DialogResult.Yes)
                {
                    CurrentTransformer.SaveProfil();
                    CurrentTransformer.CheckInProfil();
                }
                else
                {
                    CurrentTransformer.RejectProfileChanges();
                }
            }

            return ret;
        }

        protected virtual void btnOK_Click(object sender, EventArgs e)
        {
            Close();
        }

        protected virtual void btnEdit_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Prints the first measurement of the selected check. Any exception, such as no selected
        /// check or an empty measurement list, is swallowed, and then nothing is printed.
        /// </summary>
        protected virtual void btnPrint_Click(object sender, EventArgs e)
        {
            try
            {
                // und drucken
                UniversalPrinter.GetInstance.PrintMeasurementWithMenu(
                  CurrentTransformer,
                  CurrentTransformer.GetMeasurementsTR(_cResults.GetActualTrafoCheck)[0]
                  );
            }
            catch {}
        }

        #region Hilfsmethoden

        /// <summary>
        /// Copies AllowEdit into the three editable content controls; the results control is not
        /// touched. btnEdit ends up hidden on both paths.
        /// </summary>
        protected void SetEditEnable()
        {
            _cSetup.AllowEdit =
              _cAddInfo.AllowEdit =
              _cSettings.AllowEdit = AllowEdit;
            btnEdit.Visible = false;
            if (_config.CurrentTransformer.Profil == null)
            {
                btnEdit.Visible = false;
            }
        }

        /// <summary>
        /// Example: the name "T1" gives the resource title followed by " 'T1'"; an empty name
        /// leaves only the resource title.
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
        /// The title comes from this.CurrentTransformer, not from the trafo argument. Each
        /// container's height follows its content control once that control is loaded. The last
        /// call syncs the Diagram, Result and Print buttons with the current results selection.
        /// </summary>
        public void LoadProfil(Transformer trafo)
        {
            UpdateTitle(this.CurrentTransformer.Profil != null ?
                this.CurrentTransformer.Profil.Name : "");

            SetEditEnable();

            _cSetup.SetTrafoProfil(trafo);
            trafoConfig.Height   = _cSetup.Height;

            _cSettings.SetTrafoProfil(trafo);
            trafoSettings.Height = _cSettings.Height;

            _cAddInfo.SetTrafoProfil(trafo);
            trafoAddInfo.Height  = _cAddInfo.Height;

            _cResults.SetTrafoChecks(trafo);
            trafoResults.Height= _cResults.Height;
            _cResults_OnBtnClick(null, null);
        }

        #endregion

        #region Click angeln

        /// <summary>
        /// Walks the tree depth first and attaches the handlers to every descendant but not to ctrl
        /// itself. An exception while handling a subtree is swallowed, so the child still gets its
        /// own handlers.
        /// </summary>
        public void RegisterControl(System.Windows.Forms.Control ctrl)
        {
            foreach (Control c in ctrl.Controls)
            {
                try
                {
                    RegisterControl(c);
                }
                catch {}
                c.MouseDown += pnlSettings_MouseDown;
                c.MouseMove += pnlSettings_MouseMove;
            }
        }

        /// <summary>
        /// Press point in the coordinates of whichever control received the MouseDown.
        /// </summary>
        private Point lastMouseDown;

        void pnlSettings_MouseDown(object sender, MouseEventArgs e)
        {
            lastMouseDown = new Point(e.X, e.Y);
        }

        /// <summary>
        /// AutoScrollPosition reads back as a negative offset, so Abs gives the current scroll.
        /// Example: at offset 40, a press at y 100 and a move to y 80 give diff 20, and the new
        /// position is 60. Only moves with the left button down scroll.
        /// </summary>
        void pnlSettings_MouseMove(object sender, MouseEventArgs e)
        {
            int diff = lastMouseDown.Y - e.Y;
            if (e.Button == MouseButtons.Left)
            {
                int iactPos = pnlContent.AutoScrollPosition.Y;
                pnlContent.AutoScrollPosition =
                 new Point(0, System.Math.Abs(iactPos) + diff);
            }
        }

        #endregion

        #region Virtuelle Methoden

        /// <summary>
        /// Hooks with base values of false that derived views may override.
        /// </summary>
        protected virtual bool IsEditor
        {
            get { return false; }
        }

        /// <summary>
        /// Editing is allowed only when the profile's AddInfoTrafoSN starts with "Template",
        /// ignoring case. A null profile or serial number throws, is caught, and gives false.
        /// </summary>
        protected virtual bool AllowEdit
        {
            get
            {
                try
                {
                    return CurrentTransformer.Profil.
                      AddInfoTrafoSN.StartsWith("Template",
                        StringComparison.OrdinalIgnoreCase);
                }
                catch {}
                return false;
            }
        }

        protected virtual bool AllowClone
        {
            get
            {
                return false;
            }
        }

        protected virtual bool AllowNew
        {
            get
            {
                return false;
            }
        }
        #endregion

        #region oberen Bereich-Methoden

        /// <summary>
        /// Hides every panel and moves the chosen one to the origin, so the stacked designer
        /// positions don't matter. Delete shows only on the results panel, for a transformer other
        /// than the GetInstance object, and only when a check is selected.
        /// </summary>
        private void ShowControl(int Ctr)
        {
            foreach (Control c in AllPanels)
                c.Visible = false;

            Control item2Show = null;
            item2Show = AllPanels[Ctr];
            item2Show.Visible = true;
            item2Show.Location = new Point(0, 0);

            btnDelete.Visible = (AllPanels[Ctr] == trafoResults)
                && (CurrentTransformer != DataAdapterMeasurement.GetInstance)
                && (_cResults.GetActualTrafoCheck != null);
        }

        /// <summary>
        /// Only group 0 switches panels. An index outside AllPanels throws inside ShowControl, and
        /// that exception is swallowed here.
        /// </summary>
        private void oscTrafoView_SelectedShortcutIndexChanged(
          object sender, SelectedIndexChangedEventArgs e)
        {
            ShortcutsCollection sc = sender as ShortcutsCollection;
            if (sc == null)
                return;
            try
            {
                if (e.GroupIndex == 0)
                    ShowControl(e.ShortcutIndex);
            }
            catch {}
        }

        private void oscTrafoView_SelectedGroupIndexChanged(
          object sender, SelectedIndexChangedEventArgs e)
        {
        }

        #endregion
        #region Gespeicherte Messungen, Ergebnis

        /// <summary>
        /// The full check data is loaded before the measurement opens. The dialog shows
        /// _cResults.GetActualTrafoCheck, not the sender's TrafoCheck.
        /// </summary>
        private void _cResults_OnBtnShowClick(object sender, EventArgs e)
        {
            var cv = sender as TransformerViewResultOne;
            if (cv.TrafoCheck != null)
            {
                CurrentTransformer.LoadTrafoChecks(true,
                    Transformer.eLoadTrafoChecks.Full);

                var frm = new ShowMeasurement2(CurrentTransformer,
                                              _cResults.GetActualTrafoCheck);
                frm.ShowDialog();
            }
        }

        // man kann bei der Messung durch die Checks blättern
        private void _cResults_OnBtnClick(object sender, EventArgs e)
        {
            // The flag comes from the clicked result row, or, when called with null from
            // LoadProfil, from the current row. Without a row it stays false, which disables the
            // buttons.
            bool r = false;
            if (sender is TransformerViewResultOne)
            {
                r = ((TransformerViewResultOne)sender).TRHeader;
            }
            else
            {
                var v1 = _cResults.GetActualResultOne;
                if (v1 != null)
                    r = v1.TRHeader;
            }
            btnDiagram.Visible =
                btnResult.Enabled =
                btnPrint.Enabled = r;
        }

        /// <summary>
        /// Loads the checks only when none are loaded yet, then shows the selected check.
        /// </summary>
        private void btnResult_Click(object sender, EventArgs e)
        {
            if (CurrentTransformer != null)
            {
                if (CurrentTransformer.TrafoChecks.Length == 0)
                    CurrentTransformer.LoadTrafoChecks(true);
                var frm = new ShowMeasurement2(CurrentTransformer,
                                               _cResults.GetActualTrafoCheck);
                frm.ShowDialog();
            }
        }

        /// <summary>
        /// Uses the first measurement of the selected check. When the vector group of its first
        /// result row has an isUnk Kennzahl, no chart is shown.
        /// </summary>
        private void btnDiagram_Click(object sender, EventArgs e)
        {
            var los = CurrentTransformer.GetMeasurementsTR(
                _cResults.GetActualTrafoCheck);
            var trHeader = los[0];

            if (trHeader.GetTRResultsRows()[0].VectorGroupsRow.Kennzahl.isUnk)
                return;

            using (var frm = new ShowChart(CurrentTransformer, trHeader))
            {
                frm.ShowDialog();
            }
        }

        /// <summary>
        /// The confirmation shows the check's date in the user's date format. After the delete the
        /// list is rebuilt, and the selection moves one index below the old one: deleting at index
        /// 2 selects index 1.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            // alle TrafoChecks holen
            var tc = _cResults.GetActualTrafoCheck;
            string item = string.Format(MainRes.SelectMeasurement_Delete,
                _config.UserDateTimeFormat.ToStringDateTime(tc.Date));

            if (MessageBox2.Show(MainRes.Status_Warning, item,
                                 MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                int i = _cResults._ActiveMeasurement;
                CurrentTransformer.DeleteTrafoCheck(tc);
                _cResults.SetTrafoChecks(CurrentTransformer);
                _cResults.ChangeTrafoCheck(i - 1);
            }
        }
        #endregion

        #region WinForm-Klimmzüge (Dispose, InitializeComponent)

        private System.ComponentModel.IContainer components;
        protected System.Windows.Forms.Panel pnlContent;
        private System.Windows.Forms.Button btnOK;
        protected TransformerViewContent trafoConfig;
        protected TransformerViewContent trafoSettings;
        protected TransformerViewContent trafoAddInfo;
        protected TransformerViewContent trafoResults;
        private System.Windows.Forms.Button btnEdit;
        private System.Windows.Forms.Panel pnlCmdButtons;
        private Resco.Controls.OutlookControls.OutlookShortcutBar oscTrafoView;
        private System.Windows.Forms.Panel pnlTitel;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Button btnPrint;
        private System.Windows.Forms.Button btnResult;
        private System.Windows.Forms.Label lblTitleR;
        private System.Windows.Forms.Button btnDiagram;
        private System.Windows.Forms.Button btnDelete;

        /// <summary>
        /// Disposes the designer container only on an explicit Dispose, then the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout for a 320 by 240 screen. The four containers are stacked at y 3, 102,
        /// 172 and 240 inside the scrollable pnlContent, until ShowControl shows one at a time. The
        /// group and shortcut names set here are the keys the constructor looks up.
        /// </summary>
        private void InitializeComponent()
        {
            Resco.Controls.OutlookControls.Group group1 =
                new Resco.Controls.OutlookControls.Group();
            Resco.Controls.OutlookControls.Shortcut shortcutNominal =
                new Resco.Controls.OutlookControls.Shortcut();
            Resco.Controls.OutlookControls.Shortcut shortcutInfo =
                new Resco.Controls.OutlookControls.Shortcut();
            Resco.Controls.OutlookControls.Shortcut shortcutGeneral =
                new Resco.Controls.OutlookControls.Shortcut();
            Resco.Controls.OutlookControls.Shortcut shortcutResult =
                new Resco.Controls.OutlookControls.Shortcut();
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
            this.pnlContent.Anchor =
            ((System.Windows.Forms.AnchorStyles)
              ((((System.Windows.Forms.AnchorStyles.Top |
              System.Windows.Forms.AnchorStyles.Bottom)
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
            this.btnOK.Font = new System.Drawing.Font("Tahoma", 9F,
                  System.Drawing.FontStyle.Regular);
            this.btnOK.Location = new System.Drawing.Point(262, 3);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(58, 25);
            this.btnOK.TabIndex = 4;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnEdit
            // 
            this.btnEdit.Font = new System.Drawing.Font("Tahoma", 9F,
                  System.Drawing.FontStyle.Regular);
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
            this.btnDelete.Font = new System.Drawing.Font("Tahoma", 9F,
                  System.Drawing.FontStyle.Regular);
            this.btnDelete.Location = new System.Drawing.Point(155, 3);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(58, 25);
            this.btnDelete.TabIndex = 18;
            this.btnDelete.Text = "Delete";
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnDiagram
            // 
            this.btnDiagram.Font = new System.Drawing.Font("Tahoma", 9F,
                  System.Drawing.FontStyle.Regular);
            this.btnDiagram.Location = new System.Drawing.Point(70, 3);
            this.btnDiagram.Name = "btnDiagram";
            this.btnDiagram.Size = new System.Drawing.Size(58, 25);
            this.btnDiagram.TabIndex = 17;
            this.btnDiagram.Text = "Diagram";
            this.btnDiagram.Click += new System.EventHandler(this.btnDiagram_Click);
            // 
            // btnResult
            // 
            this.btnResult.Font = new System.Drawing.Font("Tahoma", 9F,
                  System.Drawing.FontStyle.Regular);
            this.btnResult.Location = new System.Drawing.Point(4, 3);
            this.btnResult.Name = "btnResult";
            this.btnResult.Size = new System.Drawing.Size(58, 25);
            this.btnResult.TabIndex = 16;
            this.btnResult.Text = "Result";
            this.btnResult.Click += new System.EventHandler(this.btnResult_Click);
            // 
            // btnPrint
            // 
            this.btnPrint.Font = new System.Drawing.Font("Tahoma", 9F,
                  System.Drawing.FontStyle.Regular);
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
            group1.GradientBackColor =
              new Resco.Controls.OutlookControls.GradientColor(
                System.Drawing.Color.Transparent,
                System.Drawing.Color.Transparent,
                Resco.Controls.OutlookControls.FillDirection.Horizontal);
            group1.Name = "gr1";
            shortcutNominal.Name = "scNom";
            shortcutNominal.Text = "Rated voltage";
            shortcutInfo.Name = "scInfo";
            shortcutInfo.Text = "Add Info";
            shortcutGeneral.Name = "scGen";
            shortcutGeneral.Text = "General";
            shortcutResult.Name = "scResult";
            shortcutResult.Text = "Results";
            group1.Shortcuts.Add(shortcutNominal);
            group1.Shortcuts.Add(shortcutInfo);
            group1.Shortcuts.Add(shortcutGeneral);
            group1.Shortcuts.Add(shortcutResult);
            group1.ShortcutsBackColor = System.Drawing.Color.White;
            group1.ShortcutsFont = new System.Drawing.Font("Tahoma", 8F,
              System.Drawing.FontStyle.Regular);
            group1.Text = "Info";
            group1.ShortcutsWidth = 61;
            this.oscTrafoView.Groups.Add(group1);
            this.oscTrafoView.GroupsBackColor = System.Drawing.Color.LawnGreen;
            this.oscTrafoView.GroupsFont = new System.Drawing.Font("Tahoma",
              8F, System.Drawing.FontStyle.Bold);
            this.oscTrafoView.Location = new System.Drawing.Point(1, 23);
            this.oscTrafoView.Name = "oscTrafoView";
            this.oscTrafoView.SelGroupsBackColor = System.Drawing.Color.Blue;
            this.oscTrafoView.ShowGroups = false;
            this.oscTrafoView.Size = new System.Drawing.Size(61, 185);
            this.oscTrafoView.TabIndex = 2;
            this.oscTrafoView.Text = "Info";
            this.oscTrafoView.SelectedShortcutIndexChanged +=
              new Resco.Controls.OutlookControls.SelectedIndexChangedEventHandler(
                this.oscTrafoView_SelectedShortcutIndexChanged);
            this.oscTrafoView.SelectedGroupIndexChanged +=
              new Resco.Controls.OutlookControls.SelectedIndexChangedEventHandler(
                this.oscTrafoView_SelectedGroupIndexChanged);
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
            this.lblTitleR.Font = new System.Drawing.Font("Tahoma", 10F,
              System.Drawing.FontStyle.Bold);
            this.lblTitleR.ForeColor = System.Drawing.Color.White;
            this.lblTitleR.Location = new System.Drawing.Point(205, 2);
            this.lblTitleR.Name = "lblTitleR";
            this.lblTitleR.Size = new System.Drawing.Size(113, 19);
            this.lblTitleR.Text = "lblTitleR";
            this.lblTitleR.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblTitle
            // 
            this.lblTitle.Font = new System.Drawing.Font("Tahoma", 10F,
              System.Drawing.FontStyle.Bold);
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

    }
}
