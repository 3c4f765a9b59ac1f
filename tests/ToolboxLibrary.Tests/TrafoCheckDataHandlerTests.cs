/*
 * Tests the step that moves a trafo check to another profile: every result's tap and vector group
 * references must be replaced by the matching objects of the destination profile. The private
 * static HandleNewAssociations is called by reflection with the check, the source profile and the
 * destination profile. NewProfile builds both profiles with the same shape but different ids.
 */
using System.Reflection;
using Peldetix.Toolbox.Database.Entities;
using Peldetix.Toolbox.Library.Data;
using Xunit;

namespace ToolboxLibrary.Tests
{
    public class TrafoCheckDataHandlerTests
    {
        [Fact]
        public void MovedResultsArePointedAtTheMatchingTapsAndVectorGroupOfTheDestination()
        {
            var source = NewProfile(1, 10, 20, 30);
            var destination = NewProfile(2, 110, 120, 130);
            var check = new TrafoCheck();
            var header = new TRHeader();
            // The ids match places in the source profile: 11 and 111 hold the same place among the
            // primary taps, 20 and 120 are the only secondary taps, and 30 and 130 are the vector
            // groups.
            var result = new TRResult { SetupTapId = 11, SetupTapId1 = 20, VectorGroupId = 30 };
            header.TRResults.Add(result);
            check.TRHeaders.Add(header);

            Invoke(check, source, destination);

            // taps pair by position in their winding: 2nd primary tap -> 2nd primary tap
            Assert.Equal(111, result.SetupTap.Id);
            Assert.Equal(120, result.SetupTap_1.Id);
            Assert.Equal(130, result.VectorGroup.Id);
        }

        [Fact]
        public void ResultsBesideCapoMeasurementsAreRemappedToo()
        {
            // CAPO measurements alone have nothing to remap and fit any profile
            var capoOnly = new TrafoCheck();
            capoOnly.CAPOHeaders.Add(new CAPOHeader());
            // The only assertion here is that the call does not throw, even though the destination
            // is an empty profile.
            Invoke(capoOnly, NewProfile(1, 10, 20, 30), new Profile());

            var check = new TrafoCheck();
            check.CAPOHeaders.Add(new CAPOHeader());
            var result = new TRResult { SetupTapId = 11, SetupTapId1 = 20, VectorGroupId = 30 };
            var header = new TRHeader();
            header.TRResults.Add(result);
            check.TRHeaders.Add(header);

            // A CAPO header in the same check does not stop the TR result from being remapped from
            // 11 to 111.
            Invoke(check, NewProfile(1, 10, 20, 30), NewProfile(2, 110, 120, 130));

            Assert.Equal(111, result.SetupTap.Id);
        }

        private static void Invoke(TrafoCheck check, Profile source, Profile destination)
        {
            // The method is static, so the target is null. A failure inside it surfaces as a
            // TargetInvocationException.
            typeof(TrafoCheckDataHandler).GetMethod("HandleNewAssociations", BindingFlags.NonPublic | BindingFlags.Static)
                .Invoke(null, new object[] { check, source, destination });
        }

        /// <summary>
        /// Primary (2 taps, ids primaryTap, primaryTap+1) and secondary (1 tap) winding and one
        /// vector group between them.
        /// </summary>
        private static Profile NewProfile(int id, int primaryTap, int secondaryTap, int vectorGroup)
        {
            var profile = new Profile { Id = id };
            var primary = new WindingSystem { WS = 1 };
            // The higher id is added first, so list order and id order differ within the primary
            // winding.
            primary.SetupTaps.Add(new SetupTap { Id = primaryTap + 1 });
            primary.SetupTaps.Add(new SetupTap { Id = primaryTap });
            var secondary = new WindingSystem { WS = 2 };
            secondary.SetupTaps.Add(new SetupTap { Id = secondaryTap });
            profile.WindingSystems.Add(primary);
            profile.WindingSystems.Add(secondary);
            // The vector group belongs to the profile and links the primary winding to the
            // secondary winding.
            profile.VectorGroups.Add(new VectorGroup { Id = vectorGroup, WindingSystem = primary, WindingSystem_1 = secondary });
            return profile;
        }
    }
}
