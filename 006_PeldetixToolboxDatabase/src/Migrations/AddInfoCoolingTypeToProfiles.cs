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
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class AddInfoCoolingTypeToProfiles : DbMigration, IMigrationMetadata
    {
        public override void Up()
        {
            AddColumn("dbo.Profiles", "AddInfoCoolingType", c => c.String(maxLength: 4000));
        }

        public override void Down()
        {
            DropColumn("dbo.Profiles", "AddInfoCoolingType");
        }

        string IMigrationMetadata.Id
        {
            get { return "201406041230379_2.0.7"; }
        }

        string IMigrationMetadata.Source
        {
            get { return null; }
        }

        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }

        private readonly ResourceManager Resources = new ResourceManager(typeof(AddInfoCoolingTypeToProfiles));
    }
}
