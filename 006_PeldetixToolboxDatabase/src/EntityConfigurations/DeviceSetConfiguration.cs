/*
 * Maps Device entities to the DeviceSet table. A device owns any number of TempSensorConfig rows
 * through their optional DeviceId, and deleting a device deletes those rows rather than clearing
 * their DeviceId. The remaining lines set column names, nullability and the 4000-character text
 * limit.
 */
using System.Data.Entity.ModelConfiguration;
using System.ComponentModel.DataAnnotations.Schema;
using Peldetix.Toolbox.Database.Entities;
using System;
using System.Linq.Expressions;

namespace Peldetix.Toolbox.Database.EntityConfigurations
{
    internal class DeviceSetConfiguration : EntityTypeConfiguration<Device>
    {
        public DeviceSetConfiguration(string schema = "")
            : base()
        {
            ToTable("DeviceSet");
            HasKey<int>(x => x.Id);

            // Child - Parent Relationship
            HasMany<TempSensorConfig>(x => x.TempSensorConfig).WithOptional(x => x.Device).HasForeignKey(x => x.DeviceId).WillCascadeOnDelete(true);

            // This is an identity key, so the database assigns Id on insert.
            Property<int>(x => x.Id).HasColumnName("Id").IsRequired().HasDatabaseGeneratedOption(DatabaseGeneratedOption.Identity);
            Property(x => x.Name).HasColumnName("Name").IsRequired().HasMaxLength(4000);
            Property(x => x.Serial).HasColumnName("Serial").IsRequired().HasMaxLength(4000);
            // Mux and Tag are the only nullable text columns, so Name, Serial, Alias and Type must
            // be set before saving.
            Property(x => x.Mux).HasColumnName("Mux").IsOptional().HasMaxLength(4000);
            Property(x => x.Alias).HasColumnName("Alias").IsRequired().HasMaxLength(4000);
            Property(x => x.Type).HasColumnName("Type").IsRequired().HasMaxLength(4000);
            Property<int>(x => x.SortType).HasColumnName("SortType").IsRequired();
            Property(x => x.Tag).HasColumnName("Tag").IsOptional().HasMaxLength(4000);
        }
    }
}
