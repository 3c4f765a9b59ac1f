/*
 * Maps CTResult entities to the CTResult table for Entity Framework. Each row is tied to a
 * required CTHeader and a required SetupTap. The constructor sets the column names, which columns
 * may be null, and the text limits when the model is built.
 */
using System.Data.Entity.ModelConfiguration;
using System.ComponentModel.DataAnnotations.Schema;
using Peldetix.Toolbox.Database.Entities;
using System;
using System.Linq.Expressions;

namespace Peldetix.Toolbox.Database.EntityConfigurations
{
    internal class CTResultConfiguration : EntityTypeConfiguration<CTResult>
    {
        public CTResultConfiguration(string schema = "")
            : base()
        {
            ToTable("CTResult");
            HasKey<int>(x => x.Id);
            // Deleting a CTHeader also deletes its CTResult rows, so results never outlive their
            // header.
            HasRequired<CTHeader>(x => x.CTHeader).WithMany(x => x.CTResults).HasForeignKey(x => x.CTHeaderId).WillCascadeOnDelete(true);
            // There is no cascade here, so a SetupTap that any CTResult still references cannot be
            // deleted until those results are removed or reassigned.
            HasRequired<SetupTap>(x => x.SetupTap).WithMany(x => x.CTResults).HasForeignKey(x => x.SetupTapId).WillCascadeOnDelete(false);

            Property<int>(x => x.Id).HasColumnName("Id").HasDatabaseGeneratedOption(DatabaseGeneratedOption.Identity);
            Property<int>(x => x.CTHeaderId).HasColumnName("CTHeaderId").IsRequired();
            // The column is named SetupTapsId rather than SetupTapId, so hand-written SQL must use
            // that name.
            Property<int>(x => x.SetupTapId).HasColumnName("SetupTapsId").IsRequired();
            Property<double>(x => x.Value1).HasColumnName("Value1").IsOptional();
            Property(x => x.Unit1).HasColumnName("Unit1").IsOptional().HasMaxLength(4000);
            Property<double>(x => x.Value2).HasColumnName("Value2").IsOptional();
            Property(x => x.Unit2).HasColumnName("Unit2").IsOptional().HasMaxLength(4000);

            Property<double>(x => x.Value1).HasColumnName("Value1").IsOptional();
            Property(x => x.Unit1).HasColumnName("Unit1").IsOptional().HasMaxLength(4000);
            Property(x => x.LastChangeTime).HasColumnName("LastChangeTime").IsRequired();
            Property<Guid>(x => x.Guid).HasColumnName("Guid").IsRequired();
        }
    }
}
