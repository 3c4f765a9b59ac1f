// Stand-in for EntityFramework.BulkInsert (bulk insert of entity lists through a provider registered per
// connection type). Providers are registered by the full name of the store connection type; BulkInsert
// finds the provider for the context's connection or throws BulkInsertProviderNotFoundException.
using System;
using System.Collections.Generic;
using System.Data.Entity;
using EntityFramework.BulkInsert.Exceptions;
using EntityFramework.BulkInsert.Providers;

namespace EntityFramework.BulkInsert
{
    public static class ProviderFactory
    {
        /// <summary>
        /// The stub starts with no providers, so Get throws for every connection type until
        /// Register has been called; the library, unlike this stub, registers its SqlClient
        /// provider for System.Data.SqlClient.SqlConnection by itself.
        /// </summary>
        private static readonly Dictionary<string, Func<IEfBulkInsertProvider>> providers =
            new Dictionary<string, Func<IEfBulkInsertProvider>>();

        public static void Register<T>(string name)
            where T : IEfBulkInsertProvider, new()
        {
            lock (providers)
            {
                providers[name] = () => new T();
            }
        }

        public static IEfBulkInsertProvider Get(DbContext context)
        {
            var name = context.Database.Connection.GetType().FullName;
            lock (providers)
            {
                if (providers.TryGetValue(name, out var create))
                {
                    return create();
                }
            }

            throw new BulkInsertProviderNotFoundException(name);
        }
    }
}

namespace EntityFramework.BulkInsert.Providers
{
    public interface IEfBulkInsertProvider
    {
        void Run<T>(DbContext context, IEnumerable<T> entities)
            where T : class;
    }
}

namespace EntityFramework.BulkInsert.Exceptions
{
    [Serializable]
    public class BulkInsertProviderNotFoundException : Exception
    {
        public BulkInsertProviderNotFoundException(string connectionType)
            : base("BulkInsertProvider not found for '" + connectionType + "'.")
        {
        }
    }
}

namespace EntityFramework.BulkInsert.Extensions
{
    public static class BulkInsertExtension
    {
        public static void BulkInsert<T>(this DbContext context, IEnumerable<T> entities)
            where T : class
        {
            ProviderFactory.Get(context).Run(context, entities);
        }
    }
}
