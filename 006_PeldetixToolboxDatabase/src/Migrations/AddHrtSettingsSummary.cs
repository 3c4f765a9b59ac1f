/*
 * Adds a non-nullable Summary flag column to dbo.HRTSettings and removes it again on rollback.
 */
namespace Peldetix.Toolbox.Database.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddHrtSettingsSummary : DbMigration
    {
        public override void Up()
        {
            // The default of true fills existing rows, which a non-nullable column needs.
            AddColumn("dbo.HRTSettings", "Summary", c => c.Boolean(nullable: false, defaultValue: true));
        }
        
        public override void Down()
        {
            DropColumn("dbo.HRTSettings", "Summary");
        }
    }
}
