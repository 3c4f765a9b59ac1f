/*
 * Builds a TRConfiguration from one vector group loaded by id, together with its two winding
 * systems and its profile, plus a voltage code parsed from the test voltage text. Both public
 * entry points run the same async builder, which stores the result in Configuration before
 * returning it.
 */
using System.Data.Entity;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Peldetix.Device.Driver.Common;
using Peldetix.Device.Driver.TR;
using Peldetix.Toolbox.Database;
using Peldetix.Toolbox.Database.Entities;

namespace Peldetix.Toolbox.Library.Device
{
    public class TRConfigurationBuilder : ConfigurationBuilderBase<TRConfiguration>
    {
        private readonly string voltageExpression;
        private readonly int vectorGroupId;

        public TRConfigurationBuilder(TrafoCheck trafoCheck, string testVoltage, int vectorGroupId) : base(trafoCheck)
        {
            voltageExpression = testVoltage;
            this.vectorGroupId = vectorGroupId;
        }

        /// <summary>
        /// Blocks on the shared async path. The awaited query uses ConfigureAwait(false), so its
        /// continuation does not need the caller's synchronization context, and failures arrive
        /// wrapped in an AggregateException.
        /// </summary>
        public override TRConfiguration GetConfiguration() => BuildConfiguration().Result;
        public override async Task<TRConfiguration> GetConfigurationAsync() => await BuildConfiguration();

        private async Task<TRConfiguration> BuildConfiguration()
        {
            using (var dbContext = new ToolboxDatabaseEntities())
            {
                var query = from vg in dbContext.VectorGroups.Include(x => x.WindingSystem).Include(x => x.WindingSystem_1).Include(x => x.Profile)
                            where vg.Id == vectorGroupId
                            select new
                            {
                                wsPrim = vg.WindingSystem.WSystem,
                                wsSec = vg.WindingSystem_1.WSystem,
                                @group = vg.VectorGroupDescription,
                                std = vg.Profile.Std
                            };

                // Throws when no vector group has the requested id, or when more than one does.
                var result = await query.SingleAsync().ConfigureAwait(false);
                var testVoltage = GetVoltageString();
                var standard = GetStandard(result.std);
                Configuration = new TRConfiguration(standard, result.wsPrim, result.wsSec, result.group, testVoltage);
            }

            return Configuration;
        }

        /// <summary>
        /// Maps the profile's stored code to a name: 0 to IEC, 1 to ANSI, 2 to AUS; any other code
        /// yields null.
        /// </summary>
        private static string GetStandard(short std)
        {
            string standard = null;
            switch (std)
            {
                case 0:
                    standard = "IEC";
                    break;
                case 1:
                    standard = "ANSI";
                    break;
                case 2:
                    standard = "AUS";
                    break;
            }
            return standard;
        }

        private string GetVoltageString()
        {
            // The text is compared case-insensitively, so Auto and AUTO also give A; a null test
            // voltage throws here.
            if (voltageExpression.ToLower() == "auto")
                return "A";

            // Only the first run of digits is kept: 250 V gives 250, 1.5kV gives 1, and text
            // without digits gives an empty string.
            var match = new Regex("[0-9]+").Match(voltageExpression, 0);
            return !match.Success ? string.Empty : match.Value;
        }
    }
}
