/*
 * Checks the texts and geometry derived from the catalogue for a Dyn5 transformer: relay
 * configuration strings per phase and standard, and the vector diagram's labels, clock positions
 * and line counts. It also covers the formatting and parsing of resistance and ratio values. Facts
 * that format or parse switch the thread culture and restore it in finally, so later code on the
 * same thread keeps its culture.
 */
using System.Globalization;
using System.Linq;
using System.Threading;
using Peldetix.DataAdapter;
using Peldetix.DataAdapter.Diagramm;
using Peldetix.DataAdapter.Format;
using Xunit;
using DA = Peldetix.DataAdapter.DataAdapter;

namespace DataAdapter.Tests
{
    public class RelayDiagramFormatTests
    {
        [Fact]
        public void RelayConfigurationOfDyn5IsNamedPerStandardAndPhase()
        {
            var rc = ProfilTypes.GetRelaisCombination(ProfilTypes.GetTrafoCombination("D", "yn", DA.Standards.IEC), ProfilTypes.VectorGroups.V5);
            // Each phase moves both sides one terminal along the ring: U-V for A, V-W for B and
            // W-U for C, with the secondary always paired with the star point N.
            Assert.Equal("1U-1V:2N-2U", ProfilTypes.GetRelaisConfig('A', rc, DA.Standards.IEC, DA.WS.Primary, DA.WS.Secondary));
            Assert.Equal("1V-1W:2N-2V", ProfilTypes.GetRelaisConfig('B', rc, DA.Standards.IEC, DA.WS.Primary, DA.WS.Secondary));
            Assert.Equal("1W-1U:2N-2W", ProfilTypes.GetRelaisConfig('C', rc, DA.Standards.IEC, DA.WS.Primary, DA.WS.Secondary));
            // The standard objects name the phase-A combination with their own terminal names.
            Assert.Equal("H1-H2:X0-X1", clStandard.ANSI.GetRelaisConf(rc));
            // AUS schreibt die Sekundärklemmen klein
            Assert.Equal("A-B:n-a", clStandard.Get(DA.Standards.Australian).GetRelaisConf(rc));
        }

        [Fact]
        public void VectorDiagramOfDyn5TurnsTheSecondaryByFiveHours()
        {
            var vd = new VectorDiagrams("D", "yn", "", 5, 0, DA.Standards.IEC);
            // Empty labels are skipped, so only the three primary terminal names remain.
            Assert.Equal(new[] { "1U", "1V", "1W" }, vd.VDLabels[0].Where(l => l.Text != "").Select(l => l.Text).ToArray());
            var sec = vd.VDLabels[1];
            Assert.Equal("2U", sec[1].Text);
            // Ph is a clock hour, so 120° is 4 hours: 2U at 5 puts 2V at 9.
            Assert.Equal(5, sec[1].xy.Ph);           // 2U bei 5 Uhr
            Assert.Equal(9, sec[2].xy.Ph);           // 2V 120° weiter
            Assert.Equal("2N", sec[0].Text);        // Sternpunkt-Beschriftung innen
            Assert.Equal(VectorDiagrams.eL.A, sec[0].xy.L);
            Assert.Equal(3, vd.VDLines[0].Length);   // Dreieck
            Assert.Null(vd.VDLabels[2]);             // keine Tertiärwicklung
        }

        [Fact]
        public void VectorDiagramOfASingleWindingAndFromWindingObjectsHasRowsAndOffsets()
        {
            // wie der Profil-Editor ohne Schaltgruppe: nur die erste Wicklung, leere Texte für die anderen
            var single = new VectorDiagrams("D", "", "", 0, 0, DA.Standards.IEC);
            // Empty winding texts give null labels, and AlignY then returns three zero offsets.
            Assert.Equal(3, single.VDLines[0].Length);
            Assert.Null(single.VDLabels[1]);
            Assert.Equal(new float[3], single.AlignY());

            // The overload taking winding objects accepts null for a missing third winding and
            // still returns three Y offsets.
            var vd = new VectorDiagrams(ProfilTypes.GetWinding("D"), ProfilTypes.GetWinding("yn"), null, 5, 0, DA.Standards.IEC);
            Assert.Equal(3, vd.AlignY().Length);
            Assert.NotNull(vd.VDLabels[1]);
        }

        [Fact]
        public void ResistanceAndRatioValuesAreFormattedWithPrefixAndDigits()
        {
            var old = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                // 0.5 is shown as 500.00 with the m prefix, and FormatWRxx(false) must produce the
                // same text as FormatWR50.
                Assert.Equal(" 500.00 mΩ", FormatWR.FormatWR50.FormatResult(10f, 0.5f, 10f));
                Assert.Equal(FormatWR.FormatWRxx(false).FormatResult(10f, 0.5f, 10f), FormatWR.FormatWR50.FormatResult(10f, 0.5f, 10f));
                // Ratios keep five significant digits, so 9.12345 gives 9.1235 and 123.456 gives
                // 123.46; voltages show three decimals.
                Assert.Equal("9.1235", FormatTR.FormatRatio(9.12345f));
                Assert.Equal("123.46", FormatTR.FormatRatio(123.456f));
                Assert.Equal("10.500", FormatTR.FormatVoltage(10.5f));
            }
            finally { Thread.CurrentThread.CurrentCulture = old; }
        }

        [Fact]
        public void ValueWithPrefixIsReadWithADotInAnyCulture()
        {
            var old = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                // der Formatierer schreibt immer einen Punkt, auch auf einem deutschen Gerät
                Assert.Equal(0.0005f, FormatWR.Parse_Prefix("0.5 mOhm"));
                // The prefix scales the number: m divides by 1000 and k multiplies by 1000, so 1.5
                // k gives 1500.
                Assert.Equal(1500f, FormatWR.Parse_Prefix("1.5 kOhm"));
            }
            finally { Thread.CurrentThread.CurrentCulture = old; }
        }
    }
}
