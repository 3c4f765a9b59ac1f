using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Peldetix.Firmware.TR.DataAdapters;
using Peldetix.Firmware.TR.Res;

using Peldetix.DataAdapter;

using Peldetix.Library.TR.Devices;
using Peldetix.Library.CE.Controls;
using Peldetix.Library.CE.Forms;

using strWinding = Peldetix.DataAdapter.ProfilTypes.strWinding;
using strWindingCombi = Peldetix.DataAdapter.ProfilTypes.strWindingCombi;
using VectorGroups = Peldetix.DataAdapter.ProfilTypes.VectorGroups;
using VoltageType = Peldetix.DataAdapter.ProfilTypes.VoltageType;
using WS = Peldetix.DataAdapter.DataAdapter.WS;

namespace Peldetix.Firmware.TR.MeasurementData
{
    // 017 bringt den Namensraum Peldetix.Control; hier ist System.Windows.Forms.Control gemeint
    using Control = System.Windows.Forms.Control;
    public partial class AddTransformer : Peldetix.Library.CE.Forms.ExtendedForm
    {
        #region DialogResult
        /// <summary>
        /// Möchte weitere Trafo Informationen sehen (nur readonly)
        /// </summary>
        public const DialogResult DialogResultGoInfo = DialogResult.No + 3;

        /// <summary>
        /// möchte eine Transformer Template sichern
        /// </summary>
        public const DialogResult DialogResultTempInfo = DialogResult.No + 4;
        #endregion

        /// <summary>
        /// Aktuell geladener Trafo
        /// </summary>
        public DataAdapterMeasurement Transformer;
        #region Class Data
        /// <summary>
        /// Config data
        /// </summary>
        Config _config = null;

        /// <summary>
        /// Device taken from the shared config; GetPrimWindings reads only its
        /// EnableWindingDetection flag, to decide whether the primary of Combi_Qmqm is offered.
        /// </summary>
        IDevice _Dev = null;

        #region private for all Symbols
        /// <summary>
        /// Name des aktuellen Profils
        /// </summary>
        private String ProfilName = "";

        /// <summary>
        /// actuell selected winding
        /// </summary>
        private WindingSymbol SelectedWinding;

        /// <summary>
        /// current selected vector
        /// </summary>
        private VectorSymbol SelectedVector;

        /// <summary>
        /// current selected voltage for transformer or CT
        /// </summary>
        private TestVoltageSymbol SelectedVoltage;

        /// <summary>
        /// If set on a new transformer is put in or the name has got new
        /// </summary>
        public bool TransformerChanged = false;

        /// <summary>
        /// Layout of the generated choice buttons: top offset, gap and height, then one width for
        /// each row size. For example, 9 buttons of 32 pixels with 2-pixel gaps take 9*32+8*2 = 304
        /// pixels, and 13 of 22 take 310, so both fit the 318-pixel panel.
        /// </summary>
        int SymbolButtonsY0 = 1;
        int SymbolButtonsdX = 2;
        int SymbolButtonsHeight = 38;
        int SymbolButtonsWidth4 = 55;
        int SymbolButtonsWidth6 = 47;
        int SymbolButtonsWidth7 = 38;
        int SymbolButtonsWidth9 = 32;
        int SymbolButtonsWidth13 = 22;
        /// <summary>
        /// AddWinding always uses the 14-point font, AddVector switches to the 10-point font for
        /// buttons narrower than 30 pixels, and AddVoltage uses its own 10-point font.
        /// </summary>
        Font SymbolVectorFont6 = new Font("Tahoma", 14, FontStyle.Bold);
        Font SymbolVectorFont13 = new Font("Tahoma", 10, FontStyle.Bold);
        Font SymbolVectorFontVolt = new Font("Tahoma", 10, FontStyle.Bold);
        #endregion
        /// <summary>
        /// Primary windings for the chooser. GetPrimWindings returns this array whenever it is set,
        /// and this initializer sets it, so these nine entries fill the primary row at a width of
        /// 32 pixels.
        /// </summary>
        strWinding[] PrimWindings = new strWinding[]{strWinding.Winding_D_, strWinding.Winding_Yn, strWinding.Winding_Y_,
                                                    strWinding.Winding_Z_, strWinding.Winding_ZN, strWinding.Winding_S_, 
                                                    strWinding.Winding_C_,strWinding.Winding_3P,strWinding.Winding_T_};
        /// <summary>
        /// Candidate secondary and tertiary windings, one per slot. SetWindingChoose keeps an entry
        /// only if some combination pairs it with the current primary; null and rejected slots
        /// create no button but still take up a position in the row.
        /// </summary>
        strWinding[] SecWindings = new strWinding[]{strWinding.Winding_D_, strWinding.Winding_Yn, strWinding.Winding_Y_,
                                                   strWinding.Winding_Z_, strWinding.Winding_ZN, strWinding.Winding_Ya, null, null};
        /// <summary>
        /// Other candidates for the same eight slots. For each slot SetWindingChoose tests
        /// SecWindings, then SecWindingsCP, then SecWindingsS, so a winding always appears at a
        /// fixed position.
        /// </summary>
        strWinding[] SecWindingsS = new strWinding[] { null, null, null, null, strWinding.Winding_S_, strWinding.Winding_Sa, strWinding.Winding_Sd, null };
        strWinding[] SecWindingsCP = new strWinding[] { null, null, null, null, null, strWinding.Winding_C_, strWinding.Winding_Cm, strWinding.Winding_3P };


        /// <summary>
        /// First Time set to true on CheckAndInitDisplay
        /// </summary>
        bool _DisplayInitialized = false;
        #endregion

        #region Class properties
        /// <summary>
        /// Show only don't edit
        /// </summary>
        private bool ShowOnly
        {
            get { return _ShowOnly; }
            // Setting the flag to either value also gives the Go button its Go caption;
            // EnableControls usually sets it, to the opposite of its argument.
            set
            {
                _ShowOnly = value;
                btnFinish.Text = MainRes.MB_btnGo;
            }
        } private bool _ShowOnly;
        #endregion

        #region Singleton
        /// <summary>
        /// One form instance is reused; Mutex only surrounds the construction inside GetInstance.
        /// </summary>
        private static AddTransformer _this = null;
        private static object Mutex = new object();
        public static AddTransformer GetInstance
        {
            get
            {
                // A new form is built when none exists yet or when the previous one has been
                // disposed.
                if (_this == null || _this.IsDisposed)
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
                // Only null has an effect: the current instance is disposed and dropped, and a
                // collection is forced, so the next GetInstance builds a new form. Any other value
                // is ignored.
                if (value == null)
                {
                    _this.Dispose();
                    _this = null;
                    GC.Collect();
                }
            }
        }
        #endregion

        #region Helper
        /// <summary>
        /// Builds the title from the resource text and the profile name, and re-reads the
        /// configured background colour, assigning it only when it differs.
        /// </summary>
        private void UpdateTitle()
        {
            String s = String.Empty;
            try
            {
                // A profile name "T1" gives the title followed by " 'T1'". If ProfilName is null,
                // the Length access throws, the empty catch absorbs it and the bare title is
                // shown.
                if (ProfilName.Length > 0)
                {
                    s = String.Format(" '{0}'", ProfilName);
                }
            }
            catch
            {
            }
            lblTitle.Text = MainRes.AddTransformer_Title + s;
            if (BackColor != _config.ColorBackground.Value)
                BackColor = _config.ColorBackground.Value;
        }

        /// <summary>
        /// Has the same signature as Cancel, so Invoke can run Cancel again on the thread that owns
        /// the form.
        /// </summary>
        delegate void delCancel();
        /// <summary>
        /// Abbruch vom Serial-Port
        /// </summary>
        public void Cancel()
        {
            try
            {
                // When called from another thread, the call is passed to the form's thread and the
                // else branch runs there. Any exception, for example from a form that is already
                // disposed, is swallowed.
                if (this.InvokeRequired)
                {
                    this.Invoke(new delCancel(this.Cancel));
                }
                else
                {
                    // Setting Cancel before Close makes the waiting ShowDialog return Cancel.
                    this.DialogResult = DialogResult.Cancel;
                    this.Close();
                }
            }
            catch { }
        }
        #endregion

        #region member functions
        /// <summary>
        /// Überschreibt die aktuellen Daten des Gerätes mit der derzeit geladenen 
        /// </summary>
        public DialogResult CopyActualTransformer()
        {
            // Opens the dialog on the shared transformer as a modified copy. It loads the view,
            // runs validation to set the button states and marks the name with a star. It then
            // leaves the dialog editable and flagged as changed, so Go returns OK once the
            // tap-count check passes.
            LoadTransformer(this.Transformer);

            EnableControls(Transformer.Profil == null);

            transformerWindings_Validated(null, null);
            // Each call adds one star until the name ends with three: "T" becomes "T*", then
            // "T**", then "T***", which stays as it is. An empty name gets no star.
            if (ProfilName.Length > 0 && !ProfilName.EndsWith("***", StringComparison.InvariantCultureIgnoreCase))
            {
                ProfilName += "*";
            }
            // Forces the editable state whatever the Profil check above chose, which also sets
            // ShowOnly to false.
            EnableControls(true);
            TransformerChanged = true;
            UpdateTitle();

            // initialize for windings
            transfomerView_MouseDown(transformerWindings.wSPrim, null);

            // In simple mode the tertiary checkbox is hidden again after EnableControls has made
            // it visible.
            if (_config.SimpleMode)
            {
                transformerWindings.chkTertiary.Visible = false;
            }
            UpdateTitle();

            return ShowDialog();
        }
        /// <summary>
        /// Private, so GetInstance is the only way to get the form. SetCmdButtons gives captions to
        /// the five buttons listed; btnNew is not among them and is hidden below.
        /// </summary>
        private AddTransformer()
        {
            InitializeComponent();
            this._config = Config.GetInstance;
            CmdButton.SetCmdButtons(pnlCmdButtons, new Button[] { btnCancel, btnLoad, btnSaveTemplate, btnInfo, btnFinish },
                                       new String[] { MainRes.MB_btnCancel, MainRes.MB_btnLoad, MainRes.MB_btnSaveTemp, MainRes.MB_btnInfoGo, MainRes.MB_btnOK });

            // The designer hides Template and Cancel; they are shown here, and New is hidden.
            btnSaveTemplate.Visible = true;
            btnCancel.Visible = true;
            btnNew.Visible = false;
            btnLoad.Visible = true;

            ProfilName = "";

            // The form starts read-only until an entry method calls EnableControls.
            ShowOnly = true;
            CmdButton.SetFont5(btnCancel);

            _Dev = Config.GetInstance.TRDevice;

            // Every symbol in the windings view opens its chooser through the same handler, which
            // picks its action from the sender's type.
            transformerWindings.wSPrim.MouseDown += new MouseEventHandler(transfomerView_MouseDown);
            transformerWindings.wSSec.MouseDown += new MouseEventHandler(transfomerView_MouseDown);
            transformerWindings.wSTer.MouseDown += new MouseEventHandler(transfomerView_MouseDown);
            transformerWindings.vectorSymbolSec.MouseDown += new MouseEventHandler(transfomerView_MouseDown);
            transformerWindings.vectorSymbolTer.MouseDown += new MouseEventHandler(transfomerView_MouseDown);
            transformerWindings.TestVoltage.MouseDown += new MouseEventHandler(transfomerView_MouseDown);
            transformerWindings.chkTertiary.CheckStateChanged += new EventHandler(chkTertiary_Changed);

            // The form edits the shared measurement instance directly; LoadTransformer and the
            // button handlers all use this reference.
            this.Transformer = DataAdapterMeasurement.GetInstance;
            SetColors(true);
            // Escape gives the same Cancel result as btnCancel.
            EnableKeyHandler = true;
            KeyPressHdl += new KeyPressEventHandler(AddTransformer_KeyPressHdl);
        }
        void AddTransformer_KeyPressHdl(object sender, KeyPressEventArgs e)
        {
            // 0x1B is the Escape character. Assigning DialogResult on a modal form ends
            // ShowDialog.
            if (e.KeyChar == 0x1B)
            {
                this.DialogResult = DialogResult.Cancel;
            }
        }

        void SetColors(bool force)
        {
            // Runs when forced, or when the configured background differs from the form's current
            // colour.
            if (force || (_config.ColorBackground.Value != this.BackColor))
            {
                // pnlWindings first gets the background colour and is then set to gray. The
                // generated choice buttons copy pnlWindings.BackColor, so they appear gray.
                this.BackColor = pnlWindings.BackColor = _config.ColorBackground.Value;

                transformerWindings.BackColor = _config.ColorPanel.Value;

                pnlWindings.BackColor = Color.Gray;
            }
        }
        /// <summary>
        /// Fills the view from a measurement. VectorGroups[0] supplies the primary and secondary
        /// windings and the secondary vector. A second entry supplies the tertiary and ticks the
        /// tertiary box; without one, the tertiary is cleared and unticked.
        /// </summary>
        void LoadTransformer(DataAdapterMeasurement ActTrafo)
        {
            try
            {
                TrafoProfilStructure.ProfilesRow profiles = ActTrafo.Profil;
                ProfilName = profiles.Name;
                this.transformerWindings.wSPrim.Winding = ActTrafo.VectorGroups[0].WindingCombi.TypPrim;
                // Taps are allowed only when the primary winding type allows them;
                // transformerWindings_Validated recomputes this later.
                this.transformerWindings.TapsAllowed = this.transformerWindings.wSPrim.Winding.TapsAllowed;
                this.transformerWindings.wSSec.Winding = ActTrafo.VectorGroups[0].WindingCombi.TypSec;
                this.transformerWindings.vectorSymbolSec.Vector = ActTrafo.VectorGroups[0].Kennzahl;
                if (ActTrafo.VectorGroups.Length > 1)
                {
                    this.transformerWindings.wSTer.Winding = ActTrafo.VectorGroups[1].WindingCombi.TypSec;
                    this.transformerWindings.vectorSymbolTer.Vector = ActTrafo.VectorGroups[1].Kennzahl;
                    this.transformerWindings.chkTertiary.Checked = true;
                }
                else
                {
                    this.transformerWindings.wSTer.Winding = null;
                    this.transformerWindings.vectorSymbolTer.Vector = null;
                    this.transformerWindings.chkTertiary.Checked = false;
                }
                transformerWindings.SetWindings(ActTrafo);
            }
            catch (Exception)
            {
                // On any failure, for example a null Profil or an empty VectorGroups array, both
                // the measurement passed in and the view are cleared, not just the view.
                ActTrafo.ClearAll();
                transformerWindings.ClearAll();
                ProfilName = String.Empty;
            }
            // The title update and repaint run on both the success and the failure path.
            UpdateTitle();
            Refresh();
        }
        /// <summary>
        /// Counts the ratio results the tap settings produce: primary taps times secondary taps,
        /// plus primary taps times tertiary taps when tertiary taps are ticked. Example: 33
        /// primary, 5 secondary and 3 tertiary taps give 165 + 99 = 264; with tertiary taps off the
        /// count is 165.
        /// </summary>
        int CalcTotalResults()
        {
            int TotalResults500 = transformerWindings.TapsPrimary.TapCount * transformerWindings.TapsSecondary.TapCount;
            int TotalResults250 = transformerWindings.TapsPrimary.TapCount * (transformerWindings.chkTapsTert.Checked ? transformerWindings.TapsTertiary.TapCount : 0);
            return TotalResults500 + TotalResults250;
        }
        /// <summary>
        /// Shows the current transformer when ShowOnly is true, otherwise an empty view for a new
        /// one. The parameter hides the property of the same name; the property itself is set
        /// through EnableControls.
        /// </summary>
        public DialogResult NewTransformer(bool ShowOnly)
        {
            if (ShowOnly)
            {
                LoadTransformer(this.Transformer);

                // The view is editable only when the measurement has no profile. A loaded profile
                // is shown read-only, and Go then returns OK or Cancel depending on
                // TransformerChanged.
                EnableControls(Transformer.Profil == null);

                transformerWindings_Validated(null, null);
            }
            else
            {
                // Only the view is cleared here; the shared measurement keeps its contents. Go
                // stays disabled until validation enables it.
                transformerWindings.ClearAll();
                EnableControls(true);
                transformerWindings.TapsAllowed = false;
                btnFinish.Enabled = false;
            }
            // initialize for windings
            transfomerView_MouseDown(transformerWindings.wSPrim, null);

            if (_config.SimpleMode)
            {
                transformerWindings.chkTertiary.Visible = false;
            }
            UpdateTitle();

            return ShowDialog();
        }
        /// <summary>
        /// Starts a blank entry: clears the name and the view, sets the test voltage to automatic
        /// and runs validation, so Template, Info and Go match the empty windings before the dialog
        /// opens.
        /// </summary>
        public DialogResult NewClearTransformer()
        {
            ProfilName = String.Empty;
            transformerWindings.ClearAll();
            EnableControls(true);
            transformerWindings.TapsAllowed = false;
            transformerWindings.TestVoltage.Voltage = VoltageType.Voltage_Auto;
            transformerWindings_Validated(null, null);


            // initialize for windings
            transfomerView_MouseDown(transformerWindings.wSPrim, null);

            if (_config.SimpleMode)
            {
                transformerWindings.chkTertiary.Visible = false;
            }

            UpdateTitle();
            // Focus goes to the button panel rather than to a symbol.
            pnlCmdButtons.Focus();
            return ShowDialog();
        }
        #endregion

        #region member functions for symbols
        /// <summary>
        /// Returns the left offset that centres Count buttons of the given width, with
        /// SymbolButtonsdX gaps, in pnlWindings0, which is 318 pixels wide. Example: 9 primary
        /// buttons of 32 pixels give (318 - 288 - 16) / 2 = 7. A row wider than the panel gives a
        /// negative start.
        /// </summary>
        private int CalcPosX0(int width, int Count)
        {
            return (pnlWindings0.Size.Width - Count * width - (Count - 1) * SymbolButtonsdX) / 2;
        }
        /// <summary>
        /// Creates one winding button at PosX and moves PosX on by width plus the gap. A null
        /// winding creates no button but still moves PosX, so each slot of the secondary arrays
        /// keeps its place.
        /// </summary>
        private void AddWinding(strWinding Winding, WS WindingType, int width, ref int PosX)
        {
            if (Winding != null)
            {
                WindingSymbol Symbol = new WindingSymbol();
                Symbol.WindingType = WindingType;
                Symbol.Winding = Winding;
                Symbol.MouseDown += new MouseEventHandler(windingSymbol_MouseDown);
                Symbol.Size = new Size(width, SymbolButtonsHeight);
                Symbol.Location = new Point(PosX, SymbolButtonsY0);
                Symbol.Font = SymbolVectorFont6;
                Symbol.Name = Winding.PrimText;
                pnlWindings.Controls.Add(Symbol);
                Symbol.BackColor = pnlWindings.BackColor;
            }
            PosX = PosX + width + SymbolButtonsdX;
        }
        /// <summary>
        /// Creates a vector-group button at PosX, moves PosX on and returns the button. Buttons
        /// under 30 pixels wide, which means the 22-pixel width used for 3P primaries, get the
        /// 10-point font.
        /// </summary>
        private VectorSymbol AddVector(VectorGroups Vector, int width, ref int PosX)
        {
            VectorSymbol Symbol = new VectorSymbol();
            Symbol.Vector = Vector;
            Symbol.MouseDown += new MouseEventHandler(vectorSymbol_MouseDown);
            Symbol.Size = new Size(width, SymbolButtonsHeight);
            Symbol.Location = new Point(PosX, SymbolButtonsY0);
            Symbol.Name = Vector.Bez;
            if (width < 30)
            {
                Symbol.Font = SymbolVectorFont13;
            }
            else
            {
                Symbol.Font = SymbolVectorFont6;
            }
            Symbol.BackColor = pnlWindings.BackColor;
            pnlWindings.Controls.Add(Symbol);
            PosX = PosX + Symbol.Size.Width + SymbolButtonsdX;
            return Symbol;
        }
        /// <summary>
        /// Creates a test-voltage button at PosX and moves PosX on. Unlike the other two builders,
        /// it gives the button no Name.
        /// </summary>
        private TestVoltageSymbol AddVoltage(VoltageType Voltage, int width, ref int PosX)
        {
            TestVoltageSymbol Symbol = new TestVoltageSymbol();
            Symbol.Voltage = Voltage;
            Symbol.MouseDown += new MouseEventHandler(testVoltageSymbol_MouseDown);
            Symbol.Size = new Size(width, SymbolButtonsHeight);
            Symbol.Location = new Point(PosX, SymbolButtonsY0);
            Symbol.Font = SymbolVectorFontVolt;
            pnlWindings.Controls.Add(Symbol);
            PosX = PosX + Symbol.Size.Width + SymbolButtonsdX;
            return Symbol;
        }
        /// <summary>
        /// Returns PrimWindings whenever it is set, as its initializer does. Otherwise it walks all
        /// combinations and records a primary each time it differs from the previous combination's
        /// primary, so neighbouring combinations with the same primary add one entry. The primary
        /// of Combi_Qmqm is skipped unless the device has winding detection. Results pass through a
        /// 20-slot scratch array into an array of exact length, which is cached.
        /// </summary>
        strWinding[] GetPrimWindings()
        {
            if (PrimWindings != null) { return PrimWindings; }
            strWinding[] Wop = new strWinding[20];
            int j = 0;
            strWindingCombi old = strWindingCombi.Combi_3P3p;
            foreach (strWindingCombi Combi in strWindingCombi.AllCombies)
            {
                if (Combi.TypPrim != old.TypPrim)
                {
                    if (_Dev.EnableWindingDetection || Combi != strWindingCombi.Combi_Qmqm)
                    {
                        Wop[j] = Combi.TypPrim;
                        j++;
                    }
                }
                old = Combi;
            }
            PrimWindings = new strWinding[j];
            for (int i = 0; i < j; i++)
            {
                PrimWindings[i] = Wop[i];
            }
            return PrimWindings;
        }
        void SetWindingChoose(WindingSymbol Symbol)
        {
            // The old choice buttons are disposed, which releases their window handles, before the
            // collection is cleared.
            foreach (Control C in pnlWindings.Controls)
            {
                C.Dispose();
            }
            pnlWindings.Controls.Clear();
            int width = SymbolButtonsWidth6;
            // Primary row width depends on the number of primaries: 47 pixels below six, 38 below
            // nine, otherwise 32. The nine fixed primaries therefore get 32 pixels.
            if (Symbol.WindingType == WS.Primary)  // Primery Choose
            {
                int Count = GetPrimWindings().Length;
                if (Count < 6) { width = SymbolButtonsWidth6; }
                else if (Count < 9) { width = SymbolButtonsWidth7; }
                else { width = SymbolButtonsWidth9; }
                int PosX = CalcPosX0(width, Count);
                foreach (strWinding Wop in GetPrimWindings())
                {
                    AddWinding(Wop, Symbol.WindingType, width, ref PosX);
                }
            }
            else  // secondary or tertiary Choose
            {
                // For each slot, the first combination that has the current primary and a
                // secondary equal to the slot's SecWindings, SecWindingsCP or SecWindingsS entry
                // decides whether Wop, WopCP or WopS receives it. Wopsack follows every match, so
                // only the array matched at the highest slot is drawn. With no primary chosen
                // nothing matches, and a row of empty slots is drawn.
                int Count = SecWindings.Length;
                strWinding[] Wop = new strWinding[Count];
                strWinding[] WopCP = new strWinding[Count];
                strWinding[] WopS = new strWinding[Count];
                strWinding[] Wopsack = Wop;
                for (int i = 0; i < Count; i++)
                {
                    Wop[i] = null;
                    foreach (strWindingCombi Combi in strWindingCombi.AllCombies)
                    {
                        if (Combi.TypPrim.Equals(transformerWindings.wSPrim.Winding) && Combi.TypSec.Equals(SecWindings[i]))
                        {
                            Wop[i] = SecWindings[i];
                            Wopsack = Wop;
                            break;
                        }
                        else if (Combi.TypPrim.Equals(transformerWindings.wSPrim.Winding) && Combi.TypSec.Equals(SecWindingsCP[i]))
                        {
                            WopCP[i] = SecWindingsCP[i];
                            Wopsack = WopCP;
                            break;
                        }
                        else if (Combi.TypPrim.Equals(transformerWindings.wSPrim.Winding) && Combi.TypSec.Equals(SecWindingsS[i]))
                        {
                            WopS[i] = SecWindingsS[i];
                            Wopsack = WopS;
                            break;
                        }
                    }
                }
                // Width is chosen from SecWindings.Length, which is 8 here, so secondary rows use
                // the 38-pixel width.
                width = Count > 6 ? SymbolButtonsWidth7 : SymbolButtonsWidth6;
                // (318 - 8*38 - 7*2) / 2 = 0, so the secondary row starts at the left edge of the
                // panel.
                int PosX = CalcPosX0(width, Count);
                foreach (strWinding Wopx in Wopsack)
                {
                    AddWinding(Wopx, Symbol.WindingType, width, ref PosX);
                }
            }
        }
        /// <summary>
        /// Pairs the primary with the tertiary winding when the symbol is the tertiary vector, and
        /// with the secondary winding otherwise, then looks up that combination. Every caller wraps
        /// this lookup in try/catch.
        /// </summary>
        private strWindingCombi GetCombi(VectorSymbol Vector)
        {
            strWinding SecTyp;
            if (Vector == transformerWindings.vectorSymbolTer)
            {
                SecTyp = transformerWindings.wSTer.Winding;
            }
            else
            {
                SecTyp = transformerWindings.wSSec.Winding;
            }
            return ProfilTypes.GetWindingCombination(transformerWindings.wSPrim.Winding, SecTyp);
        }
        /// <summary>
        /// Offers the vector groups of the combination behind the symbol, 22 pixels wide for a 3P
        /// primary and 38 otherwise. A combination with a single group is applied at once. Any
        /// failure leaves the strip empty.
        /// </summary>
        void SetVectorChoose(VectorSymbol Vector)
        {
            pnlWindings.Controls.Clear();
            try
            {
                // first find Combi
                strWindingCombi Combi = GetCombi(Vector);
                // then Vector
                int width = (Combi.TypPrim.Equals(strWinding.Winding_3P)) ? SymbolButtonsWidth13 : SymbolButtonsWidth7;
                int PosX = CalcPosX0(width, Combi.VG.Length);
                foreach (VectorGroups Wop in Combi.VG)
                {
                    AddVector(Wop, width, ref PosX);
                }
                if (Combi.VG.Length == 1)
                {
                    Vector.Vector = Combi.VG[0];
                }
            }
            catch { }
        }
        void SetVoltageChoose()
        {
            pnlWindings.Controls.Clear();
            try
            {
                int width;
                IList<VoltageType> Voltages;
                // With a primary winding, the allowed voltages come from that winding and depend
                // on the device's 250 V option. Without one, every voltage is offered at 47
                // pixels.
                if (transformerWindings.wSPrim.Winding != null)
                {
                    width = SymbolButtonsWidth4;
                    Voltages = transformerWindings.wSPrim.Winding.UdefAuto(Main.GetInstance().DC.Device.Mk3Info.Opt250V);
                }
                else
                {
                    width = SymbolButtonsWidth6;
                    Voltages = VoltageType.Voltages_All.ToArray();
                }
                {
                    // Example: four allowed voltages at 55 pixels start at (318 - 220 - 6) / 2 =
                    // 46.
                    int PosX = CalcPosX0(width, Voltages.Count);
                    foreach (VoltageType Wop in Voltages)
                    {
                        AddVoltage(Wop, width, ref PosX);
                    }
                }

            }
            catch { }
        }
        /// <summary>
        /// Returns true when the symbol's vector group belongs to the current combination.
        /// Otherwise, if AllowChange is set, it replaces the vector: with Ukn when the combination
        /// allows it, returning true, or else with the first allowed group, still returning false.
        /// Lookup errors are swallowed and count as a mismatch.
        /// </summary>
        private bool CheckVector(VectorSymbol Vector, bool AllowChange)
        {
            try
            {
                // first find Combi
                strWindingCombi Combi = GetCombi(Vector);

                if (Vector.Vector.isMemberOf(Combi.VG)) { return true; }
            }
            catch { }
            if (AllowChange)
            {
                try
                {
                    // first find Combi
                    strWindingCombi Combi = GetCombi(Vector);
                    if (VectorGroups.Ukn.isMemberOf(Combi.VG))
                    {
                        transformerWindings.SetVector(VectorGroups.Ukn, Vector);
                        return true;
                    }
                    else
                    {
                        transformerWindings.SetVector(Combi.VG[0], Vector);
                    }
                }
                catch { }
            }
            return false;
        }
        /// <summary>
        /// Returns true only when the symbol's voltage is allowed for the primary winding.
        /// Otherwise, with AllowChange, the voltage becomes Auto if allowed, or else the first
        /// allowed voltage. If anything throws, for example with no primary winding, the voltage is
        /// set to Auto even when AllowChange is false.
        /// </summary>
        private bool CheckVoltage(TestVoltageSymbol Volt, bool AllowChange)
        {
            try
            {
                IList<VoltageType> Voltages = transformerWindings.wSPrim.Winding.UdefAuto(Main.GetInstance().DC.Device.Mk3Info.Opt250V);
                if (Volt.Voltage.isMemberOf(Voltages))
                {
                    return true;
                }
                else
                {
                    if (AllowChange)
                    {
                        if (VoltageType.Voltage_Auto.isMemberOf(Voltages))
                        {
                            Volt.Voltage = VoltageType.Voltage_Auto;
                        }
                        else
                        {
                            Volt.Voltage = Voltages[0];
                        }
                    }
                }
            }
            catch
            {
                Volt.Voltage = VoltageType.Voltage_Auto;
            }
            return false;
        }
        #endregion

        #region private functions
        /// <summary>
        /// Determine whether there is only one combination with that primary winding combi
        /// </summary>
        private bool IsOneOneCombi
        {
            // Counts the combinations whose primary is the current primary winding and is true for
            // exactly one. In that case windingSymbol_MouseDown fills in the secondary itself, and
            // the auto jump skips the secondary winding.
            get
            {
                int Count = 0;
                foreach (strWindingCombi item in strWindingCombi.AllCombies)
                {
                    if (item.TypPrim == transformerWindings.wSPrim.Winding)
                    {
                        ++Count;
                    }
                }
                return Count == 1;
            }
        }
        /// <summary>
        /// Solange ein Kniff um per enter alles abhackbar zu machen. Kein vernünftiger Programmierer soll hier rein schauen!
        /// </summary>
        /// <param name="symbol"></param>
        void AutoJumpWindingVector(object symbol)
        {
            // Moves the selection on after a choice, so a transformer can be entered by repeated
            // taps. The tapped choice button is used only for its type; the symbol being edited
            // comes from SelectedWinding and SelectedVector. With a single combination, primary
            // leads to secondary vector, and secondary vector leads to tertiary vector when
            // tertiary is on. Otherwise primary leads to secondary winding, secondary winding to
            // secondary vector, tertiary winding to tertiary vector, and secondary vector to
            // tertiary winding when tertiary is on. The test voltage is never selected here.
            Type t = symbol.GetType();
            Boolean WindingSelected = (t == typeof(WindingSymbol));
            if (IsOneOneCombi)
            {
                if (WindingSelected && SelectedWinding.WindingType == WS.Primary)
                {
                    transfomerView_MouseDown(transformerWindings.vectorSymbolSec, null);
                }
                if (!WindingSelected && SelectedVector == transformerWindings.vectorSymbolSec && transformerWindings.chkTertiary.Checked)
                {
                    transfomerView_MouseDown(transformerWindings.vectorSymbolTer, null);
                }
            }
            else
            {
                if (WindingSelected)
                {
                    switch (SelectedWinding.WindingType)
                    {
                        case WS.Primary:
                            transfomerView_MouseDown(transformerWindings.wSSec, null);
                            break;
                        case WS.Secondary:
                            transfomerView_MouseDown(transformerWindings.vectorSymbolSec, null);
                            break;
                        case WS.Tertiary:
                            transfomerView_MouseDown(transformerWindings.vectorSymbolTer, null);
                            break;
                    }
                }
                else
                {
                    if (SelectedVector == transformerWindings.vectorSymbolSec && transformerWindings.chkTertiary.Checked)
                    {
                        transfomerView_MouseDown(transformerWindings.wSTer, null);
                    }
                }
            }
        }
        #endregion

        #region events
        /// <summary>
        /// Initialisiert beim ersten Zeichnen das Display
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // The board display is set up once, on the first paint and after the base painting;
            // later paints skip this step.
            if (!_DisplayInitialized)
            {
                Peldetix.Firmware.BaseBoards.ActualBoard.GetBoard.InitializeDisplay();
                _DisplayInitialized = true;
            }
        }
        /// <summary>
        /// Writes the tapped voltage to the selected voltage symbol; voltage choices trigger no
        /// auto jump.
        /// </summary>
        void testVoltageSymbol_MouseDown(object sender, MouseEventArgs e)
        {
            TestVoltageSymbol Symb = (TestVoltageSymbol)sender;
            transformerWindings.SetVoltage(Symb.Voltage, SelectedVoltage);
        }
        /// <summary>
        /// Applies the tapped vector group to the selected vector symbol and then moves the
        /// selection on.
        /// </summary>
        void vectorSymbol_MouseDown(object sender, MouseEventArgs e)
        {
            VectorSymbol Symb = (VectorSymbol)sender;
            transformerWindings.SetVector(Symb.Vector, SelectedVector);
            AutoJumpWindingVector(sender);
        }
        /// <summary>
        /// Applies the tapped winding to the selected winding symbol, then corrects everything that
        /// depends on it.
        /// </summary>
        void windingSymbol_MouseDown(object sender, MouseEventArgs e)
        {
            WindingSymbol Symb = (WindingSymbol)sender;
            transformerWindings.SetWinding(Symb.Winding, SelectedWinding);
            // After a primary change: with a single combination, the primary winding is copied
            // into secondary and tertiary. Then, if the primary and secondary ids form no
            // combination or a winding is missing, the catch clears the secondary.
            if (SelectedWinding.WindingType == WS.Primary)
            {
                if (IsOneOneCombi)
                {
                    // if there is only one possiblity please prefil that windings
                    transformerWindings.SetWinding(SelectedWinding.Winding, WS.Secondary);
                    transformerWindings.SetWinding(SelectedWinding.Winding, WS.Tertiary);
                }

                try
                {
                    ProfilTypes.GetWindingCombination(transformerWindings.wSPrim.Winding.PrimId, transformerWindings.wSSec.Winding.SecId);
                }
                catch
                {
                    transformerWindings.SetWinding(null, WS.Secondary);
                }
            }
            try
            {
                // Same check for the tertiary while it is ticked; any failure clears the tertiary
                // winding.
                if (transformerWindings.chkTertiary.Checked && transformerWindings.wSTer != null)
                {
                    ProfilTypes.GetWindingCombination(transformerWindings.wSPrim.Winding.PrimId, transformerWindings.wSTer.Winding.SecId);
                }
            }
            catch
            {
                transformerWindings.SetWinding(null, WS.Tertiary);
            }
            // The vectors and the test voltage are changed in place to values the new windings
            // allow, such as Ukn or the first allowed group.
            CheckVector(transformerWindings.vectorSymbolSec, true);
            CheckVector(transformerWindings.vectorSymbolTer, true);
            CheckVoltage(transformerWindings.TestVoltage, true);
            // Wenn es einen Mause Event gab dann  alles automatisch abhacken
            if (e != null)
            {
                AutoJumpWindingVector(sender);
            }
        }

        private void chkTertiary_Changed(object o, EventArgs e)
        {
            // Ticking opens the tertiary chooser and reruns windingSymbol_MouseDown with the
            // tertiary symbol itself. This applies its current winding again and runs the
            // combination, vector and voltage checks without an auto jump, because the event
            // argument is null. Unticking goes back to the primary chooser.
            if (transformerWindings.chkTertiary.Checked)
            {
                transfomerView_MouseDown(transformerWindings.wSTer, null);
                windingSymbol_MouseDown(transformerWindings.wSTer, null);
            }
            else
            {
                transfomerView_MouseDown(transformerWindings.wSPrim, null);
            }
        }
        /// <summary>
        /// Clears the highlight of all six view symbols. For a winding, vector or voltage symbol it
        /// then fills the chooser strip, highlights the symbol and stores it as the target of the
        /// next choice. The type tests are exact, so any other sender only clears the highlights.
        /// </summary>
        void transfomerView_MouseDown(object sender, MouseEventArgs e)
        {
            transformerWindings.wSPrim.Selected = false;
            transformerWindings.wSSec.Selected = false;
            transformerWindings.wSTer.Selected = false;
            transformerWindings.vectorSymbolSec.Selected = false;
            transformerWindings.vectorSymbolTer.Selected = false;
            transformerWindings.TestVoltage.Selected = false;
            if (sender.GetType() == typeof(WindingSymbol))
            {
                WindingSymbol Symb = (WindingSymbol)sender;
                SetWindingChoose(Symb);
                Symb.Selected = true;
                SelectedWinding = Symb;
            }
            else
            {
                if (sender.GetType() == typeof(VectorSymbol))
                {
                    VectorSymbol Symb = (VectorSymbol)sender;
                    SetVectorChoose(Symb);
                    Symb.Selected = true;
                    SelectedVector = Symb;
                }
                else
                {
                    if (sender.GetType() == typeof(TestVoltageSymbol))
                    {
                        TestVoltageSymbol Symb = (TestVoltageSymbol)sender;
                        SetVoltageChoose();
                        Symb.Selected = true;
                        SelectedVoltage = Symb;
                    }
                }
            }
        }
        private void btnFinish_Click(object sender, EventArgs e)
        {
            // In read-only mode Go returns OK only when something has changed, otherwise Cancel,
            // and closes the form.
            if (ShowOnly)
            {
                if (TransformerChanged)
                {
                    DialogResult = System.Windows.Forms.DialogResult.OK;
                }
                else
                {
                    DialogResult = System.Windows.Forms.DialogResult.Cancel;
                }
                this.Close();
            }
            else
            {
                // While editing, a count above 500 is refused with a message and the dialog stays
                // open; for example 33 primary by 17 secondary taps gives 561. Otherwise OK ends
                // the modal dialog.
                int TotalResults = CalcTotalResults();

                // Limitation to 500 för RatioStep
                if (TotalResults > 500)
                {
                    MessageBox2.Show(MainRes.Status_Error, String.Format(MainRes.AddTapsError_Limitation500, TotalResults, 500), MessageBoxButtons.OK);
                    return;
                }
                DialogResult = System.Windows.Forms.DialogResult.OK;
            }
        }
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void transformerWindings_Validated(object sender, EventArgs e)
        {
            // The three buttons are enabled only when the view validates, the secondary vector
            // fits its combination and, with tertiary ticked, the tertiary vector fits too.
            // CheckVector is called with AllowChange false, so nothing is changed here.
            btnSaveTemplate.Enabled = btnInfo.Enabled = btnFinish.Enabled
                = transformerWindings.Validation && CheckVector(transformerWindings.vectorSymbolSec, false)
                && (!transformerWindings.chkTertiary.Checked || CheckVector(transformerWindings.vectorSymbolTer, false));
            // Taps stay off while no primary winding is chosen.
            transformerWindings.TapsAllowed = transformerWindings.wSPrim.Winding != null && transformerWindings.wSPrim.Winding.TapsAllowed;
        }
        private void btnInfo_Click(object sender, EventArgs e)
        {
            // Ends ShowDialog with the custom info result; this form does nothing further for it.
            this.DialogResult = DialogResultGoInfo;
        }
        private void btnSaveTemplate_Click(object sender, EventArgs e)
        {
            // Ends ShowDialog with the custom template result; saving is left to the code that
            // opened the dialog.
            DialogResult = DialogResultTempInfo;
        }

        /// <summary>
        /// besondere Anzeige wenn von außen versucht wird, den Trafo zu verändern!
        /// </summary>
        /// <param name="en"></param>
        private void EnableControls(bool en)
        {
            // One chained assignment shows or hides the chooser strip and enables or disables the
            // three tap checkboxes. The tertiary box is visible only when editable and not in
            // simple mode, and ShowOnly becomes the opposite of en.
            this.pnlWindings0.Visible
                = this.transformerWindings.chkTapsPrim.Enabled
                = this.transformerWindings.chkTapsSec.Enabled
                = this.transformerWindings.chkTapsTert.Enabled = en;
            transformerWindings.chkTertiary.Visible = en & !_config.SimpleMode;
            ShowOnly = !en;
        }
        private void btnNew_Click(object sender, EventArgs e)
        {
            // If the save prompt is cancelled, nothing happens. Otherwise the shared measurement
            // becomes a clone whose profile name and serial number each get a trailing star when
            // not empty, for example "T1" becomes "T1*", and the dialog becomes editable and
            // changed.
            if (Archive.AskUserSaveData(false) == DialogResult.Cancel)
            {
                return;
            }
            Transformer.InitializeClone();
            if (Transformer.Profil.Name.Length > 0)
            {
                Transformer.Profil.Name += "*";
            }
            if (Transformer.Profil.AddInfoTrafoSN.Length > 0)
            {
                Transformer.Profil.AddInfoTrafoSN += "*";
            }
            EnableControls(true);
            TransformerChanged = true;
            UpdateTitle();
        }
        private void btnLoad_Click(object sender, EventArgs e)
        {
            DataAdapter.Transformer Trafo = null;
            // Cancel in the selector leaves everything unchanged. Otherwise the chosen entry is
            // loaded, cloned when the selector returns its clone result, and the view is refilled
            // from the shared Transformer. The dialog then turns read-only, and Go returns OK
            // because TransformerChanged is set.
            DialogResult Result = SelectTrafo.GetTransformer(ref Trafo);
            if (Result == DialogResult.Cancel) { return; }
            Archive.LoadTransformer(Trafo);
            if (Result == SelectTrafo.DialogResultClone)
            {
                Archive.CloneActualTransformer();
            }

            LoadTransformer(this.Transformer);
            TransformerChanged = true;
            EnableControls(false);
        }
        #endregion

        #region Dispose()
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer components, then lets the base form release the rest.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

    }
}
