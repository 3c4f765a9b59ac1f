/*
 * Base for builders that turn a TrafoCheck into a driver configuration of type T: it keeps the
 * TrafoCheck given at construction, while subclasses build the configuration and may store it in
 * Configuration.
 */
using Peldetix.Device.Driver.Common;
using Peldetix.Toolbox.Database.Entities;
using System.Threading.Tasks;

namespace Peldetix.Toolbox.Library.Device
{
    public abstract class ConfigurationBuilderBase<T> where T : ConfigurationBase
    {
        public TrafoCheck TransformerCheckObject { get; private set; }
        public T Configuration { get; protected set; }
        public abstract T GetConfiguration();
        public abstract Task<T> GetConfigurationAsync();

        protected ConfigurationBuilderBase(TrafoCheck trafoCheck)
        {
            TransformerCheckObject = trafoCheck;
        }
    }
}
