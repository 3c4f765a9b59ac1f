/*
 * Maps SetupTap entities to the SetupTaps table. Each row has a database-generated Id, a required
 * description, optional nominal values, a required owning WindingSystemId, a Guid and a change
 * timestamp.
 */
using System.Data.Entity.ModelConfiguration;
using System.ComponentModel.DataAnnotations.Schema;
using Peldetix.Toolbox.Database.Entities;
using System;
using System.Linq.Expressions;

namespace Peldetix.Toolbox.Database.EntityConfigurations
{
    internal class SetupTapConfiguration : EntityTypeConfiguration<SetupTap>
    {
        public SetupTapConfiguration(string schema = "")
            : base()
        {
            ToTable("SetupTaps");
            HasKey<int>(x => x.Id);

            Property<int>(x => x.Id).HasColumnName("Id").IsRequired().HasDatabaseGeneratedOption(DatabaseGeneratedOption.Identity);
            Property(x => x.Description).HasColumnName("Description").IsRequired().HasMaxLength(4000);
            // Unom, Inom and Rnom may be null, so a tap can be saved without them.
            Property<float>(x => x.Unom).HasColumnName("Unom").IsOptional();
            Property<float>(x => x.Inom).HasColumnName("Inom").IsOptional();
            Property<float>(x => x.Rnom).HasColumnName("Rnom").IsOptional();
            // WindingSystemId is required, but this class does not configure the relationship to
            // WindingSystem itself.
            Property<int>(x => x.WindingSystemId).HasColumnName("WindingSystemId").IsRequired();
            Property<Guid>(x => x.Guid).HasColumnName("Guid").IsRequired();
            Property(x => x.LastChangeTime).HasColumnName("LastChangeTime").IsRequired();
            Property<int>(x => x.ImportId).HasColumnName("ImportId").IsOptional();
        }
    }
}
