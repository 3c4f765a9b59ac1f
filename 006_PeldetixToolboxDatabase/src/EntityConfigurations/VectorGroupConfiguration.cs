/*
 * Maps VectorGroup onto the VectorGroups table. Each group refers to two WindingSystem rows,
 * through WindingSystemId and WindingSystemId1, and owns a set of VGRelaisConfig rows that are
 * deleted along with it. The remaining calls fix the column names, nullability and lengths of the
 * group's own values. VectorGroupDescription is the one property whose column name differs from
 * its property name: it is stored as VectorGroup.
 */
using Peldetix.Toolbox.Database.Entities;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace Peldetix.Toolbox.Database.EntityConfigurations
{
    internal class VectorGroupConfiguration : System.Data.Entity.ModelConfiguration.EntityTypeConfiguration<Peldetix.Toolbox.Database.Entities.VectorGroup>
    {
        public VectorGroupConfiguration(string schema = "")
        {
            base.ToTable("VectorGroups");
            base.HasKey<int>((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.VectorGroup, int>>)(x => x.Id));
            // Both WindingSystem links are required and target the same type, so each spells out
            // its navigation pair. WindingSystem pairs with VectorGroups on WindingSystemId, and
            // WindingSystem_1 pairs with VectorGroups_1 on WindingSystemId1. Nothing here forbids
            // the two ids from pointing at the same winding system.
            this.HasRequired<Peldetix.Toolbox.Database.Entities.WindingSystem>((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.VectorGroup, Peldetix.Toolbox.Database.Entities.WindingSystem>>)(x => x.WindingSystem)).WithMany((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.WindingSystem, System.Collections.Generic.ICollection<Peldetix.Toolbox.Database.Entities.VectorGroup>>>)(x => x.VectorGroups)).HasForeignKey<int>((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.VectorGroup, int>>)(x => x.WindingSystemId));
            this.HasRequired<Peldetix.Toolbox.Database.Entities.WindingSystem>((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.VectorGroup, Peldetix.Toolbox.Database.Entities.WindingSystem>>)(x => x.WindingSystem_1)).WithMany((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.WindingSystem, System.Collections.Generic.ICollection<Peldetix.Toolbox.Database.Entities.VectorGroup>>>)(x => x.VectorGroups_1)).HasForeignKey<int>((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.VectorGroup, int>>)(x => x.WindingSystemId1));
            // Deleting a vector group cascades to its VGRelaisConfig rows. Their VectorGroupId is
            // stored in column VectorGroupsId, as set in VgRelaisConfigConfiguration.
            this.HasMany<Peldetix.Toolbox.Database.Entities.VGRelaisConfig>((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.VectorGroup, System.Collections.Generic.ICollection<Peldetix.Toolbox.Database.Entities.VGRelaisConfig>>>)(x => x.VGRelaisConfigs)).WithRequired((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.VGRelaisConfig, Peldetix.Toolbox.Database.Entities.VectorGroup>>)(x => x.VectorGroup)).HasForeignKey<int>((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.VGRelaisConfig, int>>)(x => x.VectorGroupId)).WillCascadeOnDelete(true);
            this.Property<int>((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.VectorGroup, int>>)(x => x.Id)).HasColumnName("Id").IsRequired().HasDatabaseGeneratedOption(new System.Nullable<DatabaseGeneratedOption>(DatabaseGeneratedOption.Identity));
            // The description is the only optional string in this class and is stored under the
            // column name VectorGroup, not VectorGroupDescription.
            this.Property((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.VectorGroup, string>>)(x => x.VectorGroupDescription)).HasColumnName("VectorGroup").IsOptional().HasMaxLength(new System.Nullable<int>(4000));
            // TapPos is a short, so only values from -32768 to 32767 can be stored.
            this.Property<short>((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.VectorGroup, short>>)(x => x.TapPos)).HasColumnName("TapPos").IsRequired();
            this.Property((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.VectorGroup, string>>)(x => x.TRUTest)).HasColumnName("TRUTest").IsRequired().HasMaxLength(new System.Nullable<int>(4000));
            // FakVRTR is a required, non-nullable float, so an unset value is saved as 0 rather
            // than NULL.
            this.Property<float>((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.VectorGroup, float>>)(x => x.FakVRTR)).HasColumnName("FakVRTR").IsRequired();
            this.Property((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.VectorGroup, string>>)(x => x.Caption)).HasColumnName("Caption").IsRequired().HasMaxLength(new System.Nullable<int>(4000));
            // ProfileId is a required int with no relationship configured in this class.
            this.Property<int>((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.VectorGroup, int>>)(x => x.ProfileId)).HasColumnName("ProfileId").IsRequired();
            this.Property<int>((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.VectorGroup, int>>)(x => x.WindingSystemId)).HasColumnName("WindingSystemId").IsRequired();
            this.Property<int>((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.VectorGroup, int>>)(x => x.WindingSystemId1)).HasColumnName("WindingSystemId1").IsRequired();
            this.Property<System.Guid>((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.VectorGroup, System.Guid>>)(x => x.Guid)).HasColumnName("Guid").IsRequired();
            this.Property<DateTime>((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.VectorGroup, DateTime>>)(x => x.LastChangeTime)).HasColumnName("LastChangeTime").IsRequired();
            // ImportId is a nullable int mapped to an optional column, so rows may leave it NULL.
            this.Property<int>((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.VectorGroup, int?>>)(x => x.ImportId)).HasColumnName("ImportId").IsOptional();
        }
    }
}
