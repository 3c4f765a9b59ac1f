/*
 * Maps TbUser entities to the TbUserSet table, with a database-generated Id, a required username
 * and password of up to 4000 characters each, and a required integer access level.
 */
using System.Data.Entity.ModelConfiguration;
using System.ComponentModel.DataAnnotations.Schema;
using Peldetix.Toolbox.Database.Entities;
using System.Linq.Expressions;

namespace Peldetix.Toolbox.Database.EntityConfigurations
{
    internal class TbUserConfiguration : EntityTypeConfiguration<TbUser>
    {
        public TbUserConfiguration(string schema = "")
            : base()
        {
            ToTable("TbUserSet");
            HasKey<int>(x => x.Id);

            Property<int>(x => x.Id).HasColumnName("Id").IsRequired().HasDatabaseGeneratedOption(DatabaseGeneratedOption.Identity);
            Property(x => x.Username).HasColumnName("Username").IsRequired().HasMaxLength(4000);
            Property(x => x.Password).HasColumnName("Password").IsRequired().HasMaxLength(4000);
            // AccessLevel is a plain integer column, and its meaning is decided by the code that
            // reads it.
            Property<int>(x => x.AccessLevel).HasColumnName("AccessLevel").IsRequired();
        }
    }
}
