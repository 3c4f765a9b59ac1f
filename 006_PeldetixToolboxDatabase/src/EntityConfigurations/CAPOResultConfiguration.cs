/*
 * Maps CAPOResult rows to the CAPOResult table, with each row tied to exactly one CAPOHeader
 * through CAPOHeaderId. The relationship mirrors the one in the header map: it is required and has
 * cascade delete, so removing a header removes its results. Measurement text such as Cx and Tand,
 * along with the range and configuration labels, is stored as required strings of up to 4000
 * characters. Caption is the only column marked optional.
 */
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq.Expressions;
using Peldetix.Toolbox.Database.Entities;

namespace Peldetix.Toolbox.Database.EntityConfigurations 
{
    // CAPOResult
    internal class CAPOResultConfiguration : EntityTypeConfiguration<CAPOResult>
    {
        public CAPOResultConfiguration(string schema = "")
        {
            ToTable("CAPOResult");
            HasKey(x => x.Id);

            // This declares the same link as the HasMany in the CAPOHeader map. When either
            // declaration is changed, keep the required setting, the foreign key and cascade
            // delete the same on both sides.
            HasRequired(x => x.CAPOHeader).WithMany(y => y.CapoResults).HasForeignKey(c => c.CAPOHeaderId).WillCascadeOnDelete(true);
            // Id has no IsRequired call, but as the key with Identity generation it is never NULL
            // and the database assigns it on insert.
            Property(x => x.Id).HasColumnName("Id").HasDatabaseGeneratedOption(DatabaseGeneratedOption.Identity);
            Property(x => x.Date).HasColumnName("Date").IsRequired();
            Property(x => x.CAPOHeaderId).HasColumnName("CAPOHeaderId").IsRequired();
            Property(x => x.TimeRel).HasColumnName("TimeRel").IsRequired();
            Property(x => x.Config).HasColumnName("Config").IsRequired().HasMaxLength(4000);
            Property(x => x.Terminals).HasColumnName("Terminals").IsRequired().HasMaxLength(4000);
            Property(x => x.FreqRange).HasColumnName("FreqRange").IsRequired().HasMaxLength(4000);
            Property(x => x.UtestRange).HasColumnName("UtestRange").IsRequired().HasMaxLength(4000);
            Property(x => x.Utest).HasColumnName("Utest").IsRequired();
            Property(x => x.Freq).HasColumnName("Freq").IsRequired();
            // Cx and Tand are stored as strings of up to 4000 characters, while FCx and FTand have
            // no length setting.
            Property(x => x.Cx).HasColumnName("Cx").IsRequired().HasMaxLength(4000);
            Property(x => x.Tand).HasColumnName("Tand").IsRequired().HasMaxLength(4000);
            Property(x => x.It).HasColumnName("It").IsRequired();
            Property(x => x.In).HasColumnName("In").IsRequired();
            Property(x => x.Ix).HasColumnName("Ix").IsRequired();
            Property(x => x.FCx).HasColumnName("FCx").IsRequired();
            Property(x => x.FTand).HasColumnName("FTand").IsRequired();
            Property(x => x.Temp).HasColumnName("Temp").IsRequired();
			Property(x => x.Caption).HasColumnName("Caption").IsOptional().HasMaxLength(4000);
            Property(x => x.TempUser).HasColumnName("TempUser").IsRequired();
            Property(x => x.OilTempCorr).HasColumnName("OilTempCorr").IsRequired();
            Property(x => x.OilCorrFactor).HasColumnName("OilCorrFactor").IsRequired();
            Property(x => x.LastChangeTime).HasColumnName("LastChangeTime").IsRequired();
            Property(x => x.Guid).HasColumnName("Guid").IsRequired();
        }
    }

}
