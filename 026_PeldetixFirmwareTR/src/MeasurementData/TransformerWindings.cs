/*
 * Collects the windings of a new transformer: the primary, secondary and optional tertiary winding
 * symbols, the secondary and tertiary vector groups, the test voltage, and a tap range per
 * winding. The setters and the tap and tertiary checkboxes raise Validated, so the parent can
 * re-read Validation, which checks that every required symbol has a value. The three
 * AddTransformerTaps dialogs are created on first access and reused, so a range entered once is
 * kept. SetWindings takes taps and test voltage from a loaded transformer. UpdateTertiary ties the
 * tertiary row's visibility and the tertiary tap box to chkTertiary and TapsAllowed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Peldetix.DataAdapter;
using Peldetix.Firmware.TR.DataAdapters;
using Peldetix.Firmware.TR.Res;

using strWinding = Peldetix.DataAdapter.ProfilTypes.strWinding;
using VectorGroups = Peldetix.DataAdapter.ProfilTypes.VectorGroups;
using VoltageType = Peldetix.DataAdapter.ProfilTypes.VoltageType;
using WS = Peldetix.DataAdapter.DataAdapter.WS;

namespace Peldetix.Firmware.TR.MeasurementData
{
    /// <summary>
    /// Eingabe der Wicklungen eines neuen Transformators (Dialog AddTransformer): Primär-,
    /// Sekundär- und (mit chkTertiary) Tertiärwicklung, die Vektorgruppen sekundär/tertiär, die
    /// Prüfspannung und je Wicklung die Stufen (chkTaps* öffnet AddTransformerTaps). Gewählt wird
    /// im Auswahlfeld des Dialogs; jede Änderung meldet Validated.
    /// </summary>
    public class TransformerWindings : UserControl
    {
        public WindingSymbol wSPrim;
        public WindingSymbol wSSec;
        public WindingSymbol wSTer;
        public VectorSymbol vectorSymbolSec;
        public VectorSymbol vectorSymbolTer;
        public TestVoltageSymbol TestVoltage;
        public CheckBox chkTertiary;
        public Peldetix.Controls.CheckBox2 chkTapsPrim;
        public Peldetix.Controls.CheckBox2 chkTapsSec;
        public Peldetix.Controls.CheckBox2 chkTapsTert;
        private Label lblPrim;
        private Label lblSec;
        private Label lblUtest;

        /// <summary>
        /// Backing fields for the lazily created tap dialogs; go through TapsPrimary, TapsSecondary
        /// and TapsTertiary so they are never read while still null.
        /// </summary>
        private AddTransformerTaps _TapsPrimary;
        private AddTransformerTaps _TapsSecondary;
        private AddTransformerTaps _TapsTertiary;
        /// <summary>
        /// Starts true, so the tap boxes stay enabled until TapsAllowed is set to false.
        /// </summary>
        private bool _TapsAllowed = true;

        public TransformerWindings()
        {
            InitializeComponent();
            // Done after InitializeComponent because the symbol controls exist only from then on;
            // each symbol learns which winding system it edits.
            wSPrim.WindingType = WS.Primary;
            wSSec.WindingType = WS.Secondary;
            wSTer.WindingType = WS.Tertiary;
            chkTertiary.Text = MainRes.TransformerWinding_Tertiary;
            lblUtest.Text = MainRes.AddTransformer_Utest;
            chkTertiary.CheckStateChanged += new EventHandler(chkTertiary_CheckStateChanged);
            chkTapsPrim.Click += new EventHandler(chkTaps_Click);
            chkTapsSec.Click += new EventHandler(chkTaps_Click);
            chkTapsTert.Click += new EventHandler(chkTaps_Click);
            // Applies the initial unchecked tertiary state, so the tertiary row starts hidden.
            UpdateTertiary();
        }

        #region Stufen
        public AddTransformerTaps TapsPrimary
        {
            // Starts at 0..0, which the rest of the class uses as "no taps".
            get { return _TapsPrimary ?? (_TapsPrimary = new AddTransformerTaps(0, 0, chkTapsPrim)); }
        }
        public AddTransformerTaps TapsSecondary
        {
            get { return _TapsSecondary ?? (_TapsSecondary = new AddTransformerTaps(0, 0, chkTapsSec)); }
        }
        public AddTransformerTaps TapsTertiary
        {
            get { return _TapsTertiary ?? (_TapsTertiary = new AddTransformerTaps(0, 0, chkTapsTert)); }
        }

        /// <summary>
        /// Stufen sind nur bei Wicklungsarten mit Stufenschalter erlaubt; ohne werden die
        /// Stufenfelder gesperrt.
        /// </summary>
        public bool TapsAllowed
        {
            get { return _TapsAllowed; }
            set
            {
                _TapsAllowed = value;
                // Primary and secondary follow the flag alone; the tertiary box also needs
                // chkTertiary, the same rule UpdateTertiary applies.
                chkTapsPrim.Enabled = chkTapsSec.Enabled = value;
                chkTapsTert.Enabled = value && chkTertiary.Checked;
            }
        }

        /// <summary>
        /// Any sender other than the primary or secondary box maps to the tertiary dialog.
        /// </summary>
        private AddTransformerTaps TapsOf(object chk)
        {
            if (chk == chkTapsPrim) return TapsPrimary;
            if (chk == chkTapsSec) return TapsSecondary;
            return TapsTertiary;
        }

        /// <summary>
        /// Ankreuzen öffnet die Eingabe der ersten/letzten Stufe; bricht der Benutzer ab und war
        /// noch kein Bereich gesetzt, bleibt das Feld leer.
        /// </summary>
        private void chkTaps_Click(object sender, EventArgs e)
        {
            AddTransformerTaps taps = TapsOf(sender);
            Peldetix.Controls.CheckBox2 chk = (Peldetix.Controls.CheckBox2)sender;
            if (chk.Checked)
            {
                // A cancel with equal first and last tap, for example 0 and 0 from a fresh dialog,
                // resets to 0..0; a cancel after a range such as 1..17 was set keeps that range.
                if (taps.ShowDialog() == DialogResult.Cancel && taps.FirstTap == taps.LastTap)
                    taps.SetTaps(0, 0);
            }
            else
            {
                taps.SetTaps(0, 0);
            }
            OnValidated(EventArgs.Empty);
        }
        #endregion

        /// <summary>
        /// Primär- und Sekundärwicklung, Vektorgruppe sekundär und (mit Tertiär) Tertiärwicklung
        /// und -vektorgruppe sind gesetzt.
        /// </summary>
        public bool Validation
        {
            get
            {
                // Only the symbols are checked; tap ranges play no part in validity.
                bool ok = wSPrim.Winding != null && wSSec.Winding != null && vectorSymbolSec.Vector != null
                    && TestVoltage.Voltage != null;
                if (chkTertiary.Checked)
                    ok = ok && wSTer.Winding != null && vectorSymbolTer.Vector != null;
                return ok;
            }
        }

        public void SetWinding(strWinding Winding, WindingSymbol Symbol)
        {
            // A null symbol is ignored and raises no Validated.
            if (Symbol == null) return;
            Symbol.Winding = Winding;
            OnValidated(EventArgs.Empty);
        }

        public void SetWinding(strWinding Winding, WS WindingType)
        {
            // A WS value other than these three does nothing.
            switch (WindingType)
            {
                case WS.Primary: SetWinding(Winding, wSPrim); break;
                case WS.Secondary: SetWinding(Winding, wSSec); break;
                case WS.Tertiary: SetWinding(Winding, wSTer); break;
            }
        }

        public void SetVector(VectorGroups Vector, VectorSymbol Symbol)
        {
            if (Symbol == null) return;
            Symbol.Vector = Vector;
            OnValidated(EventArgs.Empty);
        }

        public void SetVoltage(VoltageType Voltage, TestVoltageSymbol Symbol)
        {
            if (Symbol == null) return;
            Symbol.Voltage = Voltage;
            OnValidated(EventArgs.Empty);
        }

        /// <summary>
        /// Stufen und Prüfspannung des geladenen Transformators übernehmen (Wicklungen und
        /// Vektorgruppen setzt der Dialog selbst).
        /// </summary>
        public void SetWindings(DataAdapterMeasurement Transformer)
        {
            // VectorGroups[0] supplies primary and secondary; the secondary of a second entry is
            // used as the tertiary winding. An empty array throws here.
            SetTaps(TapsPrimary, Transformer, Transformer.VectorGroups[0].WSPrimary);
            SetTaps(TapsSecondary, Transformer, Transformer.VectorGroups[0].WSSecondary);
            if (Transformer.VectorGroups.Length > 1)
                SetTaps(TapsTertiary, Transformer, Transformer.VectorGroups[1].WSSecondary);
            else
                TapsTertiary.ClearTaps();
            // A test voltage that GetVoltageType cannot map (null) falls back to Voltage_Auto.
            VoltageType v = VoltageType.GetVoltageType(Transformer.VectorGroups[0].TRUtest);
            TestVoltage.Voltage = v ?? VoltageType.Voltage_Auto;
            UpdateTertiary();
            OnValidated(EventArgs.Empty);
        }

        /// <summary>
        /// Erste und letzte Stufe aus den Stufenbezeichnungen (Zahlen) der Wicklung; eine einzelne
        /// Stufe gilt als "keine Stufen".
        /// </summary>
        private static void SetTaps(AddTransformerTaps Taps, Transformer Transformer, TrafoProfilStructure.WindingSystemRow ws)
        {
            TrafoProfilStructure.SetupTapsRow[] rows = Transformer.GetTaps(ws);
            int first, last;
            // Needs at least two tap rows whose first and last names parse as integers; Min and
            // Max make the order irrelevant, so first "17" and last "1" give 1..17. A single row
            // or a non-numeric name clears the range.
            if (rows.Length > 1 && int.TryParse(rows[0].Bezeichnung, out first) && int.TryParse(rows[rows.Length - 1].Bezeichnung, out last))
                Taps.SetTaps(Math.Min(first, last), Math.Max(first, last));
            else
                Taps.ClearTaps();
        }

        public void ClearAll()
        {
            // The test voltage is left as it is.
            wSPrim.Winding = null;
            wSSec.Winding = null;
            wSTer.Winding = null;
            vectorSymbolSec.Vector = null;
            vectorSymbolTer.Vector = null;
            // This fires CheckStateChanged, and with it UpdateTertiary and Validated, only if the
            // box was checked; the explicit calls below cover the case where it was already
            // unchecked.
            chkTertiary.Checked = false;
            TapsPrimary.ClearTaps();
            TapsSecondary.ClearTaps();
            TapsTertiary.ClearTaps();
            UpdateTertiary();
            OnValidated(EventArgs.Empty);
        }

        private void chkTertiary_CheckStateChanged(object sender, EventArgs e)
        {
            UpdateTertiary();
            OnValidated(EventArgs.Empty);
        }

        private void UpdateTertiary()
        {
            // The tertiary winding, its vector group and its tap box are shown only while
            // chkTertiary is checked.
            wSTer.Visible = vectorSymbolTer.Visible = chkTapsTert.Visible = chkTertiary.Checked;
            chkTapsTert.Enabled = _TapsAllowed && chkTertiary.Checked;
        }

        /// <summary>
        /// Builds the fixed layout with the primary row near y 2, the secondary near 40 and the
        /// tertiary near 78, and the test voltage at the top right; the winding and vector symbols
        /// share one bold 14 pt font.
        /// </summary>
        private void InitializeComponent()
        {
            wSPrim = new WindingSymbol();
            wSSec = new WindingSymbol();
            wSTer = new WindingSymbol();
            vectorSymbolSec = new VectorSymbol();
            vectorSymbolTer = new VectorSymbol();
            TestVoltage = new TestVoltageSymbol();
            chkTertiary = new CheckBox();
            chkTapsPrim = new Peldetix.Controls.CheckBox2();
            chkTapsSec = new Peldetix.Controls.CheckBox2();
            chkTapsTert = new Peldetix.Controls.CheckBox2();
            lblPrim = new Label();
            lblSec = new Label();
            lblUtest = new Label();
            SuspendLayout();
            Font symbolFont = new Font("Tahoma", 14F, FontStyle.Bold);
            lblPrim.Location = new Point(2, 10);
            lblPrim.Size = new Size(40, 18);
            lblPrim.Text = "Prim";
            wSPrim.Location = new Point(44, 2);
            wSPrim.Size = new Size(55, 34);
            wSPrim.Font = symbolFont;
            wSPrim.Name = "wSPrim";
            chkTapsPrim.Location = new Point(104, 10);
            chkTapsPrim.Size = new Size(120, 18);
            chkTapsPrim.Name = "chkTapsPrim";
            lblUtest.Location = new Point(228, 2);
            lblUtest.Size = new Size(88, 14);
            lblUtest.Text = "Utest";
            TestVoltage.Location = new Point(228, 16);
            TestVoltage.Size = new Size(88, 24);
            TestVoltage.Font = new Font("Tahoma", 10F, FontStyle.Bold);
            TestVoltage.Name = "TestVoltage";
            lblSec.Location = new Point(2, 48);
            lblSec.Size = new Size(40, 18);
            lblSec.Text = "Sec";
            wSSec.Location = new Point(44, 40);
            wSSec.Size = new Size(55, 34);
            wSSec.Font = symbolFont;
            wSSec.Name = "wSSec";
            vectorSymbolSec.Location = new Point(104, 40);
            vectorSymbolSec.Size = new Size(55, 34);
            vectorSymbolSec.Font = symbolFont;
            vectorSymbolSec.Name = "vectorSymbolSec";
            chkTapsSec.Location = new Point(164, 48);
            chkTapsSec.Size = new Size(150, 18);
            chkTapsSec.Name = "chkTapsSec";
            chkTertiary.Location = new Point(2, 84);
            chkTertiary.Size = new Size(42, 22);
            chkTertiary.Font = new Font("Tahoma", 7F, FontStyle.Regular);
            chkTertiary.Name = "chkTertiary";
            wSTer.Location = new Point(44, 78);
            wSTer.Size = new Size(55, 34);
            wSTer.Font = symbolFont;
            wSTer.Name = "wSTer";
            vectorSymbolTer.Location = new Point(104, 78);
            vectorSymbolTer.Size = new Size(55, 34);
            vectorSymbolTer.Font = symbolFont;
            vectorSymbolTer.Name = "vectorSymbolTer";
            chkTapsTert.Location = new Point(164, 86);
            chkTapsTert.Size = new Size(150, 18);
            chkTapsTert.Name = "chkTapsTert";
            Controls.Add(lblPrim);
            Controls.Add(wSPrim);
            Controls.Add(chkTapsPrim);
            Controls.Add(lblUtest);
            Controls.Add(TestVoltage);
            Controls.Add(lblSec);
            Controls.Add(wSSec);
            Controls.Add(vectorSymbolSec);
            Controls.Add(chkTapsSec);
            Controls.Add(chkTertiary);
            Controls.Add(wSTer);
            Controls.Add(vectorSymbolTer);
            Controls.Add(chkTapsTert);
            Name = "TransformerWindings";
            Size = new Size(320, 115);
            ResumeLayout(false);
        }
    }
}
