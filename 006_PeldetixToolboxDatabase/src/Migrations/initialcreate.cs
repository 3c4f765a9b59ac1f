namespace Peldetix.Toolbox.Database.Migrations {
    #region

    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;

    #endregion

    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class initialcreate : DbMigration, IMigrationMetadata {
        readonly ResourceManager Resources = new ResourceManager(typeof (initialcreate));

        public override void Up() {}

        public override void Down() {}

        string IMigrationMetadata.Id {
            get { return "201403211635516_initial-create"; }
        }

        string IMigrationMetadata.Source {
            get { return null; }
        }

        string IMigrationMetadata.Target {
            get { return Resources.GetString("Target"); }
        }
    }
}
