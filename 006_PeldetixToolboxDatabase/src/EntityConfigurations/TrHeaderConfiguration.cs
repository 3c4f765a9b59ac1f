/*
 * Maps the TRHeader entity onto the TRHeaders table for Entity Framework 6. It sets the key, the
 * one-to-many link to TRResult rows, and the column name, nullability and length of each stored
 * property. All of this happens in the constructor, so the mapping takes effect once an instance
 * is added to the model builder's configurations.
 */
using Peldetix.Toolbox.Database.Entities;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace Peldetix.Toolbox.Database.EntityConfigurations
{
    internal class TrHeaderConfiguration : System.Data.Entity.ModelConfiguration.EntityTypeConfiguration<Peldetix.Toolbox.Database.Entities.TRHeader>
    {
        public TrHeaderConfiguration(string schema = "")
        {
            base.ToTable("TRHeaders");
            base.HasKey<int>((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.TRHeader, int>>)(x => x.Id));
            // Deleting a header removes its TRResult rows through a database cascade. Because the
            // relationship is required, each result must name an existing header in TRHeaderId.
            // TrResultConfiguration declares the same relationship from the result side, so a
            // change to the key or the cascade here must be made there as well.
            this.HasMany<Peldetix.Toolbox.Database.Entities.TRResult>((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.TRHeader, System.Collections.Generic.ICollection<Peldetix.Toolbox.Database.Entities.TRResult>>>)(x => x.TRResults)).WithRequired((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.TRResult, Peldetix.Toolbox.Database.Entities.TRHeader>>)(x => x.TRHeader)).HasForeignKey<int>((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.TRResult, int>>)(x => x.TRHeaderId)).WillCascadeOnDelete(true);
            // With the Identity option the database assigns Id on insert and Entity Framework
            // reads it back, so a value set in code before saving is not written.
            this.Property<int>((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.TRHeader, int>>)(x => x.Id)).HasColumnName("Id").IsRequired().HasDatabaseGeneratedOption(new System.Nullable<DatabaseGeneratedOption>(DatabaseGeneratedOption.Identity));
            this.Property<DateTime>((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.TRHeader, DateTime>>)(x => x.Date)).HasColumnName("Date").IsRequired();
            // IsRequired on a string gives a NOT NULL column, and HasMaxLength caps it at 4000
            // characters.
            this.Property((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.TRHeader, string>>)(x => x.DeviceName)).HasColumnName("DeviceName").IsRequired().HasMaxLength(new System.Nullable<int>(4000));
            this.Property((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.TRHeader, string>>)(x => x.DeviceSerial)).HasColumnName("DeviceSerial").IsRequired().HasMaxLength(new System.Nullable<int>(4000));
            this.Property((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.TRHeader, string>>)(x => x.Testvoltage)).HasColumnName("Testvoltage").IsRequired().HasMaxLength(new System.Nullable<int>(4000));
            this.Property((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.TRHeader, string>>)(x => x.Remarks)).HasColumnName("Remarks").IsRequired().HasMaxLength(new System.Nullable<int>(4000));
            // TrafoCheckId is the foreign key that TrafoCheckConfiguration uses for the
            // TrafoCheck–TRHeader relationship; here it is mapped only as a required int column.
            this.Property<int>((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.TRHeader, int>>)(x => x.TrafoCheckId)).HasColumnName("TrafoCheckId").IsRequired();
            this.Property<DateTime>((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.TRHeader, DateTime>>)(x => x.LastChangeTime)).HasColumnName("LastChangeTime").IsRequired();
            this.Property<System.Guid>((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.TRHeader, System.Guid>>)(x => x.Guid)).HasColumnName("Guid").IsRequired();
            // Vector is excluded from the model, so it gets no column and is never loaded or
            // saved; its value lives only on the object in memory.
            this.Ignore<string>((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.TRHeader, string>>)(x => x.Vector));
        }
    }
}
