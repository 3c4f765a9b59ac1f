namespace Peldetix.Toolbox.Database.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;

    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed partial class universal_db_ref : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(universal_db_ref));
        
        string IMigrationMetadata.Id
        {
            get { return "201404030940443_universal_db_ref"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
    }
}
