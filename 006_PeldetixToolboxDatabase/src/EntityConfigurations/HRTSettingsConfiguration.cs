/*
 * Maps HRTSettings entities to the HRTSettings table. Every column is required, text columns are
 * capped at 20 characters, and numeric settings are stored as float or double as declared.
 */
using System.Data.Entity.ModelConfiguration;
using System.ComponentModel.DataAnnotations.Schema;
using Peldetix.Toolbox.Database.Entities;
using System;
using System.Linq.Expressions;

namespace Peldetix.Toolbox.Database.EntityConfigurations
{
    internal class HRTSettingsConfiguration : EntityTypeConfiguration<HRTSettings>
    {
        public HRTSettingsConfiguration(string shema = "")
        {
            ToTable("HRTSettings");
            // No generation option is set for Id here, but EF's convention for a single integer
            // key named Id still makes it database-generated.
            HasKey<int>(x => x.Id);
            // Type, Caption and HRTType hold at most 20 characters, far fewer than the 4000
            // allowed in the other tables.
            Property(x => x.Type).HasColumnName("Type").IsRequired().HasMaxLength(20);
            Property(x => x.Caption).HasColumnName("Caption").IsRequired().HasMaxLength(20);
            Property<bool>(x => x.HRT).HasColumnName("HRT").IsRequired();
            Property(x => x.HRTType).HasColumnName("HRTType").IsRequired().HasMaxLength(20);
            Property<bool>(x => x.Temp).HasColumnName("Temp").IsRequired();
            Property<float>(x => x.Rnom).HasColumnName("Rnom").IsRequired();
            Property<double>(x => x.FromTimeSelection).HasColumnName("FromTimeSelection").IsRequired();
            Property<double>(x => x.ToTimeSelection).HasColumnName("ToTimeSelection").IsRequired();
            Property<float>(x => x.TempValue).HasColumnName("TempValue").IsRequired();
            Property<bool>(x => x.Summary).HasColumnName("Summary").IsRequired();
        }
    }
}
