/*
 * Maps TempSensorConfig entities to the TempSensorConfigSet table. Each row names its external and
 * internal channels and may belong to a Device through the nullable DeviceId.
 */
using System.Data.Entity.ModelConfiguration;
using System.ComponentModel.DataAnnotations.Schema;
using Peldetix.Toolbox.Database.Entities;
using System.Linq.Expressions;

namespace Peldetix.Toolbox.Database.EntityConfigurations
{
    internal class TempSensorConfigSetConfiguration : EntityTypeConfiguration<TempSensorConfig>
    {
        public TempSensorConfigSetConfiguration(string schema = "")
            : base()
        {
            ToTable("TempSensorConfigSet");
            HasKey<int>(x => x.Id);

            Property<int>(x => x.Id).HasColumnName("Id").IsRequired().HasDatabaseGeneratedOption(DatabaseGeneratedOption.Identity);
            // DeviceId is nullable to match the optional side of the relationship set up in the
            // Device mapping, so a config with no device stays in the table.
            Property<int>(x => x.DeviceId).HasColumnName("DeviceId").IsOptional();
            Property(x => x.ExternalCh).HasColumnName("ExternalCh").IsRequired().HasMaxLength(4000);
            Property(x => x.InternalCh).HasColumnName("InternalCh").IsRequired().HasMaxLength(4000);
            Property(x => x.Alias).HasColumnName("Alias").IsOptional().HasMaxLength(4000);
            Property<int>(x => x.AtosMemberId).HasColumnName("AtosMemberId").IsOptional();
        }
    }
}
