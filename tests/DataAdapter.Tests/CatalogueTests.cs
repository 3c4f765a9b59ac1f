/*
 * Traces how a nameplate type string is split into two windings and an hour. It also shows how the
 * combination catalogue finds the vector group: for D-yn by the smallest measured ratio among the
 * relay combinations, and for 3P-3p by phase angle in 30° steps.
 */
using Peldetix.DataAdapter;
using Xunit;
using Std = Peldetix.DataAdapter.DataAdapter.Standards;

namespace DataAdapter.Tests
{
    public class CatalogueTests
    {
        [Fact]
        public void VectorGroupIsFoundFromTheMeasuredCombinations()
        {
            // Typangabe wie auf dem Typenschild
            var parts = ProfilTypes.GetTrafoTypeSplit("Dyn5");
            Assert.Same(ProfilTypes.strWinding.Winding_D_, parts[0]);
            Assert.Same(ProfilTypes.strWinding.Winding_Yn, parts[1]);
            Assert.Equal(ProfilTypes.VectorGroups.V5, parts[2]);

            // D-yn: Suche über die kleinste Übersetzung je Relaiskombination
            var dyn = ProfilTypes.GetTrafoCombination("D", "yn", Std.IEC);
            Assert.True(ProfilTypes.VectorGroups.V5.isMemberOf(dyn.WindingCombi.VG));
            Assert.Equal(Kennzahlsuche.eSuche.Min, dyn.KZS.SuchTyp);
            float[] ratios = { 12.1f, 5.77f, 12.0f };
            int best = 0;
            // Picks the index of the smallest ratio: 5.77 is at index 1, so RCTab[1] must carry
            // V5; a tie would keep the earlier index.
            for (int i = 1; i < ratios.Length; i++) if (ratios[i] < ratios[best]) best = i;
            Assert.Equal(ProfilTypes.VectorGroups.V5, dyn.KZS.RCTab[best].Kennz);
            // negatives Vorzeichen (Phasenwinkel 180°) dreht um 6 Stunden
            Assert.Equal(ProfilTypes.VectorGroups.V11, dyn.KZS.RCTab[best].Kennz.IncBy(6));

            // 3P-3p: Suche über den Phasenwinkel, 150° = 5 Stunden
            var p3 = ProfilTypes.GetTrafoCombination("3P", "3p", Std.IEC);
            Assert.Equal(Kennzahlsuche.eSuche.ByAngle, p3.KZS.SuchTyp);
            // 150° / 30° = 5 hours, added to the first entry's hour, must give V5, so that entry
            // is hour 0.
            Assert.Equal(ProfilTypes.VectorGroups.V5, p3.KZS.RCTab[0].Kennz.IncBy((int)System.Math.Round(150f / 30f)));
        }
    }
}
