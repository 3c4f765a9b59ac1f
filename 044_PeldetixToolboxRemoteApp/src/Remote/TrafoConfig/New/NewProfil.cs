/*
 * Runs a wizard that builds a new transformer profile: step 0 shows the identification editor,
 * step 1 the primary winding editor, and steps 2 to 10 the nine vector editors, one at a time
 * inside pnlControls. Next and Back first call SwitchStep, which moves _CurrentStep by reference
 * and sets up the buttons, then assign CurrentStep, which swaps the shown control. Going forward
 * from step 0 splits the typed transformer type into the editors, and going back joins them again.
 * Finish writes everything into a new transformer through the Archiv adapter.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Peldetix.DataAdapter;
using LibMain;
using Peldetix.Toolbox.RemoteApp.Remote.DataAdapters;

namespace Peldetix.Toolbox.RemoteApp.Remote.TrafoConfig.New
{
    public partial class NewProfil : DevExpress.XtraBars.Ribbon.RibbonForm
    {
        private Archiv Adapter;
        /// <summary>
        /// Assigned in Finish before DialogResult becomes OK, so a caller can read it after an OK
        /// result.
        /// </summary>
        public Transformer CurrentTransformer;

        private int _CurrentStep;
        /// <summary>
        /// Clears the panel and shows the step's control: 0 identification, 1 primary winding, 2
        /// and up Vectors[value - 2], so only 0 to 10 are valid. Back is hidden on step 0.
        /// </summary>
        private int CurrentStep
        {
            get { return _CurrentStep; }
            set
            {
                pnlControls.Controls.Clear();
                Control currentControl = new Control();
                switch (value)
                {
                    case 0:
                        currentControl = _StepControls.ProfilIdentification;
                        break;
                    case 1:
                        currentControl = _StepControls.WindingPrimary;
                        break;
                    default:
                        currentControl = Vectors[value - 2];
                        break;
                }
                pnlControls.Controls.Add(currentControl);
                CenterControl(currentControl);

                _CurrentStep = value;
                btnBack.Visible = value > 0;
            }
        }
        /// <summary>
        /// Holds the two fixed step controls; the constructor creates them and marks the winding
        /// editor as the primary winding system.
        /// </summary>
        private struct StepControl
        {
            public ProfilIdentificationExt ProfilIdentification;
            public WindingEditor WindingPrimary;

            public StepControl(bool test)
            {
                ProfilIdentification = new ProfilIdentificationExt();
                WindingPrimary = new WindingEditor();
                WindingPrimary.WindingSystemSec = DataAdapter.DataAdapter.WS.Primary;
            }
        }
        StepControl _StepControls = new StepControl(true);
        /// <summary>
        /// Nine editors for Secondary through Denary; index i belongs to step i + 2.
        /// </summary>
        private VectorEditor[] Vectors = { new VectorEditor(DataAdapter.DataAdapter.WS.Secondary),
                                             new VectorEditor(DataAdapter.DataAdapter.WS.Tertiary), 
                                             new VectorEditor(DataAdapter.DataAdapter.WS.Quaternary),
                                             new VectorEditor(DataAdapter.DataAdapter.WS.Quinary),
                                             new VectorEditor(DataAdapter.DataAdapter.WS.Senary),
                                             new VectorEditor(DataAdapter.DataAdapter.WS.Septenary),
                                             new VectorEditor(DataAdapter.DataAdapter.WS.Octonary),
                                             new VectorEditor(DataAdapter.DataAdapter.WS.Nonary),
                                             new VectorEditor(DataAdapter.DataAdapter.WS.Denary)};
        /// <summary>
        /// Setting CurrentStep to 0 shows the identification control; SwitchStep with DoStep false
        /// then sets up the buttons for step 0 without moving.
        /// </summary>
        public NewProfil(Archiv Adapter)
        {
            InitializeComponent();
            this.Adapter = Adapter;
             
            _StepControls.WindingPrimary.WindingChanged += new EventHandler(WindingPrimary_WindingChanged);


            CurrentStep = 0;
            SwitchStep(ref _CurrentStep, true, false);
        }
        /// <summary>
        /// The flag is true for the Denary editor or when Vectors[CurrentStep - 1] is unused; on
        /// step 1 that index is 0, the secondary editor.
        /// </summary>
        private void WindingPrimary_WindingChanged(object sender, EventArgs e)
        {
            foreach (VectorEditor item in Vectors)
            {
                item.SetVector(_StepControls.WindingPrimary.CurrentID, item.WindingSystemSec == DataAdapter.DataAdapter.WS.Denary || !Vectors[CurrentStep - 1].Use);
            }
        }
        /// <summary>
        /// With integer division, a 200 x 100 control in the 335 x 302 panel gets Top 151 - 50 =
        /// 101 and Left 167 - 100 = 67.
        /// </summary>
        private void CenterControl(Control ctrl)
        {
            ctrl.Top = (pnlControls.Height / 2) - (ctrl.Height / 2);
            ctrl.Left = (pnlControls.Width / 2) - (ctrl.Width / 2);
        }
        /// <summary>
        /// Step is passed as ref _CurrentStep, so the field changes at once and CurrentStep already
        /// returns the new step when btnFinish is set at the end; Finish is disabled only on step
        /// 0. The caller must then assign CurrentStep to show the matching control.
        /// </summary>
        private void SwitchStep(ref int Step, bool Forward, bool DoStep)
        {
            if (DoStep)
                if (Forward) Step++;
                else Step--;
            switch (Step)
            {
                case 0:
                    // Returning from step 1 rebuilds the type string from the primary Schaltgruppe
                    // followed by WindingSecId and VectorGroup of every used editor, in array
                    // order.
                    if (!Forward)
                    {
                        string nTrafoType = _StepControls.WindingPrimary.Schaltgruppe;
                        foreach (VectorEditor item in Vectors)
                        {
                            if (item.Use)
                                nTrafoType = nTrafoType + item.WindingSecId + item.VectorGroup;
                        }
                        _StepControls.ProfilIdentification.TrafoType = nTrafoType;
                    }
                    btnNext.Text = DataAdapter.DataAdapter.WS.Primary.ToString();
                    btnNext.Visible = true;
                    break;
                case 1:

                    _StepControls.WindingPrimary.SetButtons();

                    if (Forward)
                    {
                        //Schaltgruppe
                        System.Collections.ArrayList lSchaltgruppe = ProfilTypes.GetTrafoTypeSplit(_StepControls.ProfilIdentification.TrafoType);
                        if (lSchaltgruppe.Count >= 1)
                        {
                            try
                            {
                                ValidateWindingSystem(lSchaltgruppe[0]);
                                _StepControls.WindingPrimary.Schaltgruppe = ((ProfilTypes.strWinding)lSchaltgruppe[0]).PrimId;
                                // Clearing every Use first keeps editors from a longer earlier
                                // type from staying active.
                                foreach (VectorEditor item in Vectors)
                                    item.Use = false;
                                // The split list holds the primary winding at index 0, then pairs
                                // of winding and vector group; five entries run the loop with i =
                                // 1 and i = 3, filling Vectors[0] and Vectors[1].
                                int i = 1, v = 0;
                                DataAdapter.DataAdapter.WS WS = DataAdapter.DataAdapter.WS.Secondary;
                                while (i < lSchaltgruppe.Count)
                                {
                                    ValidateWindingSystem(lSchaltgruppe[i]);
                                    ValidateVectorGroup(lSchaltgruppe[i + 1]);
                                    Vectors[v].WindingSecId = ((ProfilTypes.strWinding)lSchaltgruppe[i]).SecId;
                                    Vectors[v].VectorGroup = (ProfilTypes.VectorGroups)lSchaltgruppe[i + 1];
                                    Vectors[v].Use = true;
                                    i = i + 2;
                                    v++;
                                    WS++;
                                }
                            }
                            catch (Exception ex)
                            {
                                // Any exception here, such as a wrong entry type, a missing vector
                                // group after the last winding or more than nine pairs, shows a
                                // warning and resets _CurrentStep to 0, so btnNext_Click then
                                // shows identification again.
                                DevExpress.XtraEditors.XtraMessageBox.Show(ex.Message, MainRes.strWarning, MessageBoxButtons.OK);
                                _CurrentStep = 0;
                                SwitchStep(ref _CurrentStep, true, false);
                            }
                        }
                    }
                    btnBack.Text = "ID";
                    btnNext.Text = DataAdapter.DataAdapter.WS.Secondary.ToString();
                    btnNext.Visible = true;
                    break;
                default:
                    VectorEditor ctrl = Vectors[Step - 2];
                    ctrl.VectorChanged += new EventHandler(Editor_VectorChanged);
                    // An editor may toggle Use only when the next editor is unused, which keeps
                    // used editors in an unbroken run from index 0; for Denary the ||
                    // short-circuits, so the out-of-range Vectors[9] is never read.
                    ctrl.AllowChangeUse = ctrl.Winding == DataAdapter.DataAdapter.WS.Denary || !Vectors[Step - 1].Use;
                    // Captions name the enum members one below and one above this editor's
                    // Winding; Next shows only while this editor is used and is not the last.
                    btnBack.Text = ((DataAdapter.DataAdapter.WS)(ctrl.Winding - 1)).ToString();
                    btnNext.Text = ((DataAdapter.DataAdapter.WS)(ctrl.Winding + 1)).ToString();
                    btnNext.Visible = ctrl.Winding != DataAdapter.DataAdapter.WS.Denary && ctrl.Use;
                    break;
            }
            btnFinish.Enabled = !(CurrentStep == 0);
        }
        /// <summary>
        /// Requires the exact runtime type, and a mismatch throws with the formatted resource
        /// message; the step 1 catch in SwitchStep shows it.
        /// </summary>
        private void ValidateWindingSystem(object WindingSystem)
        {
            Type Test = WindingSystem.GetType();
            if (Test != typeof(ProfilTypes.strWinding))
                throw new Exception(string.Format(MainRes.AddTrafo_Expert_WindingTypeError, WindingSystem));
        }
        private void ValidateVectorGroup(object VectorGroup)
        {
            Type Test = VectorGroup.GetType();
            if (Test != typeof(ProfilTypes.VectorGroups))
                throw new Exception(string.Format(MainRes.AddTrafo_Expert_VectorTypeErrortorError, VectorGroup));
        }

        #region EventHandler

        /// <summary>
        /// SwitchStep must run first so the CurrentStep setter shows the step it left, which is 0
        /// after a failed split.
        /// </summary>
        private void btnNext_Click(object sender, EventArgs e)
        {
            SwitchStep(ref _CurrentStep, true, true);
            CurrentStep = _CurrentStep;
        }

        private void btnBack_Click(object sender, EventArgs e)
        {
            SwitchStep(ref _CurrentStep, false, true);
            CurrentStep = _CurrentStep;
        }

        /// <summary>
        /// Applies the same Next rule as SwitchStep whenever a vector editor subscribed there
        /// raises VectorChanged.
        /// </summary>
        private void Editor_VectorChanged(object sender, EventArgs e)
        {
            VectorEditor ctrl = (VectorEditor)sender;
            btnNext.Visible = ctrl.Winding != DataAdapter.DataAdapter.WS.Denary && ctrl.Use;
        }
        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
        /// <summary>
        /// Creates the transformer from the identification data, then adds the primary winding with
        /// its first and last tap.
        /// </summary>
        private void btnFinish_Click(object sender, EventArgs e)
        {
            ProfilIdentificationExt.Identification Id = _StepControls.ProfilIdentification.Id;
            CurrentTransformer = Adapter.AddTransformer(Id.Name, Id.Standard);
            TrafoProfilStructure.ProfilesRow Profil = CurrentTransformer.Profil;
            Profil.AddInfoTrafoLocation = Id.Location;
            Profil.AddInfoTrafoManufacturer = Id.Manufacturer;
            Profil.AddInfoTrafoRemarks = Id.Remarks;
            Profil.AddInfoTrafoSN = Id.SN;
            Profil.AddInfoTrafoType = Id.Type;

            TrafoProfilStructure.WindingSystemRow prim = CurrentTransformer.AddWindingSystem(_StepControls.WindingPrimary.Schaltgruppe, DataAdapter.DataAdapter.WS.Primary, _StepControls.WindingPrimary.FirstTap, _StepControls.WindingPrimary.LastTap);

            foreach (VectorEditor item in Vectors)
            {
                // The loop stops at the first unused editor, so it relies on used editors forming
                // an unbroken run from index 0.
                if (!item.Use)
                    break;
                // Each used editor becomes a winding system linked to the primary through its
                // vector group.
                TrafoProfilStructure.WindingSystemRow sek = CurrentTransformer.AddWindingSystem(item.WindingSecId, item.WindingSystemSec, item.WindingSystemSecFirstTap, item.WindingSystemSecLastTap);
                CurrentTransformer.AddVectorGroup(prim, sek, item.VectorGroup, "");
            }

            DialogResult = DialogResult.OK;
            Close();
        }
        #endregion

    }
}
