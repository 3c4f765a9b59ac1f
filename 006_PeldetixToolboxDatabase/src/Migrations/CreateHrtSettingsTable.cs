using System.CodeDom.Compiler;
using System.Data.Entity.Migrations;
using System.Resources;

namespace Peldetix.Toolbox.Database.Migrations
{
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Data.Entity.Migrations.Model;
    using System.Data.Entity.Migrations.Utilities;
    using System.Data.Entity.Spatial;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed class CreateHrtSettingsTable : DbMigration, IMigrationMetadata
    {
        public override void Up()
        {
            CreateTable(
                "dbo.HRTSettings",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        TestControlNbr = c.String(nullable: false, maxLength: 20),
                        DeviceGroupLegacyID = c.String(nullable: false, maxLength: 20),
                        CreatedHRTs = c.Boolean(nullable: false),
                        TestStatus = c.String(nullable: false, maxLength: 20),
                        Completed = c.Boolean(nullable: false),
                        RelayDelay = c.Single(nullable: false),
                        ResultDelay = c.Single(nullable: false),
                        DeactivationThreshold = c.Double(nullable: false),
                        DeactivationClampTime = c.Double(nullable: false),
                        WRHeaderId = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.WRHeaders", t => t.WRHeaderId, cascadeDelete: true)
                .Index(t => t.WRHeaderId);
            
        }
        
        public override void Down()
        {
            DropForeignKey("dbo.HRTSettings", "WRHeaderId", "dbo.WRHeaders");
            DropIndex("dbo.HRTSettings", new[] { "WRHeaderId" });
            DropTable("dbo.HRTSettings");
        }

        string IMigrationMetadata.Id
        {
            get { return "201506221318289_2.4.1"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }

        private readonly ResourceManager Resources = new ResourceManager(typeof(CreateHrtSettingsTable));
    }
}
