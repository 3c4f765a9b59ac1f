/*
 * Adds the Value4 and Unit4 columns to dbo.CTResult, and Down drops them in reverse order.
 */
namespace Peldetix.Toolbox.Database.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class Value4 : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.CTResult", "Value4", c => c.Double(nullable: false));
            // Unit4 allows NULL and holds up to 4000 characters.
            AddColumn("dbo.CTResult", "Unit4", c => c.String(maxLength: 4000));
        }
        
        public override void Down()
        {
            DropColumn("dbo.CTResult", "Unit4");
            DropColumn("dbo.CTResult", "Value4");
        }
    }
}
