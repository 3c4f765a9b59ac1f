/*
 * Maps VGRelaisConfig onto the VGRelaisConfigs table with an identity key, two required text
 * columns and the foreign-key column for its VectorGroup. The relationship itself, including its
 * cascade delete, is declared in VectorGroupConfiguration, so this class supplies only the column
 * details.
 */
using Peldetix.Toolbox.Database.Entities;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Peldetix.Toolbox.Database.EntityConfigurations
{
    internal class VgRelaisConfigConfiguration : System.Data.Entity.ModelConfiguration.EntityTypeConfiguration<Peldetix.Toolbox.Database.Entities.VGRelaisConfig>
    {
        public VgRelaisConfigConfiguration(string schema = "")
        {
            base.ToTable("VGRelaisConfigs");
            base.HasKey<int>((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.VGRelaisConfig, int>>)(x => x.Id));
            this.Property((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.VGRelaisConfig, string>>)(x => x.Phase)).HasColumnName("Phase").IsRequired().HasMaxLength(new System.Nullable<int>(4000));
            this.Property((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.VGRelaisConfig, string>>)(x => x.RelaisConfig)).HasColumnName("RelaisConfig").IsRequired().HasMaxLength(new System.Nullable<int>(4000));
            // VectorGroupId is stored as VectorGroupsId. Because VectorGroupConfiguration uses
            // this property as its foreign key, changing the column name here also renames the
            // foreign-key column.
            this.Property<int>((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.VGRelaisConfig, int>>)(x => x.VectorGroupId)).HasColumnName("VectorGroupsId").IsRequired();
            // Id is configured after the other properties, but the key is still the one set by
            // HasKey above, and the Identity option lets the database assign it on insert.
            this.Property<int>((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.VGRelaisConfig, int>>)(x => x.Id)).HasColumnName("Id").IsRequired().HasDatabaseGeneratedOption(new System.Nullable<DatabaseGeneratedOption>(DatabaseGeneratedOption.Identity));
            this.Property<System.Guid>((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.VGRelaisConfig, System.Guid>>)(x => x.Guid)).HasColumnName("Guid").IsRequired();
            this.Property<DateTime>((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.VGRelaisConfig, DateTime>>)(x => x.LastChangeTime)).HasColumnName("LastChangeTime").IsRequired();
            this.Property<int>((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.VGRelaisConfig, int?>>)(x => x.ImportId)).HasColumnName("ImportId").IsOptional();
        }
    }
}
