/*
 * Pins the fallbacks that vector-group search, relay texts and result formatting rely on. Missing
 * or overflowing values become placeholder strings, and unknown standards or terminals give null,
 * "??", an empty string or an exception. An unknown vector group stays unknown when shifted, and
 * relay-code rings must close after three phases. Each fact only calls static catalogue members,
 * so the facts share no state.
 */
using System;
using System.Linq;
using Peldetix.DataAdapter;
using Peldetix.DataAdapter.Format;
using Xunit;
using DA = Peldetix.DataAdapter.DataAdapter;

namespace DataAdapter.Tests
{
    /// <summary>Ausweichwerte und Grenzfälle, auf denen Kennzahl, Relaistexte und Formatierung beruhen.</summary>
    public class CatalogueRuleTests
    {
        [Fact]
        public void MissingOrOverflowingValuesAreShownAsPlaceholders()
        {
            Assert.Equal("---.- Ω", FormatWR.FormatWR50.FormatResult(0f, 0.5f, 10f));    // kein Strom: keine Messung
            Assert.Equal(" ++++ Ω", FormatWR.FormatWR50.FormatResult(10f, 1e9f, 10f));   // über dem Bereich
            // A ratio or voltage of exactly zero becomes a single dash, not a formatted zero.
            Assert.Equal("-", FormatTR.FormatRatio(0f));
            Assert.Equal("-", FormatTR.FormatVoltage(0f));
        }

        [Fact]
        public void UnknownStandardsGroupsAndTerminalsFallBack()
        {
            // The integer overload returns null for an unknown index, while the enum overload
            // throws for an undefined Standards value.
            Assert.Null(clStandard.Get(3));
            Assert.Throws<Exception>(() => clStandard.Get((DA.Standards)9));
            Assert.Equal("??", clStandard.IEC.GetTermName('x', DA.WS.Primary));
            Assert.Equal("", clStandard.IEC.GetNameWs((DA.WS)42));
            // An unparsable name, hour 12 and a shift of the unknown group all give a group
            // flagged isUnk.
            Assert.True(ProfilTypes.VectorGroups.Get("x").isUnk);
            Assert.True(ProfilTypes.VectorGroups.Get(12).isUnk);
            Assert.True(ProfilTypes.VectorGroups.Ukn.IncBy(3).isUnk);
            // Shifting wraps around the twelve hours: 11 + 2 = 13, which becomes hour 1.
            Assert.Equal(ProfilTypes.VectorGroups.V1, ProfilTypes.VectorGroups.V11.IncBy(2));
            // An unknown winding text throws instead of returning an empty combination.
            Assert.Throws<Exception>(() => ProfilTypes.GetTrafoCombination("D", "q", DA.Standards.IEC));
        }

        [Fact]
        public void AliasNamesKeepTheMainNameOnScreen()
        {
            // Titel, Ausdrucke und GetWSLongName zeigen ToString(); die zweiten Namen dürfen ihn nicht ersetzen
            Assert.Equal("No Primary Secondary Tertiary Quaternary Quinary Senary Septenary Octonary Nonary Denary",
                string.Join(" ", Enumerable.Range(0, 11).Select(i => ((DA.WS)i).ToString())));
            Assert.Equal("Qui", DA.GetWSShortName(DA.WS.Quinary));
            // Members with alias names print their main name, so tr prints Voltage and Multi
            // prints Continuous; display text differs from the identifier used in code.
            Assert.Equal("Voltage Current", ProfilTypes.eUnit.tr + " " + ProfilTypes.eUnit.A);
            Assert.Equal("Continuous TurnRatio", DA.WRMode.Multi + " " + DA.DeviceType.SpyMark2);
            Assert.Equal("AllResult HeaderOnly", Transformer.eLoadTrafoChecks.Full + " " + Transformer.eLoadTrafoChecks.Load_Results_single);
        }

        [Fact]
        public void RelayCodeRingsCloseAfterThreePhases()
        {
            // Both sets pass; the assertion here is that CheckCodes throws nothing.
            RelaisCodeHX.CheckCodes(new RelaisCodeHX[] { RelaisCodeH.H1_H2, RelaisCodeH.H3_H0, RelaisCodeH.H1_H23 }, 4);
            RelaisCodeHX.CheckCodes(new RelaisCodeHX[] { RelaisCodeX.X1_X0, RelaisCodeX.X1_X230, RelaisCodeX.X2_X3Op }, 3);
            // Phase C of H1_H2 is H3_H1, the third step of its ring.
            Assert.Same(RelaisCodeH.H3_H1, RelaisCodeH.H1_H2.Phase('C'));
            // Zweierring des T-Trafos: Phase C ist wieder der Anfang, die Prüfung lehnt ihn ab
            Assert.Same(RelaisCodeH.TT0_H1_H2, RelaisCodeH.TT0_H1_H2.Phase('C'));
            Assert.Throws<Exception>(() => RelaisCodeHX.CheckCodes(new RelaisCodeHX[] { RelaisCodeH.TT0_H1_H2 }, 4));
            // A code with no per-phase ring gives null for phase B.
            Assert.Null(RelaisCodeH.H123_H0.Phase('B'));
        }
    }
}
