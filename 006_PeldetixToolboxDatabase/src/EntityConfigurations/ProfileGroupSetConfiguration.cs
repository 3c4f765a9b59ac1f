/*
 * Maps ProfileGroup entities to the ProfileGroupSet table, with a database-generated Id, a
 * required name and optional remarks, both limited to 4000 characters.
 */
using System.Data.Entity.ModelConfiguration;
using System.ComponentModel.DataAnnotations.Schema;
using Peldetix.Toolbox.Database.Entities;
using System.Linq.Expressions;

namespace Peldetix.Toolbox.Database.EntityConfigurations
{
    internal class ProfileGroupSetConfiguration : EntityTypeConfiguration<ProfileGroup>
    {
        public ProfileGroupSetConfiguration(string schema = "")
            : base()
        {
            ToTable("ProfileGroupSet");
            HasKey<int>(x => x.Id);

            Property<int>(x => x.Id).HasColumnName("Id").IsRequired().HasDatabaseGeneratedOption(DatabaseGeneratedOption.Identity);
            Property(x => x.Name).HasColumnName("Name").IsRequired().HasMaxLength(4000);
            // Remarks may be left null, but Name must be set before saving.
            Property(x => x.Remarks).HasColumnName("Remarks").IsOptional().HasMaxLength(4000);
        }
    }
}
