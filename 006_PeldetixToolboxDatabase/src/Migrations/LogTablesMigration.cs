/*
 * Entity Framework migration that removes the log tables. Up drops both tables. Down rebuilds
 * TblLogTypes and TblLogs with their columns, identity keys, an index, and a cascading foreign key
 * from TblLogs to TblLogTypes.
 */
namespace Peldetix.Toolbox.Database.Migrations {
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class LogTablesMigration : DbMigration {
        public override void Up() {
            // TblLogs is dropped first because, as Down shows, it holds the foreign key to
            // TblLogTypes.
            DropTable("dbo.TblLogs");
            DropTable("dbo.TblLogTypes");
        }
        
        public override void Down() {
            // The referenced table is created before TblLogs so that the foreign key added at the
            // end has a target.
            CreateTable(
                "dbo.TblLogTypes",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        ShortName = c.String(nullable: false, maxLength: 15),
                    })
                .PrimaryKey(t => t.Id);
            
            CreateTable(
                "dbo.TblLogs",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Title = c.String(nullable: false, maxLength: 4000),
                        Location = c.String(nullable: false, maxLength: 4000),
                        Extra = c.String(maxLength: 4000),
                        CreatedAt = c.DateTime(nullable: false),
                        Description = c.String(maxLength: 4000),
                        TblLogTypeId = c.Int(nullable: false),
                        Log = c.Binary(maxLength: 4000),
                    })
                .PrimaryKey(t => t.Id);
            
            CreateIndex("dbo.TblLogs", "TblLogTypeId");
            // With cascade delete, removing a log type row also deletes every log row that points
            // to it.
            AddForeignKey("dbo.TblLogs", "TblLogTypeId", "dbo.TblLogTypes", "Id", cascadeDelete: true);
        }
    }
}
