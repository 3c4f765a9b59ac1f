/*
 * Maps MaterialTempIndex entities to the MaterialTempIndexes table. Each row has a
 * database-generated Id, a required code of up to 4000 characters, and a required Min and Max
 * stored as float.
 */
using System.Data.Entity.ModelConfiguration;
using System.ComponentModel.DataAnnotations.Schema;
using Peldetix.Toolbox.Database.Entities;
using System.Linq.Expressions;

namespace Peldetix.Toolbox.Database.EntityConfigurations
{
    internal class MaterialTempIndexConfiguration : EntityTypeConfiguration<MaterialTempIndex>
    {
        public MaterialTempIndexConfiguration(string schema = "")
            : base()
        {
            ToTable("MaterialTempIndexes");
            HasKey<int>(x => x.Id);

            Property<int>(x => x.Id).HasColumnName("Id").IsRequired().HasDatabaseGeneratedOption(DatabaseGeneratedOption.Identity);
            Property(x => x.Code).HasColumnName("Code").IsRequired().HasMaxLength(4000);
            // The mapping only requires both bounds to be present and does not check that Min is
            // below Max.
            Property<float>(x => x.Min).HasColumnName("Min").IsRequired();
            Property<float>(x => x.Max).HasColumnName("Max").IsRequired();
        }
    }
}
