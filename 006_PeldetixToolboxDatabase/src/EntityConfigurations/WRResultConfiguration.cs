/*
 * Maps WRResult to the WRResults table for Entity Framework 6. It declares the required, cascading
 * link to WRHeader, each column with its nullability and length, and one property kept out of the
 * database.
 */
namespace Peldetix.Toolbox.Database.EntityConfigurations
{
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Data.Entity.ModelConfiguration;
    using Entities;

    internal class WrResultConfiguration : EntityTypeConfiguration<WRResult>
    {
        #region Constructors

        public WrResultConfiguration(string schema = "")
        {
            #region Table & Column Mappings

            ToTable("WRResults");
            HasKey(x => x.Id);

            // Mirrors the HasMany in WrHeaderConfiguration, where both sides name WRHeaderId and
            // cascade delete, so changing the foreign key or the delete rule means changing both.
            HasRequired(x => x.WRHeader).WithMany(x => x.WRResults).HasForeignKey(x => x.WRHeaderId).WillCascadeOnDelete(true);

            Property(x => x.Id).HasColumnName("Id").IsRequired().HasDatabaseGeneratedOption(DatabaseGeneratedOption.Identity);
            Property(x => x.Date).HasColumnName("Date").IsRequired();
            Property(x => x.TimeRel).HasColumnName("TimeRel").IsRequired().HasMaxLength(4000);
            Property(x => x.Connect).HasColumnName("Connect").IsRequired().HasMaxLength(4000);
            Property(x => x.Temp1).HasColumnName("Temp1").IsOptional();
            Property(x => x.Temp2).HasColumnName("Temp2").IsOptional();
            Property(x => x.Temp3).HasColumnName("Temp3").IsOptional();
            Property(x => x.Temp4).HasColumnName("Temp4").IsOptional();
            Property(x => x.Temp5).HasColumnName("Temp5").IsOptional();
            Property(x => x.Temp6).HasColumnName("Temp6").IsOptional();
            Property(x => x.TempExt).HasColumnName("TempExt").IsOptional();
            Property(x => x.RPreValue).HasColumnName("RPreValue").IsOptional();
            Property(x => x.RValue).HasColumnName("RValue").IsOptional();
            Property(x => x.R).HasColumnName("R").IsRequired().HasMaxLength(4000);
            Property(x => x.I).HasColumnName("I").IsOptional();
            Property(x => x.IRange).HasColumnName("IRange").IsOptional();
            Property(x => x.WRHeaderId).HasColumnName("WRHeaderId").IsRequired();
            // SetupTapId is stored in a column named SetupTapsId, which is the name raw SQL and
            // migrations must use.
            Property(x => x.SetupTapId).HasColumnName("SetupTapsId").IsRequired();
            Property(x => x.Guid).HasColumnName("Guid").IsRequired();
            Property(x => x.LastChangeTime).HasColumnName("LastChangeTime").IsRequired();
            Property(x => x.UUChannel).HasColumnName("UUChannel").IsRequired();
            Property(x => x.Phase).HasColumnName("Phase").IsRequired().HasMaxLength(4000);
            Property(x => x.RPre).HasColumnName("RPre").IsOptional().HasMaxLength(4000);

            #endregion

            // CaptionGrouping has no column, so it is neither saved nor loaded, and using it in a
            // LINQ to Entities query throws NotSupportedException.
            Ignore(x => x.CaptionGrouping);
        }

        #endregion
    }
}
