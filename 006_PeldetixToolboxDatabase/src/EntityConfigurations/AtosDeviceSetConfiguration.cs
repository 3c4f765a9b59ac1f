/*
 * Maps AtosDevice to the AtosDeviceSet table and makes it the required parent of three child sets:
 * members, IO configs and channel configs. Each child holds an AtosDeviceId foreign key, and
 * cascade delete means deleting a device row also deletes its child rows in all three tables.
 */
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq.Expressions;
using Peldetix.Toolbox.Database.Entities;

namespace Peldetix.Toolbox.Database.EntityConfigurations 
{
    // AtosDevice
    internal class AtosDeviceSetConfiguration : EntityTypeConfiguration<AtosDevice>
    {
        public AtosDeviceSetConfiguration(string schema = "")
        {
            ToTable("AtosDeviceSet");
            HasKey(x => x.Id);

            // WithRequired makes AtosDeviceId non-nullable, so a member cannot be saved without a
            // device.
            HasMany(x => x.AtosMember).WithRequired(y => y.AtosDevice).HasForeignKey(c => c.AtosDeviceId).WillCascadeOnDelete(true);
            HasMany(x => x.AtosIOConfig).WithRequired(y => y.AtosDevice).HasForeignKey(c => c.AtosDeviceId).WillCascadeOnDelete(true);
            HasMany(x => x.AtosChannelConfig).WithRequired(y => y.AtosDevice).HasForeignKey(c => c.AtosDeviceId).WillCascadeOnDelete(true);
            Property(x => x.Id).HasColumnName("Id").IsRequired().HasDatabaseGeneratedOption(DatabaseGeneratedOption.Identity);
            Property(x => x.Name).HasColumnName("Name").IsRequired().HasMaxLength(4000);
        }
    }

}
