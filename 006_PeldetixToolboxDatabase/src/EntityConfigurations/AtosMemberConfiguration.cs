/*
 * Maps AtosMember to the AtosMemberSet table and makes it the optional parent of TempSensorConfig
 * rows.
 */
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq.Expressions;
using Peldetix.Toolbox.Database.Entities;

namespace Peldetix.Toolbox.Database.EntityConfigurations 
{
    // AtosMember
    internal class AtosMemberConfiguration : EntityTypeConfiguration<AtosMember>
    {
        public AtosMemberConfiguration(string schema = "")
        {
            ToTable("AtosMemberSet");
            HasKey(x => x.Id);

            // WithOptional leaves AtosMemberId nullable on sensor configs, so a sensor config may
            // exist without a member. Cascade delete still removes the linked sensor configs when
            // their member is deleted.
            HasMany(x => x.TempSensorConfig).WithOptional(y => y.AtosMember).HasForeignKey(c => c.AtosMemberId).WillCascadeOnDelete(true);
            Property(x => x.Id).HasColumnName("Id").IsRequired().HasDatabaseGeneratedOption(DatabaseGeneratedOption.Identity);
            // Unlike in AtosChannelConfig, DeviceId is required here.
            Property(x => x.DeviceId).HasColumnName("DeviceId").IsRequired();
            Property(x => x.Interface).HasColumnName("Interface").IsRequired().HasMaxLength(4000);
            Property(x => x.AtosDeviceId).HasColumnName("AtosDeviceId").IsRequired();
        }
    }

}
