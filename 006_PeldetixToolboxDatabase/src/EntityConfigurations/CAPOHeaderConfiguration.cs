/*
 * Maps CAPOHeader to the CAPOHeaders table and makes each header the required parent of its
 * CapoResults. The two are linked by CAPOHeaderId, and cascade delete removes the results together
 * with their header. The same relationship is also declared from the result side in the CAPOResult
 * map, with matching settings.
 */
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq.Expressions;
using Peldetix.Toolbox.Database.Entities;

namespace Peldetix.Toolbox.Database.EntityConfigurations 
{
    // CAPOHeader
    internal class CAPOHeaderConfiguration : EntityTypeConfiguration<CAPOHeader>
    {
        public CAPOHeaderConfiguration(string schema = "")
        {
            ToTable("CAPOHeaders");
            HasKey(x => x.Id);

			HasMany(x => x.CapoResults).WithRequired(y => y.CAPOHeader).HasForeignKey(c => c.CAPOHeaderId).WillCascadeOnDelete(true);
            Property(x => x.Id).HasColumnName("Id").IsRequired().HasDatabaseGeneratedOption(DatabaseGeneratedOption.Identity);
            Property(x => x.TrafoCheckId).HasColumnName("TrafoCheckId").IsRequired();
            Property(x => x.DeviceSerial).HasColumnName("DeviceSerial").IsRequired().HasMaxLength(4000);
            Property(x => x.DeviceSerial).HasColumnName("DeviceSerial").IsRequired().HasMaxLength(4000);
            Property(x => x.Cn).HasColumnName("Cn").IsRequired().HasMaxLength(4000);
            Property(x => x.Remarks).HasColumnName("Remarks").IsRequired().HasMaxLength(4000);
            Property(x => x.Date).HasColumnName("Date").IsRequired();
            Property(x => x.Mode).HasColumnName("Mode").IsRequired().HasMaxLength(4000);
            // With no HasColumnName call, this column takes EF's default name, which is the
            // property name.
            Property(x => x.OilCorrectionTable).IsOptional().HasMaxLength(4000);
            // Guid and LastChangeTime are required on every header, as they are on CAPOResult and
            // CTHeader rows.
            Property(x => x.Guid).HasColumnName("Guid").IsRequired();
            Property(x => x.LastChangeTime).HasColumnName("LastChangeTime").IsRequired();
        }
    }

}
