using System.Threading.Tasks;
using Peldetix.Device.Driver.WRxx;
using Peldetix.Toolbox.Database.Entities;

namespace Peldetix.Toolbox.Library.Device
{
    /// <summary>
    /// Builds the winding-resistance device configuration for a trafo check. The check itself
    /// holds no WR settings, so the configuration starts with the driver's defaults; the
    /// measurement views set range, mode and corrections on it.
    /// </summary>
    public class WRConfigurationBuilder : ConfigurationBuilderBase<WRxxConfiguration>
    {
        public WRConfigurationBuilder(TrafoCheck trafoCheck) : base(trafoCheck)
        {
        }

        public override WRxxConfiguration GetConfiguration()
        {
            Configuration = new WRxxConfiguration();
            return Configuration;
        }

        public override Task<WRxxConfiguration> GetConfigurationAsync()
        {
            return Task.FromResult(GetConfiguration());
        }
    }
}
