/*
 * Static entry points that construct a new builder on each call and return its configuration: TR
 * configurations either synchronously or awaited, WR configurations synchronously. Nothing is
 * cached, so each TR call loads its vector group from the database again.
 */
using Peldetix.Device.Driver.Common;
using Peldetix.Device.Driver.TR;
using Peldetix.Device.Driver.WRxx;
using Peldetix.Toolbox.Database.Entities;
using System.Threading.Tasks;

namespace Peldetix.Toolbox.Library.Device
{
    public static class ConfigurationFactory
    {
        public static TRConfiguration CreateTRConfiguration(TrafoCheck trafoCheck, string testVoltage, int vectorGroupId)
        {
            var builder = new TRConfigurationBuilder(trafoCheck, testVoltage, vectorGroupId);
            // The synchronous TR path blocks on the builder's async database query.
            return builder.GetConfiguration();
        }

        public static async Task<TRConfiguration> CreateTRConfigurationAsync(TrafoCheck trafoCheck, string testVoltage, int vectorGroupId)
        {
            var builder = new TRConfigurationBuilder(trafoCheck, testVoltage, vectorGroupId);
            return await builder.GetConfigurationAsync();
        }

        public static WRxxConfiguration CreateWRConfiguration(TrafoCheck trafoCheck)
        {
            var builder = new WRConfigurationBuilder(trafoCheck);
            return builder.GetConfiguration();
        }
    }
}
