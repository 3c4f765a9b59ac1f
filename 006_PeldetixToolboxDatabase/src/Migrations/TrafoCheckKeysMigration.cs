/*
 * Entity Framework migration that rebuilds the TrafoChecks primary key on Id. It then adds indexes
 * and foreign keys linking headers, results, setup taps, winding systems, vector groups and
 * profiles, and finally drops the TrafoCheckProfileId columns. For a non-local database it first
 * runs two cleanup scripts. Down is empty, so reverting leaves the schema as Up left it.
 */
namespace Peldetix.Toolbox.Database.Migrations {
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class TrafoCheckKeysMigration : DbMigration {
        public override void Up() {
            // Null counts as local, so the scripts run only when UseLocalDatabase is explicitly
            // false. They execute immediately, ahead of the operations that Up only queues.
            if (!(DatabaseInitializer.UseLocalDatabase ?? true)) {
                RemoveForeignKeysBeforeUpdate();
            }
            // The existing key is dropped by name first, since a table can hold only one primary
            // key.
            Sql("ALTER TABLE [TrafoChecks] DROP CONSTRAINT PK_TrafoChecks");
            AddPrimaryKey("dbo.TrafoChecks", "Id");
            CreateIndex("dbo.WRHeaders", "TrafoCheckId");
            CreateIndex("dbo.TRHeaders", "TrafoCheckId");
            AddForeignKey("dbo.WRHeaders", "TrafoCheckId", "dbo.TrafoChecks", "Id", cascadeDelete: true);
            AddForeignKey("dbo.TRHeaders", "TrafoCheckId", "dbo.TrafoChecks", "Id", cascadeDelete: true);
            AddForeignKey("dbo.WRResults", "WRHeaderId", "dbo.WRHeaders", "Id", cascadeDelete: true);
            AddForeignKey("dbo.TRResults", "TRHeaderId", "dbo.TRHeaders", "Id", cascadeDelete: true);
            // Unlike the other links here, the two links from TRResults to SetupTaps have no
            // cascade delete.
            AddForeignKey("dbo.TRResults", "SetupTapsId", "dbo.SetupTaps", "Id");
            AddForeignKey("dbo.TRResults", "SetupTapsId1", "dbo.SetupTaps", "Id");
            AddForeignKey("dbo.SetupTaps", "WindingSystemId", "dbo.WindingSystems", "Id", cascadeDelete: true);
            AddForeignKey("dbo.WSPhases", "WindingSystemId", "dbo.WindingSystems", "Id", cascadeDelete: true);
            AddForeignKey("dbo.VGRelaisConfigs", "VectorGroupsId", "dbo.VectorGroups", "Id", cascadeDelete: true);
            AddForeignKey("dbo.WindingSystems", "ProfileId", "dbo.Profiles", "Id", cascadeDelete: true);
            AddForeignKey("dbo.VectorGroups", "ProfileId", "dbo.Profiles", "Id", cascadeDelete: true);
            AddForeignKey("dbo.TrafoChecks", "ProfileId", "dbo.Profiles", "Id", cascadeDelete: true);
            DropColumn("dbo.WRHeaders", "TrafoCheckProfileId");
            DropColumn("dbo.TRHeaders", "TrafoCheckProfileId");
        }
        
        public override void Down() {
        }
        
        
        /// <summary>
        /// Opens its own context and runs index_clean.sql, then fk_clean.sql, both taken from the
        /// Sql folder under the application base directory.
        /// </summary>
        private static void RemoveForeignKeysBeforeUpdate()
        {
            
            using (var ctx = new ToolboxDatabaseEntities())
            {
                var fileName = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, @"Sql", "index_clean.sql");
                ctx.ExecuteSqlScript(fileName);


                fileName = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, @"Sql", "fk_clean.sql");
                ctx.ExecuteSqlScript(fileName);
            }
        }
    }
}
