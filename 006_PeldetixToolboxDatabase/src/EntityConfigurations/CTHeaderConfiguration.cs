/*
 * Maps CTHeader to the CTHeaders table and makes each header the required parent of its CTResults
 * through CTHeaderId. Cascade delete removes the results together with their header. Umax, Imax
 * and MeasurementMode are optional strings, while the device serial and device name must be
 * present.
 */
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq.Expressions;
using Peldetix.Toolbox.Database.Entities;

namespace Peldetix.Toolbox.Database.EntityConfigurations 
{
    // CTHeader
    internal class CTHeaderConfiguration : EntityTypeConfiguration<CTHeader>
    {
        public CTHeaderConfiguration(string schema = "")
        {
            ToTable("CTHeaders");
            HasKey(x => x.Id);

			// WithRequired means CTHeaderId on a result cannot be NULL, so every result must be
			// added under an existing header.
			HasMany(x => x.CTResults).WithRequired(y => y.CTHeader).HasForeignKey(c => c.CTHeaderId).WillCascadeOnDelete(true);
            Property(x => x.Id).HasColumnName("Id").IsRequired().HasDatabaseGeneratedOption(DatabaseGeneratedOption.Identity);
            Property(x => x.TrafoCheckId).HasColumnName("TrafoCheckId").IsRequired();
            Property(x => x.Date).HasColumnName("Date").IsRequired();
            Property(x => x.Umax).HasColumnName("Umax").IsOptional().HasMaxLength(4000);
            Property(x => x.Imax).HasColumnName("Imax").IsOptional().HasMaxLength(4000);
            Property(x => x.MeasurementMode).HasColumnName("MeasurementMode").IsOptional().HasMaxLength(4000);
            Property(x => x.DeviceSerial).HasColumnName("DeviceSerial").IsRequired().HasMaxLength(4000);
            Property(x => x.DeviceName).HasColumnName("DeviceName").IsRequired().HasMaxLength(4000);
            Property(x => x.AlwaysGoToLimit).HasColumnName("AlwaysGoToLimit").IsRequired();
            // Guid and LastChangeTime are required here, as they are on CAPO headers.
            Property(x => x.Guid).HasColumnName("Guid").IsRequired();
            Property(x => x.LastChangeTime).HasColumnName("LastChangeTime").IsRequired();
        }
    }

}
