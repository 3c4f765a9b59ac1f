/*
 * Changes twenty single-precision float columns across four tables (TRResults, SetupTaps,
 * WindingSystems, WRResults) so they accept nulls, and puts them back to not-null on rollback. The
 * other half of this partial class supplies the migration's id and target model to Entity
 * Framework. Only column nullability changes here; the type stays Single in both directions.
 */
namespace Peldetix.Toolbox.Database.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class universal_db_ref : DbMigration
    {
        /// <summary>
        /// Each AlterColumn call uses Single() with no nullable argument, the opposite of the
        /// explicit nullable: false that Down restores, so Up leaves every listed column nullable.
        /// </summary>
        public override void Up()
        {
            // TRResults covers four columns (CurrentValue through UTestAct), SetupTaps three,
            // WindingSystems two and WRResults eleven, which makes twenty in all.
            AlterColumn("dbo.TRResults", "CurrentValue", c => c.Single());
            AlterColumn("dbo.TRResults", "AngleValue", c => c.Single());
            AlterColumn("dbo.TRResults", "RatioMeasValue", c => c.Single());
            AlterColumn("dbo.TRResults", "UTestAct", c => c.Single());
            AlterColumn("dbo.SetupTaps", "Unom", c => c.Single());
            AlterColumn("dbo.SetupTaps", "Inom", c => c.Single());
            AlterColumn("dbo.SetupTaps", "Rnom", c => c.Single());
            AlterColumn("dbo.WindingSystems", "TCMaterial", c => c.Single());
            AlterColumn("dbo.WindingSystems", "TRef", c => c.Single());
            AlterColumn("dbo.WRResults", "Temp1", c => c.Single());
            AlterColumn("dbo.WRResults", "Temp2", c => c.Single());
            AlterColumn("dbo.WRResults", "Temp3", c => c.Single());
            AlterColumn("dbo.WRResults", "Temp4", c => c.Single());
            AlterColumn("dbo.WRResults", "Temp5", c => c.Single());
            AlterColumn("dbo.WRResults", "Temp6", c => c.Single());
            AlterColumn("dbo.WRResults", "TempExt", c => c.Single());
            AlterColumn("dbo.WRResults", "RPreValue", c => c.Single());
            AlterColumn("dbo.WRResults", "RValue", c => c.Single());
            AlterColumn("dbo.WRResults", "I", c => c.Single());
            AlterColumn("dbo.WRResults", "IRange", c => c.Single());
        }
        
        /// <summary>
        /// Down works through the same twenty columns in the reverse order of Up, table by table,
        /// so it undoes the last change first.
        /// </summary>
        public override void Down()
        {
            // Making a column not-null again fails at the database if any existing row already
            // holds NULL in it, so rows written after Up ran can block this rollback.
            AlterColumn("dbo.WRResults", "IRange", c => c.Single(nullable: false));
            AlterColumn("dbo.WRResults", "I", c => c.Single(nullable: false));
            AlterColumn("dbo.WRResults", "RValue", c => c.Single(nullable: false));
            AlterColumn("dbo.WRResults", "RPreValue", c => c.Single(nullable: false));
            AlterColumn("dbo.WRResults", "TempExt", c => c.Single(nullable: false));
            AlterColumn("dbo.WRResults", "Temp6", c => c.Single(nullable: false));
            AlterColumn("dbo.WRResults", "Temp5", c => c.Single(nullable: false));
            AlterColumn("dbo.WRResults", "Temp4", c => c.Single(nullable: false));
            AlterColumn("dbo.WRResults", "Temp3", c => c.Single(nullable: false));
            AlterColumn("dbo.WRResults", "Temp2", c => c.Single(nullable: false));
            AlterColumn("dbo.WRResults", "Temp1", c => c.Single(nullable: false));
            AlterColumn("dbo.WindingSystems", "TRef", c => c.Single(nullable: false));
            AlterColumn("dbo.WindingSystems", "TCMaterial", c => c.Single(nullable: false));
            AlterColumn("dbo.SetupTaps", "Rnom", c => c.Single(nullable: false));
            AlterColumn("dbo.SetupTaps", "Inom", c => c.Single(nullable: false));
            AlterColumn("dbo.SetupTaps", "Unom", c => c.Single(nullable: false));
            AlterColumn("dbo.TRResults", "UTestAct", c => c.Single(nullable: false));
            AlterColumn("dbo.TRResults", "RatioMeasValue", c => c.Single(nullable: false));
            AlterColumn("dbo.TRResults", "AngleValue", c => c.Single(nullable: false));
            AlterColumn("dbo.TRResults", "CurrentValue", c => c.Single(nullable: false));
        }
    }
}
