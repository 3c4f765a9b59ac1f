namespace Peldetix.Toolbox.Database.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class AddHrtSettingsSummary : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddHrtSettingsSummary));
        
        string IMigrationMetadata.Id
        {
            get { return "201706260945437_MGR4.1"; }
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
