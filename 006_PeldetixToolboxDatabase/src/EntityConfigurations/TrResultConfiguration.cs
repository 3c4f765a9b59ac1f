/*
 * Maps TRResult onto the TRResults table with an identity key, a required link to one TRHeader,
 * two separate required links to SetupTap, and columns for the measured values. A result cannot
 * exist without its header. Several foreign-key properties are stored under column names that
 * differ from the property names, so raw SQL and migrations have to use the column names given
 * here.
 */
using Peldetix.Toolbox.Database.Entities;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace Peldetix.Toolbox.Database.EntityConfigurations
{
    internal class TrResultConfiguration : System.Data.Entity.ModelConfiguration.EntityTypeConfiguration<Peldetix.Toolbox.Database.Entities.TRResult>
    {
        public TrResultConfiguration(string schema = "")
        {
            base.ToTable("TRResults");
            base.HasKey<int>((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.TRResult, int>>)(x => x.Id));
            // This is the same relationship as in TrHeaderConfiguration, declared from the
            // result's side. The navigation pair, the TRHeaderId key and the cascade must match in
            // both classes.
            this.HasRequired<Peldetix.Toolbox.Database.Entities.TRHeader>((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.TRResult, Peldetix.Toolbox.Database.Entities.TRHeader>>)(x => x.TRHeader)).WithMany((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.TRHeader, System.Collections.Generic.ICollection<Peldetix.Toolbox.Database.Entities.TRResult>>>)(x => x.TRResults)).HasForeignKey<int>((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.TRResult, int>>)(x => x.TRHeaderId)).WillCascadeOnDelete(true);
            // Two relationships target SetupTap, so each one names its navigation pair explicitly;
            // Entity Framework could not work out on its own that SetupTap pairs with TRResults
            // and SetupTap_1 with TRResults_1. This first link uses SetupTapId, which is stored in
            // column SetupTapsId.
            this.HasRequired<Peldetix.Toolbox.Database.Entities.SetupTap>((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.TRResult, Peldetix.Toolbox.Database.Entities.SetupTap>>)(x => x.SetupTap)).WithMany((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.SetupTap, System.Collections.Generic.ICollection<Peldetix.Toolbox.Database.Entities.TRResult>>>)(x => x.TRResults)).HasForeignKey<int>((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.TRResult, int>>)(x => x.SetupTapId));
            // The second link can point at another SetupTap; it is carried in SetupTapId1 and
            // stored as SetupTapsId1. No cascade option is set on either SetupTap link in this
            // class.
            this.HasRequired<Peldetix.Toolbox.Database.Entities.SetupTap>((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.TRResult, Peldetix.Toolbox.Database.Entities.SetupTap>>)(x => x.SetupTap_1)).WithMany((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.SetupTap, System.Collections.Generic.ICollection<Peldetix.Toolbox.Database.Entities.TRResult>>>)(x => x.TRResults_1)).HasForeignKey<int>((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.TRResult, int>>)(x => x.SetupTapId1));
            this.Property<int>((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.TRResult, int>>)(x => x.Id)).HasColumnName("Id").IsRequired().HasDatabaseGeneratedOption(new System.Nullable<DatabaseGeneratedOption>(DatabaseGeneratedOption.Identity));
            this.Property((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.TRResult, string>>)(x => x.Phase)).HasColumnName("Phase").IsRequired().HasMaxLength(new System.Nullable<int>(4000));
            this.Property((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.TRResult, string>>)(x => x.UTestNom)).HasColumnName("UTestNom").IsRequired().HasMaxLength(new System.Nullable<int>(4000));
            // The numeric readings are nullable floats mapped to optional columns, so a row can
            // hold NULL for a reading. The text fields Current, Angle and RatioMeas below are
            // required instead.
            this.Property<float>((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.TRResult, float?>>)(x => x.CurrentValue)).HasColumnName("CurrentValue").IsOptional();
            this.Property<float>((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.TRResult, float?>>)(x => x.AngleValue)).HasColumnName("AngleValue").IsOptional();
            this.Property<float>((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.TRResult, float?>>)(x => x.RatioMeasValue)).HasColumnName("RatioMeasValue").IsOptional();
            this.Property((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.TRResult, string>>)(x => x.RelaisConfig)).HasColumnName("RelaisConfig").IsRequired().HasMaxLength(new System.Nullable<int>(4000));
            this.Property((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.TRResult, string>>)(x => x.RatioMeas)).HasColumnName("RatioMeas").IsRequired().HasMaxLength(new System.Nullable<int>(4000));
            this.Property((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.TRResult, string>>)(x => x.Current)).HasColumnName("Current").IsRequired().HasMaxLength(new System.Nullable<int>(4000));
            this.Property((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.TRResult, string>>)(x => x.Angle)).HasColumnName("Angle").IsRequired().HasMaxLength(new System.Nullable<int>(4000));
            // UTestAct follows the same rule as the other readings and may be NULL, while its text
            // partner UTestNom above is required.
            this.Property<float>((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.TRResult, float?>>)(x => x.UTestAct)).HasColumnName("UTestAct").IsOptional();
            // The property VectorGroupId is stored in column VectorGroupsId, the same column name
            // that VgRelaisConfigConfiguration uses. No navigation to VectorGroup is configured in
            // this class, so here it is only a required int.
            this.Property<int>((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.TRResult, int>>)(x => x.VectorGroupId)).HasColumnName("VectorGroupsId").IsRequired();
            // The property names end in Id, but the columns end in sId: SetupTapId maps to
            // SetupTapsId and SetupTapId1 maps to SetupTapsId1. These columns back the foreign
            // keys of the two SetupTap links above.
            this.Property<int>((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.TRResult, int>>)(x => x.SetupTapId)).HasColumnName("SetupTapsId").IsRequired();
            this.Property<int>((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.TRResult, int>>)(x => x.SetupTapId1)).HasColumnName("SetupTapsId1").IsRequired();
            this.Property<int>((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.TRResult, int>>)(x => x.TRHeaderId)).HasColumnName("TRHeaderId").IsRequired();
            // No database generation is configured for Guid or LastChangeTime, so the values come
            // from the code that creates or updates the row.
            this.Property<System.Guid>((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.TRResult, System.Guid>>)(x => x.Guid)).HasColumnName("Guid").IsRequired();
            this.Property<DateTime>((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.TRResult, DateTime>>)(x => x.LastChangeTime)).HasColumnName("LastChangeTime").IsRequired();
        }
    }
}
