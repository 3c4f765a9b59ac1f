/*
 * Maps PSyncData entities to the PSyncDataSet table. Each row has a database-generated Id,
 * required integer ProfileGuid, Version and Flag columns, and a required link to a Profile.
 */
using System.Data.Entity.ModelConfiguration;
using System.ComponentModel.DataAnnotations.Schema;
using Peldetix.Toolbox.Database.Entities;
using System.Data.Entity.ModelConfiguration.Conventions;
using System;
using System.Linq.Expressions;

namespace Peldetix.Toolbox.Database.EntityConfigurations
{
    internal class PSyncDataSetConfiguration : EntityTypeConfiguration<PSyncData>
    {
        public PSyncDataSetConfiguration(string schema = "")
            : base()
        {
            ToTable("PSyncDataSet");
            HasKey<int>(x => x.Id);
            Property<int>(x => x.Id).HasColumnName("Id").IsRequired().HasDatabaseGeneratedOption(DatabaseGeneratedOption.Identity);
            Property<int>(x => x.ProfileGuid).HasColumnName("ProfileGuid").IsRequired();
            Property<int>(x => x.Version).HasColumnName("Version").IsRequired();
            Property<bool>(x => x.Flag).HasColumnName("Flag").IsRequired();

            // Neither the inverse navigation nor the foreign key is named here, so EF's
            // conventions choose the key column for this required Profile link.
            HasRequired<Profile>(p => p.Profile);
        }
    }
}
