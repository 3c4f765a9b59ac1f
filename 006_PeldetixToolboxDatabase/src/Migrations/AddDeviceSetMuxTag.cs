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
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.2-31219")]
    public sealed class AddDeviceSetMuxTag : DbMigration, IMigrationMetadata
    {
        public override void Up()
        {
            AddColumn("dbo.DeviceSet", "Mux", c => c.String(maxLength: 4000));
            AddColumn("dbo.DeviceSet", "Tag", c => c.String(maxLength: 4000));
            DropColumn("dbo.AtosChannelConfigSet", "Mux");
        }
        
        public override void Down()
        {
            AddColumn("dbo.AtosChannelConfigSet", "Mux", c => c.String(maxLength: 4000));
            DropColumn("dbo.DeviceSet", "Tag");
            DropColumn("dbo.DeviceSet", "Mux");
        }

        string IMigrationMetadata.Id
        {
            get { return "201501221153172_2.3.1"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }

        private readonly ResourceManager Resources = new ResourceManager(typeof(AddDeviceSetMuxTag));
    }
}
