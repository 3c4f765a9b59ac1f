namespace Peldetix.Toolbox.Database.Migrations {
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class LogTablesMigration : DbMigration, IMigrationMetadata {
        
        private readonly ResourceManager Resources = new global::System.Resources.ResourceManager(typeof(LogTablesMigration));
        
        string IMigrationMetadata.Id {
            get { return "201609281515448_3.1.2"; }
        }
        
        string IMigrationMetadata.Source {
            get { return null; }
        }
        
        string IMigrationMetadata.Target {
            get { return Resources.GetString("Target"); }
        }
    }
}
