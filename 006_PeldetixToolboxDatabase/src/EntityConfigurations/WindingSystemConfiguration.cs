/*
 * Maps WindingSystem onto the WindingSystems table as the parent of SetupTap and WSPhase rows.
 * Each of those rows must belong to one winding system and is deleted with it. Vector groups also
 * point at winding systems, twice over, but those links are declared in VectorGroupConfiguration.
 * Apart from the key, only WSystem, WS, ProfileId, Guid and LastChangeTime are required; every
 * other value is a nullable number or optional text.
 */
using Peldetix.Toolbox.Database.Entities;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace Peldetix.Toolbox.Database.EntityConfigurations
{
    internal class WindingSystemConfiguration : System.Data.Entity.ModelConfiguration.EntityTypeConfiguration<Peldetix.Toolbox.Database.Entities.WindingSystem>
    {
        public WindingSystemConfiguration(string schema = "")
        {
            base.ToTable("WindingSystems");
            base.HasKey<int>((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.WindingSystem, int>>)(x => x.Id));
            // Deleting a winding system cascades to its setup taps through
            // SetupTap.WindingSystemId. TRResult refers to those taps through SetupTapsId and
            // SetupTapsId1, and TrResultConfiguration sets no cascade option on either link.
            this.HasMany<Peldetix.Toolbox.Database.Entities.SetupTap>((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.WindingSystem, System.Collections.Generic.ICollection<Peldetix.Toolbox.Database.Entities.SetupTap>>>)(x => x.SetupTaps)).WithRequired((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.SetupTap, Peldetix.Toolbox.Database.Entities.WindingSystem>>)(x => x.WindingSystem)).HasForeignKey<int>((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.SetupTap, int>>)(x => x.WindingSystemId)).WillCascadeOnDelete(true);
            // WSPhase rows follow the same rule: each is required to have one winding system
            // through WindingSystemId and is removed with it.
            this.HasMany<Peldetix.Toolbox.Database.Entities.WSPhase>((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.WindingSystem, System.Collections.Generic.ICollection<Peldetix.Toolbox.Database.Entities.WSPhase>>>)(x => x.WSPhases)).WithRequired((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.WSPhase, Peldetix.Toolbox.Database.Entities.WindingSystem>>)(x => x.WindingSystem)).HasForeignKey<int>((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.WSPhase, int>>)(x => x.WindingSystemId)).WillCascadeOnDelete(true);
            this.Property<int>((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.WindingSystem, int>>)(x => x.Id)).HasColumnName("Id").IsRequired().HasDatabaseGeneratedOption(new System.Nullable<DatabaseGeneratedOption>(DatabaseGeneratedOption.Identity));
            this.Property((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.WindingSystem, string>>)(x => x.WSystem)).HasColumnName("WSystem").IsRequired().HasMaxLength(new System.Nullable<int>(4000));
            // WS is a short, so only values from -32768 to 32767 can be stored.
            this.Property<short>((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.WindingSystem, short>>)(x => x.WS)).HasColumnName("WS").IsRequired();
            // TCMaterial and TRef are nullable floats mapped to optional columns, so unlike
            // FakVRTR on VectorGroup they can be NULL instead of 0.
            this.Property<float>((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.WindingSystem, float?>>)(x => x.TCMaterial)).HasColumnName("TCMaterial").IsOptional();
            this.Property((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.WindingSystem, string>>)(x => x.WRRange)).HasColumnName("WRRange").IsOptional().HasMaxLength(new System.Nullable<int>(4000));
            // ProfileId is a required int with no relationship configured in this class.
            this.Property<int>((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.WindingSystem, int>>)(x => x.ProfileId)).HasColumnName("ProfileId").IsRequired();
            this.Property((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.WindingSystem, string>>)(x => x.TCMaterialHelpField)).HasColumnName("TCMaterialHelpField").IsOptional().HasMaxLength(new System.Nullable<int>(4000));
            this.Property<System.Guid>((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.WindingSystem, System.Guid>>)(x => x.Guid)).HasColumnName("Guid").IsRequired();
            this.Property<DateTime>((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.WindingSystem, DateTime>>)(x => x.LastChangeTime)).HasColumnName("LastChangeTime").IsRequired();
            this.Property<float>((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.WindingSystem, float?>>)(x => x.TRef)).HasColumnName("TRef").IsOptional();
            // WRConfigs, TermNames and WizardSettings are optional strings of up to 4000
            // characters each, so longer content does not fit these columns.
            this.Property((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.WindingSystem, string>>)(x => x.WRConfigs)).HasColumnName("WRConfigs").IsOptional().HasMaxLength(new System.Nullable<int>(4000));
            this.Property((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.WindingSystem, string>>)(x => x.TermNames)).HasColumnName("TermNames").IsOptional().HasMaxLength(new System.Nullable<int>(4000));
            // ImportId is a nullable int mapped to an optional column, matching the ImportId
            // mapping on VectorGroup and VGRelaisConfig.
            this.Property<int>((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.WindingSystem, int?>>)(x => x.ImportId)).HasColumnName("ImportId").IsOptional();
            this.Property((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.WindingSystem, string>>)(x => x.WizardSettings)).HasColumnName("WizardSettings").IsOptional().HasMaxLength(new System.Nullable<int>(4000));
        }
    }
}
