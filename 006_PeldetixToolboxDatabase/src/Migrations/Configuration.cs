/*
 * Configures EF code-first migrations for ToolboxDatabaseEntities, so migrations must be written
 * explicitly and run against the connection named ToolboxDatabaseEntities.
 */
namespace Peldetix.Toolbox.Database.Migrations
{
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    using System.Data.Entity.Migrations;

    internal sealed class Configuration : DbMigrationsConfiguration<ToolboxDatabaseEntities>
    {
        public Configuration()
        {
            AutomaticMigrationsEnabled = false;
            // Automatic changes that would lose data are refused.
            AutomaticMigrationDataLossAllowed = false;

            TargetDatabase = new DbConnectionInfo("ToolboxDatabaseEntities");
        }

        /// <summary>
        /// Seed runs after migrations are applied and adds no data here.
        /// </summary>
        protected override void Seed(ToolboxDatabaseEntities context)
        {
        }
    }
}
