/*
 * Shows one transformer's profile and measurement results in a full-screen dialog whose left
 * shortcut bar switches between four content panels: rated values, nameplate info, limits and
 * results. The constructor places the four content controls into their host panels, labels the
 * shortcuts and wires events; ShowDialog then loads the profile into every control, pushes the
 * stored rated currents into the setup control and blocks until the form closes. After closing, it
 * writes any changed rated currents back to the tap rows as floats and saves the transformer if
 * its profile or measurements changed. Dragging with the left button anywhere inside the content
 * area scrolls it vertically.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Peldetix.Library.CE.Forms;
using Peldetix.Library.CT1.MeasurementWinding;

using Peldetix.DataAdapter;
using static Peldetix.DataAdapter.TrafoProfilStructure;

using System.Drawing;

using Peldetix.Firmware.CT1.DataAdapters;
using Peldetix.Firmware.CT1.Res;

using Resco.Controls.OutlookControls;
using Peldetix.Library.CE.Controls;


namespace Peldetix.Firmware.CT1.MeasurementData
{
    /// <summary>
    /// base transfomer view
    /// </summary>
    internal partial class BaseTransformerView : Peldetix.Library.CE.Forms.ExtendedForm
    {
        #region data
        /// <summary>
        /// the displayed transformer
        /// </summary>
        public Transformer CurrentTransformer;

        /// <summary>
        /// config, from Main
        /// </summary>
        protected Config _config;

        /// <summary>
        /// create from data base?
        /// </summary>
        bool boolArchive;

        /// <summary>
        /// Content controls hosted inside the four TransformerViewContent panels; the constructor
        /// adds each to its panel's pnlContentTrafoSetup.
        /// </summary>
        protected TransformerViewSetup _cSetup = new TransformerViewSetup ();
        protected TransformerViewAddInfo _cAddInfo = new TransformerViewAddInfo();
        protected TransformerViewSettings _cSettings = new TransformerViewSettings();
        protected TransformerViewResults _cResults = new TransformerViewResults();

        /// <summary>
        /// Panels in shortcut order, so a shortcut index maps straight to a panel: 0 rated values,
        /// 1 nameplate info, 2 limits (trafoSettings), 3 results.
        /// </summary>
        System.Windows.Forms.Control[] AllPanels;

        /// <summary>
        /// the profil has been changed
        /// </summary>
        public bool ProfilChanged;

        /// <summary>
        /// show resultbuttons?
        /// </summary>
        bool _ShowResultButtons = true;

        /// <summary>
        /// Point of the last mouse press inside the content area; drag scrolling measures from
        /// here, not from the previous move.
        /// </summary>
        Point lastMouseDown = new Point ();
        #endregion


        #region constructor

        /// <summary>
        /// default
        /// </summary>
	    public BaseTransformerView ()
        {
            // Only builds the controls; CurrentTransformer, _config and AllPanels stay unset with
            // this constructor.
            InitializeComponent ();
            oscTrafoView.SelectedIndex = 0;
        }

        /// <summary>
        /// constructor with transformer
        /// </summary>
        /// <param name="Transformer">transformer</param>
        /// <param name="ShowNewestTrafoCheck"></param>
        public BaseTransformerView ( Transformer Transformer, bool ShowNewestTrafoCheck )
        {
            InitializeComponent ();
            CurrentTransformer = Transformer;

            // The transformer counts as archived when it is not the live measurement instance;
            // this picks the results caption, the archive title and whether Delete can appear.
            boolArchive = ( CurrentTransformer != DataAdapterMeasurement.GetInstance ) ;

            ShortcutsCollection shortcutsCollection = oscTrafoView.Groups[ "gr1" ].Shortcuts;
            shortcutsCollection[ "scNom" ].Text = MainRes.TransformerInfo_TitRatedCurr;
            shortcutsCollection[ "scInfo" ].Text = MainRes.TransformerInfo_TitNamePlate;
            shortcutsCollection[ "scGen" ].Text = @"Limits";
            shortcutsCollection[ "scResult" ].Text = boolArchive ? MainRes.TransformerInfo_TitResults : MainRes.TransformerInfo_TitActResults;


            // Must be filled before ShowControl(0) below, which indexes it.
            AllPanels = new System.Windows.Forms.Control[] { trafoConfig, trafoAddInfo, trafoSettings, trafoResults };
            trafoSettings.Visible = false ;

            CmdButton.SetCmdButtons( pnlCmdButtons, new Button[] { btnResult, btnDiagram, btnDelete, btnPrint, btnOK },
                new string[] { MainRes.MB_btnResult, MainRes.MB_btnDiagram, MainRes.MB_btnDelete,  MainRes.MB_btnPrint, MainRes.MB_btnOK } );

            // Read before the culture check below, which uses it.
            _config = Config.GetInstance;
            lblTitleR.Text = boolArchive ? MainRes.TransformerInfo_Archive : "" ;

            trafoConfig.pnlContentTrafoSetup.Controls.Add(_cSetup);
            trafoSettings.pnlContentTrafoSetup.Controls.Add(_cSettings);
            trafoAddInfo.pnlContentTrafoSetup.Controls.Add(_cAddInfo);
            trafoResults.pnlContentTrafoSetup.Controls.Add(_cResults);
            ShowControl(0);
            oscTrafoView.SelectedIndex = 0;
            oscTrafoView.Groups[ 0 ].SelectedIndex = 0;

            // For any culture other than US English (LCID 1033), the shortcut captions get an
            // explicit 8 pt font.
            if ( _config.Culture.LCID != 1033 )   oscTrafoView.Groups[ 0 ].ShortcutsFont = new Font ("Tahoma", 8, FontStyle.Regular);

            // Runs after the content controls are added so that their nested children also get the
            // drag-scroll handlers.
            RegisterControl(pnlContent);

            // Needs CurrentTransformer, since AllowEdit reads its profile.
            SetEditEnable ();

            _cAddInfo.txtName.TextChanged += new EventHandler(txtName_TextChanged);
            _cResults.OnBtnShowClick += new EventHandler (_cResults_OnBtnShowClick);
            _cResults.OnBtnClick += new EventHandler(_cResults_OnBtnClick);

            EnableKeyHandler = true;
            this.KeyPressHdl += new KeyPressEventHandler(c_KeyPress);

        }

        /// <summary>
        /// Enter and Escape both close the form through the OK handler, so the write-back and save
        /// in ShowDialog run either way.
        /// </summary>
        void c_KeyPress( object o, KeyPressEventArgs key )
        {
            if ( key.KeyChar == '\r' || key.KeyChar == (char)27 ) btnOK_Click ( null, null );
        }

        /// <summary>
        /// Limits the name to 24 characters; setting Text again raises this handler once more with
        /// the shortened text, which then passes unchanged.
        /// </summary>
        void txtName_TextChanged(object sender, EventArgs e)
        {
            TextBox2 c = sender as TextBox2;
            if (c.Text.Length > 24) c.Text = c.Text.Substring(0, 24);
            UpdateTitle(c.Text);

        }
        #endregion


        #region overloaded ShowDialog
        //------------------------------------------------------------------------------------
        /// <summary>
        /// shows static button-rows
        /// </summary>
        /// <returns>recult from messageboxbutton</returns>
        public DialogResult ShowDialog ()
        {
            // Shows the result buttons by default.
            return ShowDialog( true );
        }

        /// <summary>
        /// compare float with double, NaN-able to assign a NaN-double to NaN-float 
        /// </summary>
        /// <param name="dest"></param>
        /// <param name="src"></param>
        /// <returns></returns>
        bool ValueEqual (float dest, double src)
        {
            // Returns true when the two values differ, either because only one is NaN or because
            // they compare unequal; e.g. dest 2.0f, src 1.5 gives true, so the caller writes 1.5
            // back.
            return double.IsNaN (src) != float.IsNaN (dest) || src != dest;
        }

        /// <summary>
        /// Loads the transformer into all panels, shows the form modally, then stores edited rated
        /// currents and saves when anything changed; ProfilChanged reports whether a save happened.
        /// </summary>
        public DialogResult ShowDialog (bool ShowResultButtons )
        {
            _ShowResultButtons = ShowResultButtons;

            this.BackColor = pnlContent.BackColor = trafoSettings.cPanelContent = _cSettings.BackColor = trafoConfig.cPanelContent = trafoConfig.BackColor = _cSetup.BackColor = trafoAddInfo.cPanelContent = _cAddInfo.BackColor = trafoResults.cPanelContent = trafoResults.BackColor = _cResults.BackColor = _config.ColorBackground.Value;
            // Fixes the results control to the size of pnlContent (258 x 186).
            _cResults.Size = new Size (258, 186);

            LoadProfil (CurrentTransformer);
            CurrentTransformer.CheckInProfil();
            CurrentTransformer.GetWindingSystem(Peldetix.DataAdapter.DataAdapter.WS.Primary);//fill the self made member alLWS

            // Looks up the primary tap labelled "H1-H2"; stays null if there is none, and both
            // later uses check for that.
            SetupTapsRow hv1Row = CurrentTransformer.GetTaps(CurrentTransformer.GetWindingSystem(Peldetix.DataAdapter.DataAdapter.WS.Primary)).ToList().Where(r => r.Bezeichnung == "H1-H2").FirstOrDefault();

            WindingSystemRow wsRow = CurrentTransformer.GetWindingSystem (Peldetix.DataAdapter.DataAdapter.WS.Secondary);
            // Pushes each secondary tap's stored rated current into the setup control, keyed by a
            // Winding built from the tap label.
            foreach (SetupTapsRow str in CurrentTransformer.GetTaps(wsRow).ToList() )
            {
                double inom = str.Inom;

                Winding tapWinding = new Winding(str.Bezeichnung);
                _cSetup.SetInom (tapWinding, inom );

            }
            if (hv1Row != null)
            {
                _cSetup.SetInom(new Winding('H',1,2), hv1Row.Inom );
            }
            
            btnResult.Visible = _ShowResultButtons;
            // Resets the drag scroll to the top before showing.
            pnlContent.AutoScrollPosition = new Point(0, 0);//scroll to beg
            // Blocks until the form closes; everything below works on the values left in the setup
            // control.
            DialogResult result = base.ShowDialog();

            //assign Knm back to db-conform float
            Winding winding;
            float fValue;
            List<SetupTapsRow> lstSetupTapRow;
            // Uses the same secondary winding system captured before the dialog, so the rows match
            // the ones loaded above.
            lstSetupTapRow = CurrentTransformer.GetTaps(wsRow).ToList();

            //retrieve Winding instances
            foreach (SetupTapsRow str in lstSetupTapRow)
            {
                winding = new Winding(str.Bezeichnung);//for retrieving rated voltage
                // Rated values are kept as float in the database, so the double from the setup
                // control is narrowed before comparison.
                fValue = (float)_cSetup.Inom(winding);
                // Writes only on a difference, so unchanged rows do not count as changes in
                // ChangedProfil.
                if (ValueEqual( str.Inom, fValue)) str.Inom = fValue;
            }
            // The H1-H2 rated current is taken from the setup control's InomSec value.
            double knmSec = _cSetup.InomSec ();
            if ( hv1Row != null && ValueEqual(hv1Row.Inom, (float)knmSec) )
            {
                hv1Row.Inom = (float)knmSec;
            }
            // Saves and checks the profile in again only when the profile or the measurements
            // changed.
            if (CurrentTransformer.ChangedProfil() || CurrentTransformer.ChangedMeasurements())
            {
                CurrentTransformer.SaveAll();
                CurrentTransformer.CheckInProfil();
                ProfilChanged = true;
            }
            else ProfilChanged = false;
            return result;
        }

        /// <summary>
        /// This ShowDialog-overload returns windings
        /// </summary>
        /// <param name="windingselection">Not allowed to be null</param>
        /// <param name="ShowResultButtons">show or not the browse to result/diagram buttons</param>
        /// <returns>Dialog result, as if this was shown as modal by Show()</returns>
        public DialogResult ShowDialog(ref WindingSelection windingselection, bool ShowResultButtons)
        {
            // Runs the full show, write-back and save sequence first; the setup control's winding
            // selection is read only after the dialog has closed.
            DialogResult dr = ShowDialog(ShowResultButtons);

            windingselection = _cSetup.Windings;

            return dr;
        }
        #endregion

        #region events
        //------------------------------------------------------------------------------------
        protected virtual void btnOK_Click(object sender, EventArgs e)
        {
            // Closing ends base.ShowDialog, which lets the write-back in ShowDialog(bool)
            // continue.
            Close();
        }

        //------------------------------------------------------------------------------------
        protected virtual void btnEdit_Click(object sender, EventArgs e)
        {
        }

        protected virtual void btnPrint_Click(object sender, EventArgs e)
        {
        }
        #endregion

        #region private
        //------------------------------------------------------------------------------------
        protected void SetEditEnable()
        {
            // Setup, nameplate and limits panels follow AllowEdit; the results panel is not
            // changed here.
            _cSetup.AllowEdit = AllowEdit;
            _cAddInfo.AllowEdit = AllowEdit;
            _cSettings.AllowEdit = AllowEdit;
            btnEdit.Visible = !AllowEdit && IsEditor;
            btnEdit.Visible = false;
        }

        void UpdateTitle(string s)
        {
            lblTitle.Text = MainRes.TransformerView_Title;
            // Cuts to 24 characters and adds the name in quotes only when it is non-empty; e.g.
            // "T1" gives the title followed by " 'T1'".
            if (s.Length > 24) s = s.Substring(0, 24);
            if (s.Length > 0) lblTitle.Text += string.Format(@" '{0}'", s);
        }

        /// <summary>
        /// Fills all four content controls from the transformer and sizes each host panel to the
        /// height of its content control.
        /// </summary>
        public void LoadProfil(Transformer trafo)
        {
            {
                if (CurrentTransformer.Profil != null)
                {
                    UpdateTitle(CurrentTransformer.Profil.Name);
                }
                else
                {
                    UpdateTitle("");
                }

                SetEditEnable ();

                _cSetup.SetTrafoProfil (trafo);
                trafoConfig.Height = _cSetup.Height;

                _cSettings.SetTrafoProfil(trafo);
                trafoSettings.Height = _cSettings.Height;

                _cAddInfo.SetTrafoProfil(trafo);
                trafoAddInfo.Height = _cAddInfo.Height;

                // The host panel height is copied after filling, since the content decides the
                // height.
                _cResults.SetTrafoChecks(trafo);
                trafoResults.Height = _cResults.Height;

                // Betaetigung des Results-Button laedt die vorhandenen Messwerte
                _cResults_OnBtnClick(null, null);
            }
        }

        /// <summary>
        /// registers all controls to pnlSettings to detect mousescroll
        /// </summary>
        /// <param name="ctrl"></param>
        public void RegisterControl(System.Windows.Forms.Control ctrl)
        {
            // Walks the control tree depth-first and hooks every descendant, but not ctrl itself;
            // each call adds handlers again.
            foreach (System.Windows.Forms.Control c in ctrl.Controls)
            {
                try
                {
                    // A failure while hooking a subtree is ignored, and c itself still gets its
                    // handlers.
                    RegisterControl(c);
                }
                catch
                {
                }
                c.MouseDown += new MouseEventHandler(pnlSettings_MouseDown);
                c.MouseMove += new MouseEventHandler(pnlSettings_MouseMove);
            }
        }

        /// <summary>
        /// mouse down for scroll in transformer context
        /// </summary>
        private void pnlSettings_MouseDown(object sender, MouseEventArgs e)
        {
            lastMouseDown = new Point(e.X, e.Y);
        }

        /// <summary>
        /// mouse move for scroll in transformer context
        /// </summary>
        private void pnlSettings_MouseMove(object sender, MouseEventArgs e)
        {
            // The distance is measured from the press point, so a drag upward (smaller Y) gives a
            // positive diff and scrolls further down.
            int diff = (lastMouseDown.Y - e.Y);
            if (e.Button == MouseButtons.Left)
            {
                int vkOld = pnlContent.AutoScrollPosition.Y;
                // AutoScrollPosition reads back negative while it is set with positive values,
                // hence Math.Abs; e.g. read -40 with diff 10 sets position 50.
                pnlContent.AutoScrollPosition = new Point(0, Math.Abs(vkOld) + diff);
            }
        }

        /// <summary>
        /// Derived views override this; no edit permission here.
        /// </summary>
        protected virtual bool IsEditor
        {
            get { return false; }
        }

        /// <summary>
        /// Editing is allowed only for profiles whose nameplate serial number starts with
        /// "Template", in any case; a null profile or serial number throws inside the try and gives
        /// false.
        /// </summary>
        protected virtual bool AllowEdit
        {
            get
            {
                try
                {// einstellung müssen auch zur Messzeit noch verändert werden können
                    return CurrentTransformer.Profil.AddInfoTrafoSN.StartsWith("Template", StringComparison.OrdinalIgnoreCase);
                }
                catch
                {
                }
                return false ;

            }
        }

        /// <summary>
        /// Overridable; false here.
        /// </summary>
        protected virtual bool AllowClone
        {
            get { return false ; }
        }

        protected virtual bool AllowNew
        {
            get { return false ; }
        }


        // verwalten der Sicht
        //------------------------------------------------------------------------------------
        void ShowControl ( Int32 Ctr )
        {
            // Hides every panel, then shows the chosen one at the top of the scroll area; an index
            // outside 0..3 throws.
            foreach ( System.Windows.Forms.Control c in AllPanels )
            {
                c.Visible = false ;
            }
            System.Windows.Forms.Control ctrShow = AllPanels[ Ctr ];
            ctrShow.Visible = true;
            ctrShow.Location = new Point ( 0, 0 );
            // Delete is offered only on the results panel, for an archived transformer, while a
            // result is selected.
            btnDelete.Visible = AllPanels[ Ctr ] == trafoResults && CurrentTransformer != DataAdapterMeasurement.GetInstance && _cResults.GetActualTrafoCheck != null;

        }

        void oscTrafoView_SelectedShortcutIndexChanged(object sender, Resco.Controls.OutlookControls.SelectedIndexChangedEventArgs e)
        {
            ShortcutsCollection o = sender as ShortcutsCollection;
            // Ignores events whose sender is not a shortcut collection.
            if (o == null) return;
            try
            {

                // Only the first group switches panels; a failure in ShowControl is swallowed.
                if ( e.GroupIndex == 0 )
                {
                    ShowControl(e.ShortcutIndex);
                }

            }
            catch { }


        }

        void oscTrafoView_SelectedGroupIndexChanged(object sender, Resco.Controls.OutlookControls.SelectedIndexChangedEventArgs e)
        {
        }

        void _cResults_OnBtnShowClick(object sender, EventArgs e)
        {
            TransformerViewResultOne c = sender as TransformerViewResultOne;
            TrafoCheckRow testrow = c.TrafoCheck;
        }

        /// <summary>
        /// Decides whether the current result has a header (CTHeader), from the clicked result or,
        /// when called without one, from the result already selected.
        /// </summary>
        void _cResults_OnBtnClick(object sender, EventArgs e)
        {
            bool b = false ;
            if (sender is TransformerViewResultOne)
                b = ( sender as TransformerViewResultOne ).CTHeader;
            else
            {
                TransformerViewResultOne r = _cResults.GetActualResultOne;
                if (r != null)
                    b = r.CTHeader;
            }


            // Data shows only for a result with a header and when the caller asked for result
            // buttons; Print is enabled by the header alone.
            btnResult.Visible = b  && _ShowResultButtons ;
            btnPrint.Enabled = b;
        }

        void btnResult_Click(object sender, EventArgs e)
        {
            try
            {
                TrafoCheckRow row = _cResults.GetActualTrafoCheck;
                // Loads the transformer's checks first when none are loaded yet.
                if ( testTrafocheck() )
                {
                    // change db back from DataAdapyterMeasurement to this
                    CurrentTransformer.DeLoadHeaderResults ();
                    // Reloads header values, profile and measurements for the selected check, then
                    // opens them in the live measurement form.
                    CurrentTransformer.LoadMeasurements(row, Transformer.eLoadTrafoChecks.HeaderValues_Profile_Measurements);
                    frmMeasurementLive.GetInstance().ShowDialog ( CurrentTransformer, true, true, null);
                }
            }
            catch (Exception)
            {
                // Any failure while loading or showing ends in this one message.
                MessageBox2.Show("could not load");
            }
        }

        void btnDiagram_Click(object sender, EventArgs e)
        {
        }

        bool testTrafocheck()
        {
            // Returns false only when there is no transformer; an empty check list is loaded, not
            // rejected.
            bool back = (CurrentTransformer != null)  ;
            if (back && CurrentTransformer.TrafoChecks.Length == 0 )
                CurrentTransformer.LoadTrafoChecks ( true, Transformer.eLoadTrafoChecks.HeaderValues_Profile_Measurements);
            return back;
        }

        void btnDelete_Click(object sender, EventArgs e)
        {
            TrafoCheckRow row = _cResults.GetActualTrafoCheck;
            // The confirmation names the check by its date in the user's date format.
            string text = string.Format(MainRes.SelectMeasurement_Delete, _config.UserDateTimeFormat.ToStringDateTime(row.Date));
            if (MessageBox2.Show ( MainRes.Status_Warning, text, MessageBoxButtons.YesNo ) == DialogResult.Yes)
            {
                // The selected position is remembered before deletion so the previous one can be
                // selected after the list is rebuilt; e.g. position 3 selects 2.
                int pos = _cResults._ActiveMeasurement;
                CurrentTransformer.DeleteTrafoCheck(row);
                _cResults.SetTrafoChecks (CurrentTransformer);
                _cResults.ChangeTrafoCheck ( pos - 1);
                // Can only stay visible or turn hidden here, hiding once no check remains
                // selected.
                btnDelete.Visible = btnDelete.Visible && _cResults.GetActualTrafoCheck != null;


            }
        }
        #endregion
    }
}
