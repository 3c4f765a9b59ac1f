/*
 * Maps DBVersion entities to the DBVersionSet table, with a database-generated integer key, a
 * required version number, and required install and update timestamps.
 */
using System.Data.Entity.ModelConfiguration;
using System.ComponentModel.DataAnnotations.Schema;
using Peldetix.Toolbox.Database.Entities;
using System;
using System.Linq.Expressions;

namespace Peldetix.Toolbox.Database.EntityConfigurations
{
    internal class DBVersionConfiguration : EntityTypeConfiguration<DBVersion>
    {
        public DBVersionConfiguration(string schema = "")
            : base()
        {
            ToTable("DBVersionSet");
            HasKey<int>(x => x.Id);

            // Identity means the database assigns Id on insert, and a value set in code before
            // saving is ignored.
            Property<int>(x => x.Id).HasColumnName("Id").IsRequired().HasDatabaseGeneratedOption(DatabaseGeneratedOption.Identity);
            Property<int>(x => x.Version).HasColumnName("Version").IsRequired();
            Property(x => x.InstallDate).HasColumnName("InstallDate").IsRequired();
            Property(x => x.UpdateDate).HasColumnName("UpdateDate").IsRequired();
        }
    }
}
