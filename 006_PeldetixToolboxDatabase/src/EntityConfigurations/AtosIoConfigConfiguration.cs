/*
 * Maps AtosIOConfig to the AtosIOConfigSet table, giving each column its name, whether it may be
 * NULL and its maximum string length. Only Id and the AtosDeviceId foreign key are required. The
 * relationship itself, with cascade delete, is configured in the device map.
 */
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq.Expressions;
using Peldetix.Toolbox.Database.Entities;

namespace Peldetix.Toolbox.Database.EntityConfigurations 
{
    // AtosIOConfig
    internal class AtosIoConfigConfiguration : EntityTypeConfiguration<AtosIOConfig>
    {
        public AtosIoConfigConfiguration(string schema = "")
        {
            ToTable("AtosIOConfigSet");
            HasKey(x => x.Id);

            Property(x => x.Id).HasColumnName("Id").IsRequired().HasDatabaseGeneratedOption(DatabaseGeneratedOption.Identity);
            Property(x => x.IOFunction).HasColumnName("IOFunction").IsOptional();
            Property(x => x.Alias).HasColumnName("Alias").IsOptional().HasMaxLength(4000);
            Property(x => x.Device).HasColumnName("Device").IsOptional().HasMaxLength(4000);
            Property(x => x.DeviceIO).HasColumnName("DeviceIO").IsOptional().HasMaxLength(4000);
            Property(x => x.DeviceIOConfig).HasColumnName("DeviceIOConfig").IsOptional().HasMaxLength(4000);
            // AtosDeviceId matches the foreign key set by the HasMany call in the AtosDevice map,
            // so a row with no device cannot be stored.
            Property(x => x.AtosDeviceId).HasColumnName("AtosDeviceId").IsRequired();
        }
    }

}
