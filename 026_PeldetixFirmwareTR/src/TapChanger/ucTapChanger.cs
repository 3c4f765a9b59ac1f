/*
 * Displays and steps the selected tap for one vector group, whose primary and secondary windings
 * each have an array of tap rows. SetTaps(Vector, set) loads both arrays and the
 * TapChangerSettings, which hold one index per side and the side the arrow buttons step.
 * PrimTapActive, Taps and CurrentTapIndex all route through that side. Every tap change goes
 * through the private SetTaps, which rewrites the labels, raises TapChanged with both current rows
 * and updates the arrow buttons. Clicking the area between the arrows opens a TapChangerExt dialog
 * for both sides, and FindBestTap selects the tap whose ratio lies closest to a measured one.
 */
using System;
using System.Windows.Forms;
using Peldetix.Library.CE.Mathematics;
using Peldetix.Library.CE;
using Peldetix.DataAdapter;
using System.Drawing;

using Peldetix.Firmware.TR.DataAdapters;
using Peldetix.Firmware.TR.Controls;

namespace Peldetix.Firmware.TR.TapChanger
{
    internal class ucTapChanger : UserControl
    {

        private System.ComponentModel.IContainer components;
        private Peldetix.Controls.ArrowButton btnPrev;
        private Peldetix.Controls.ArrowButton btnNext;
        private Label lblPrim;
        private Label lblCenter;
        private Label lblSec;
        /// <summary>
        /// Selection state that callers can keep and pass back into SetTaps. It is held by
        /// reference, so index changes made here are visible through the caller's object.
        /// </summary>
        internal class TapChangerSettings
        {
            public int CurrentTapPrimaryIndex, CurrentTapSecondaryIndex;
            /// <summary>
            /// Side the arrow buttons step. It decides only when both windings or neither have
            /// several taps; otherwise PrimTapActive decides from the tap counts.
            /// </summary>
            public DataAdapter.DataAdapter.WS TapChangerSide;
            public TapChangerSettings()
            {
                CurrentTapPrimaryIndex = 0;
                CurrentTapSecondaryIndex = 0;
                TapChangerSide = DataAdapter.DataAdapter.WS.Primary;
            }
        }
        private TapChangerSettings _Settings = new TapChangerSettings();
        public TrafoProfilStructure.SetupTapsRow[] TapsPrimary, TapsSecondary;
        private Transformer Transformer;
        private TrafoProfilStructure.VectorGroupsRow Vector;

        /// <summary>
        /// Static layouts for the two side labels, applied through SetLocs to the array {lblPrim,
        /// lblSec}. In each layout, index 0 belongs to lblPrim and index 1 to lblSec.
        /// </summary>
        private class TapLbl
        {
            public static Size szLblAct = new Size(48, 20);
            public static Size szLblNor = new Size(32, 16);
            public static TapLbl SingleTap = new TapLbl(Point.Empty, Point.Empty, 0x00);
            public static TapLbl DualTapPrim = new TapLbl(new Point(25, 2), new Point(73, 8), 0x30);
            public static TapLbl DualTapSec = new TapLbl(new Point(25, 8), new Point(57, 2), 0x03);
            public static Font FontNor = new Font("Tahoma", 8, FontStyle.Regular);
            public static Font FontAct = new Font("Tahoma", 14, FontStyle.Bold);
            private Point[] Locs;
            private int[] flags;
            /// <summary>
            /// mask holds one nibble per label: the high nibble for index 0 and the low nibble for
            /// index 1. In the 0x30 of DualTapPrim, lblPrim gets flags 3 (large and bold at (25,2))
            /// and lblSec gets flags 0 (small at (73,8)). The 0x03 of DualTapSec gives the reverse.
            /// </summary>
            private TapLbl(Point l, Point r ,int mask)
            {
                Locs = new Point[2];
                flags = new int[2];
                Locs[0] = l; Locs[1] = r;
                flags[0] = (mask >> 4) & 0x0F;
                flags[1] = mask & 0xF;
            }
            public void SetLocs(Label[] lbls)
            {
                for ( int i = 0; i < Locs.Length; i++)
                {
                    // An empty point hides the label, which is how SingleTap hides both side
                    // labels.
                    lbls[i].Visible = !Locs[i].IsEmpty;
                    lbls[i].Location = Locs[i];
                    if ((flags[i] & 1) == 1) { lbls[i].Font = FontAct; lbls[i].Size = szLblAct; }
                    else { lbls[i].Font = FontNor; lbls[i].Size = szLblNor;  }
                    // This second test overrides the size set above, so the size follows bit 2
                    // alone and the font follows bit 1 alone.
                    if ((flags[i] & 2) == 2) { lbls[i].Size = szLblAct; }
                    else {  lbls[i].Size = szLblNor; }
                }
            }
        }
        private Label[] TapLbls;

        private bool PrimTapActive
        {
            get
            {
                // Tap counts decide first: for example, 17 primary taps and 1 secondary tap make
                // the primary active whatever the settings say. TapChangerSide decides only when
                // both sides or neither have several taps, with primary as the fallback for null
                // settings.
                if (TapsPrimaryCount > 1 && TapsSecondaryCount <= 1)
                    return true;
                else if (TapsPrimaryCount <= 1 && TapsSecondaryCount >1)
                    return false;
                if (_Settings == null)
                    return true;
                return _Settings.TapChangerSide == DataAdapter.DataAdapter.WS.Primary;
            }
        }

        private TrafoProfilStructure.SetupTapsRow[] Taps
        {
            get
            {
                return (PrimTapActive ? TapsPrimary : TapsSecondary);
            }
        }

        /// <summary>
        /// Clamps to 0..Length-1 of the active array. NextTap on the last tap therefore returns
        /// that last tap again, and PrevTap on the first tap returns the first.
        /// </summary>
        private int LimitTap(int i)
        {
            return Misc.LimitNumber(i, 0, Taps.Length - 1);
        }

        public TrafoProfilStructure.SetupTapsRow NextTap
        {
            get
            {
                return Taps[LimitTap(CurrentTapIndex + 1)];
            }
        }

        public TrafoProfilStructure.SetupTapsRow PrevTap
        {
            get
            {
                return Taps[LimitTap(CurrentTapIndex - 1)];
            }
        }

        public bool isAnyTapChanger()
        { return TapsPrimaryCount > 1 || TapsSecondaryCount > 1; }

        public int TapCount
        {
            get
            {
                // A null array, as before SetTaps has loaded the arrays, gives 0 instead of
                // throwing.
                try
                {
                    return Taps.Length;
                }
                catch
                { return 0; }
            }
        }

        private int CurrentTapIndex
        {
            get
            {
                if (!PrimTapActive)
                    return _Settings.CurrentTapSecondaryIndex;
                else
                    return _Settings.CurrentTapPrimaryIndex;
            }
            // The setter clamps into the active side's array, so stepping past either end leaves
            // the index at that end. The other side's index is not touched.
            set
            {
                if (PrimTapActive)
                    _Settings.CurrentTapPrimaryIndex = Misc.LimitNumber(value, 0, TapsPrimary.Length - 1);
                else
                    _Settings.CurrentTapSecondaryIndex = Misc.LimitNumber(value, 0, TapsSecondary.Length - 1);
            }
        }

        public TrafoProfilStructure.SetupTapsRow CurrentTap
        {
            get
            {
                return Taps[LimitTap(CurrentTapIndex)];
            }
        }

        public ucTapChanger()
        {
            InitializeComponent();

            btnNext.ForeColorDisabled = btnPrev.ForeColorDisabled = Config.GetInstance.VistaButtonForeColorDisabled;
            
            // The order matters: index 0 is lblPrim and index 1 is lblSec, matching the two
            // positions in each TapLbl layout.
            if (TapLbls == null)
                TapLbls = new Label[] { lblPrim, lblSec };

            this.MouseDown += new MouseEventHandler(TapChanger_MouseDown);
        }
        
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        internal TapChangerSettings Settings
        {
            get { return _Settings; }
            set { _Settings = value; }
        }

        internal delegate void TapChangeDelegate(TrafoProfilStructure.SetupTapsRow TapPrimary, TrafoProfilStructure.SetupTapsRow TapSecondary);
        internal event TapChangeDelegate TapChanged;
        /// <summary>
        /// Passes both current rows. Either row can be null when its array is missing or its index
        /// is out of range.
        /// </summary>
        private void OnTapChange()
        {
            if (TapChanged != null)
                TapChanged(CurrentTapPrimary, CurrentTapSecondary);
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            // The buttons' enabled state combines the control's own Enabled with the tap position,
            // so it is recomputed on every change of Enabled.
            SetButtonsVisibility();
            base.OnEnabledChanged(e);
        }

        private void RefreshLabelSizes()
        {
            
            // When both sides step, the active side's label gets the large layout. Otherwise both
            // side labels are hidden and lblCenter alone shows the tap.
            if ( bDualTapChanger )
            {
                if (PrimTapActive)
                    TapLbl.DualTapPrim.SetLocs(TapLbls);
                else
                    TapLbl.DualTapSec.SetLocs(TapLbls);
                    
                
            }
            else
                TapLbl.SingleTap.SetLocs(TapLbls);                
        }

        internal void SetTaps(TrafoProfilStructure.VectorGroupsRow Vector,TapChangerSettings set)
        {
            // Transformer comes from the shared measurement adapter, not from Vector. It is needed
            // later for TapChangerExt and CalcDev.
            Transformer = DataAdapterMeasurement.GetInstance;
            // A null Vector leaves the control unchanged.
            if (Vector != null)
            {
                this.Vector = Vector;
                TapsPrimary = Transformer.GetTaps(Vector.WSPrimary);
                TapsSecondary = Transformer.GetTaps(Vector.WSSecondary);
                if (set == null)
                {
                    _Settings.TapChangerSide = DataAdapter.DataAdapter.WS.Primary;
                    
                    // Without stored settings, the side with more taps is stepped: 1 primary and
                    // 17 secondary taps make the secondary side active, while equal counts keep
                    // the primary.
                    if ( TapsPrimary.Length < TapsSecondary.Length )
                        _Settings.TapChangerSide = Vector.WSSecondary.WindingSystem;

                    _Settings.CurrentTapPrimaryIndex = 0;
                    _Settings.CurrentTapSecondaryIndex = 0;                    
                }
                else
                    Settings = set;
                // RefreshLabelSizes only depends on the tap counts and the active side, which
                // both branches have set by now.
                RefreshLabelSizes();
                SetTaps();
                Refresh();
            }
        }

        /// <summary>
        /// Indexes are clamped into range like CurrentTapIndex, so CurrentTapPrimary and
        /// CurrentTapSecondary keep pointing at a tap.
        /// </summary>
        public void SetTap(int TapPrim, int TapSec)
        {
            _Settings.CurrentTapPrimaryIndex = Misc.LimitNumber(TapPrim, 0, TapsPrimary.Length - 1);
            _Settings.CurrentTapSecondaryIndex = Misc.LimitNumber(TapSec, 0, TapsSecondary.Length - 1);
            // Raises TapChanged like any other tap change.
            SetTaps();
        }

        public TrafoProfilStructure.SetupTapsRow CurrentTapPrimary
        {
            get
            {
                try
                {
                    // A null array or an out-of-range index is caught and reported as null.
                    return TapsPrimary[_Settings.CurrentTapPrimaryIndex];
                }
                catch { return null; }
            }
        }

        public TrafoProfilStructure.SetupTapsRow CurrentTapSecondary
        {
            get
            {
                try
                {
                    return TapsSecondary[_Settings.CurrentTapSecondaryIndex];
                }
                catch { return null; }
            }
        }

        public int TapsPrimaryCount
        {
            get
            {
                try
                {
                    return TapsPrimary.Length;
                }
                catch
                {
                    return 0;
                }
            }
        }

        public int TapsSecondaryCount
        {
            get
            {
                try
                {
                    return TapsSecondary.Length;
                }
                catch
                {
                    return 0;
                }
            }
        }

        public void SetNextTap()
        {
            // Takes the same path as the next button: the setter clamps, then SetTaps re-renders
            // and raises TapChanged, even when the index stayed at the last tap.
            CurrentTapIndex +=1;
            SetTaps();
        }

        public void SetPrevTap()
        {
            CurrentTapIndex -=1;
            SetTaps();
        }

        public bool LastTap
        {
            // Compares against the active side only. When Taps is null, TapCount is 0, so the
            // index is tested against -1.
            get { return CurrentTapIndex == (this.TapCount - 1); }
        }

        public bool FirstTap
        {
            get { return CurrentTapIndex == 0; }
        }

        void TapChanger_MouseDown(object sender, MouseEventArgs e)
        {
            // Opens the dialog when the next arrow is hidden or the click lies more than 10 pixels
            // clear of both arrows. With the designer layout (prev right edge at 25, next left
            // edge at 105), that means 35 < X < 95.
            if ( !btnNext.Visible || ( btnPrev.Right + 10 < e.X && btnNext.Left - 10 > e.X))
            {
                // Vector must already be set by SetTaps(Vector, set), because both winding systems
                // are read from it.
                TapChangerExt wndTC = new TapChangerExt(Transformer, _Settings.TapChangerSide,
                    TapsPrimary, Vector.WSPrimary, _Settings.CurrentTapPrimaryIndex,
                    TapsSecondary, Vector.WSSecondary, _Settings.CurrentTapSecondaryIndex);
                if (wndTC.ShowDialog() == DialogResult.OK)
                {
                    // On OK, both indices and the active side are taken from the dialog. Any other
                    // result leaves the settings as they were.
                    _Settings.CurrentTapPrimaryIndex = wndTC.tapChangerPrimary.CurrentTapIndex;
                    _Settings.CurrentTapSecondaryIndex = wndTC.tapChangerSecondary.CurrentTapIndex;
                    _Settings.TapChangerSide = wndTC.TapChangerSide;
                    SetTaps();
                    // Runs after SetTaps because the active side may have changed, which moves and
                    // resizes the side labels.
                    RefreshLabelSizes();
                }
            }
        }

        private void btnPrev_Click(object sender, EventArgs e)
        {
            CurrentTapIndex -= 1;
            SetTaps();
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            CurrentTapIndex += 1;
            SetTaps();
        }

        private bool bDualTapChanger
        {
            get
            {
                // Both sides need more than one tap. When only one side steps, that side's tap is
                // shown through lblCenter alone.
                return TapsPrimary != null && TapsSecondary != null && TapsPrimary.Length > 1 && TapsSecondary.Length > 1;
            }
        }

        private void SetTaps()
        {
            if ( bDualTapChanger)
            {
                if (PrimTapActive)
                {
                    // The active side is shown bare next to the slash and the inactive side in
                    // parentheses: primary tap 5 active with secondary tap 3 gives "5/" and "(3)".
                    lblPrim.Text = CurrentTapPrimary.Bezeichnung + "/";
                    lblSec.Text = "(" + CurrentTapSecondary.Bezeichnung + ")";
                }
                else
                {
                    lblPrim.Text = "(" + CurrentTapPrimary.Bezeichnung+ ")";
                    lblSec.Text = "/" + CurrentTapSecondary.Bezeichnung;
                }
                lblCenter.Text = string.Empty;
                lblCenter.Visible = false;
                lblPrim.Visible = lblSec.Visible = true;
            }
            else
            {
                lblPrim.Visible = lblSec.Visible = false;
                // CurrentTap clamps its index, so this reads a valid row as long as the active
                // array is not empty.
                lblCenter.Text = CurrentTap.Bezeichnung;
                lblCenter.Visible = true;
            }

            // Raised on every call, including when the index did not change.
            OnTapChange();
            Refresh();

            SetButtonsVisibility();
        }

        private void SetButtonsVisibility()
        {
            // Before SetTaps(Vector, set) has loaded the arrays there is nothing to step, so the
            // buttons keep their current state.
            if (Taps == null)
                return;
            // The arrows are disabled rather than hidden: with 17 taps, index 16 disables the next
            // arrow and index 0 disables the previous arrow.
            btnNext.Enabled = Enabled && CurrentTapIndex + 1 < Taps.Length;
            btnPrev.Enabled = Enabled && CurrentTapIndex > 0;
        }

        public override Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                // Pushes the colour to both arrow buttons so they match the panel.
                btnNext.BackColor = btnPrev.BackColor = base.BackColor = value;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
        }

        #region FindTap
        public float[] GetAllRations()
        {
            try
            {
                // Builds one ratio per tap of the active side, always as primary over secondary
                // voltage. With the primary active, taps of 121000 and 110000 against a secondary
                // tap of 10000 give 12.1 and 11.0. A zero Unom yields Infinity or NaN rather than
                // an exception, and any exception that is thrown, such as from a null current tap
                // on the other side, returns null.
                float[] ret = new float[Taps.Length];
                if (PrimTapActive)
                {
                    float f = CurrentTapSecondary.Unom;
                    for (int i = 0; i < ret.Length; i++)
                        ret[i] = Taps[i].Unom / f;
                }
                else
                {
                    float f = CurrentTapPrimary.Unom;
                    for (int i = 0; i < ret.Length; i++)
                        ret[i] = f / Taps[i].Unom;
                }
                return ret;
            }
            catch { return null; }
        }

        /// <summary>
        /// Find the closest tap for a measured ratio.
        /// </summary>
        /// <param name="TRmeasured">Measured ratio</param>
        /// <returns>If a matching tap was set</returns>
        public bool FindBestTap(float TRmeasured)
        {
            float[] arr = GetAllRations();
            int BestMatch = -1;
            float LowestDev = Single.MaxValue;
            for (int i = 0; i < arr.Length; i++)
            {
                // NaN and positive infinity, which a zero voltage in GetAllRations produces, are
                // skipped.
                if (!(Single.IsNaN(arr[i]) || Single.IsPositiveInfinity(arr[i])))
                {
                    // The measured ratio is compared by absolute value. The strict < below keeps
                    // the earliest tap when deviations tie.
                    float dev = Math.Abs(Transformer.CalcDev(arr[i], Math.Abs(TRmeasured)));
                    if (dev < LowestDev)
                    {
                        LowestDev = dev;
                        BestMatch = i;
                    }
                }

            }
            if (BestMatch >= 0)
            {
                // Goes through the clamping setter on the active side; SetTaps then re-renders and
                // raises TapChanged.
                CurrentTapIndex = BestMatch;
                SetTaps();

                return true;
            }
            // No finite ratio was found, so the selection is left as it was.
            return false;
        }
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// The fonts, sizes and positions set here for lblPrim and lblSec are replaced by
        /// TapLbl.SetLocs once SetTaps(Vector, set) runs with a vector group.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblPrim = new System.Windows.Forms.Label();
            this.lblCenter = new System.Windows.Forms.Label();
            this.lblSec = new System.Windows.Forms.Label();
            this.btnNext = new Peldetix.Controls.ArrowButton();
            this.btnPrev = new Peldetix.Controls.ArrowButton();
            ((System.ComponentModel.ISupportInitialize)(this.btnNext)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnPrev)).BeginInit();
            this.SuspendLayout();
            // 
            // lblPrim
            // 
            this.lblPrim.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.lblPrim.Location = new System.Drawing.Point(25, 4);
            this.lblPrim.Name = "lblPrim";
            this.lblPrim.Size = new System.Drawing.Size(44, 20);
            this.lblPrim.Text = "+10";
            this.lblPrim.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblCenter
            // 
            this.lblCenter.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.lblCenter.Location = new System.Drawing.Point(25, 2);
            this.lblCenter.Name = "lblCenter";
            this.lblCenter.Size = new System.Drawing.Size(80, 20);
            this.lblCenter.Text = "/";
            this.lblCenter.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblSec
            // 
            this.lblSec.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.lblSec.Location = new System.Drawing.Point(69, 6);
            this.lblSec.Name = "lblSec";
            this.lblSec.Size = new System.Drawing.Size(36, 18);
            this.lblSec.Text = "(+10)";
            // 
            // btnNext
            // 
            this.btnNext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnNext.ArrowDirection = Peldetix.Controls.ArrowButton.Directions.Right;
            this.btnNext.AutoTransparent = false;
            this.btnNext.BackColor = System.Drawing.Color.Yellow;
            this.btnNext.BorderColor = System.Drawing.Color.FromArgb(211, 105, 211);
            this.btnNext.ButtonStyle = Resco.Controls.OutlookControls.ImageButton.ButtonType.roundedGradient;
            this.btnNext.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            this.btnNext.GradientColors = new Resco.Controls.OutlookControls.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.LightGray, Resco.Controls.OutlookControls.FillDirection.ToRight);
            this.btnNext.GradientColorsPressed = new Resco.Controls.OutlookControls.GradientColor(System.Drawing.Color.LightGreen, System.Drawing.Color.LightGreen, Resco.Controls.OutlookControls.FillDirection.ToRight);
            this.btnNext.Location = new System.Drawing.Point(105, 0);
            this.btnNext.Name = "btnNext";
            this.btnNext.Selected = false;
            this.btnNext.Size = new System.Drawing.Size(25, 25);
            this.btnNext.TabIndex = 7;
            this.btnNext.TextDefault = ">";
            this.btnNext.UseDefaultFont = true;
            this.btnNext.VistaButtonInflate = new System.Drawing.Size(-2, -2);
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // btnPrev
            // 
            this.btnPrev.ArrowDirection = Peldetix.Controls.ArrowButton.Directions.Left;
            this.btnPrev.AutoTransparent = false;
            this.btnPrev.BackColor = System.Drawing.Color.Yellow;
            this.btnPrev.BorderColor = System.Drawing.Color.FromArgb(211, 105, 211);
            this.btnPrev.ButtonStyle = Resco.Controls.OutlookControls.ImageButton.ButtonType.roundedGradient;
            this.btnPrev.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            this.btnPrev.GradientColors = new Resco.Controls.OutlookControls.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.LightGray, Resco.Controls.OutlookControls.FillDirection.ToRight);
            this.btnPrev.GradientColorsPressed = new Resco.Controls.OutlookControls.GradientColor(System.Drawing.Color.LightGreen, System.Drawing.Color.LightGreen, Resco.Controls.OutlookControls.FillDirection.ToRight);
            this.btnPrev.Location = new System.Drawing.Point(0, 0);
            this.btnPrev.Name = "btnPrev";
            this.btnPrev.Selected = false;
            this.btnPrev.Size = new System.Drawing.Size(25, 25);
            this.btnPrev.TabIndex = 6;
            this.btnPrev.TextDefault = "<";
            this.btnPrev.UseDefaultFont = true;
            this.btnPrev.VistaButtonInflate = new System.Drawing.Size(-2, -2);
            this.btnPrev.Click += new System.EventHandler(this.btnPrev_Click);
            // 
            // ucTapChanger
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.lblSec);
            this.Controls.Add(this.lblPrim);
            this.Controls.Add(this.btnNext);
            this.Controls.Add(this.btnPrev);
            this.Controls.Add(this.lblCenter);
            this.Name = "TapChanger";
            this.Size = new System.Drawing.Size(130, 25);
            ((System.ComponentModel.ISupportInitialize)(this.btnNext)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnPrev)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
