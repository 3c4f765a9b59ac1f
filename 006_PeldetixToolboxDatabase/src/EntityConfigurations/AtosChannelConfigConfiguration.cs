/*
 * Maps the AtosChannelConfig entity to the AtosChannelConfigSet table for Entity Framework 6,
 * setting its key, column names, whether each column may be NULL and the string length. The link
 * to AtosDevice is declared from the device side, so this map lists AtosDeviceId only as a
 * required column.
 */
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq.Expressions;
using Peldetix.Toolbox.Database.Entities;

namespace Peldetix.Toolbox.Database.EntityConfigurations 
{
    // AtosChannelConfig
    internal class AtosChannelConfigConfiguration : EntityTypeConfiguration<AtosChannelConfig>
    {
        public AtosChannelConfigConfiguration(string schema = "")
        {
            ToTable("AtosChannelConfigSet");
            HasKey(x => x.Id);

            Property(x => x.Id).HasColumnName("Id").IsRequired().HasDatabaseGeneratedOption(DatabaseGeneratedOption.Identity);
            // DeviceId is optional, so its column allows NULL, unlike AtosDeviceId below, which
            // carries the required parent link.
            Property(x => x.DeviceId).HasColumnName("DeviceId").IsOptional();
            Property(x => x.AtosChannel).HasColumnName("AtosChannel").IsRequired().HasMaxLength(4000);
            Property(x => x.WrChannel).HasColumnName("WrChannel").IsRequired();
            Property(x => x.AtosDeviceId).HasColumnName("AtosDeviceId").IsRequired();
        }
    }

}
