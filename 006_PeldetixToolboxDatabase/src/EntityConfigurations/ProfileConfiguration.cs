/*
 * Maps Profile entities to the Profiles table and makes each profile the required parent of its
 * VectorGroups, WindingSystems and TrafoChecks, which link to it through the child's ProfileId.
 * Deleting a profile deletes all three kinds of child rows in the database. The remaining lines
 * set column names, a 4000-character limit on text columns, and which columns may be null.
 */
using System.Data.Entity.ModelConfiguration;
using System.ComponentModel.DataAnnotations.Schema;
using Peldetix.Toolbox.Database.Entities;
using System.Linq.Expressions;
using System;

namespace Peldetix.Toolbox.Database.EntityConfigurations
{
    internal class ProfileConfiguration : EntityTypeConfiguration<Profile>
    {
        public ProfileConfiguration(string schema = "")
            : base()
        {
            ToTable("Profiles");
            // Unlike the other mappings, the key type here is inferred from Id rather than given
            // explicitly. The Id mapping below still makes it an integer identity.
            HasKey(x => x.Id);

            #region Foreign Keys

            // Child - Parent Relationship
            HasMany(x => x.VectorGroups).WithRequired(x => x.Profile).HasForeignKey(x => x.ProfileId).WillCascadeOnDelete(true);
            HasMany(x => x.WindingSystems).WithRequired(x => x.Profile).HasForeignKey(x => x.ProfileId).WillCascadeOnDelete(true);
            HasMany(x => x.TrafoChecks).WithRequired(x => x.Profile).HasForeignKey(x => x.ProfileId).WillCascadeOnDelete(true);
            #endregion

            Property<int>(x => x.Id).HasColumnName("Id").IsRequired().HasDatabaseGeneratedOption(DatabaseGeneratedOption.Identity);
            Property(x => x.Name).HasColumnName("Name").IsRequired().HasMaxLength(4000);
            Property(x => x.AddInfoTrafoType).HasColumnName("AddInfoTrafoType").IsOptional().HasMaxLength(4000);
            Property(x => x.AddInfoTrafoSN).HasColumnName("AddInfoTrafoSN").IsOptional().HasMaxLength(4000);
            Property(x => x.AddInfoTrafoLocation).HasColumnName("AddInfoTrafoLocation").IsOptional().HasMaxLength(4000);
            Property(x => x.AddInfoTrafoRemarks).HasColumnName("AddInfoTrafoRemarks").IsOptional().HasMaxLength(4000);
            Property(x => x.AddInfoTrafoRating).HasColumnName("AddInfoTrafoRating").IsOptional().HasMaxLength(4000);
            Property(x => x.AddInfoTrafoManufacturer).HasColumnName("AddInfoTrafoManufacturer").IsOptional().HasMaxLength(4000);
            Property(x => x.AddInfoCoolingType).HasColumnName("AddInfoCoolingType").IsOptional().HasMaxLength(4000);
            // WRTCRef and the two maximum-deviation limits are required floats, so every profile
            // must carry them.
            Property<float>(x => x.WRTCRef).HasColumnName("WRTCRef").IsRequired();
            Property<float>(x => x.MaxResistanceDev).HasColumnName("MaxResistanceDev").IsRequired();
            Property<float>(x => x.MaxRatioDev).HasColumnName("MaxRatioDev").IsRequired();
            Property<short>(x => x.Std).HasColumnName("Std").IsRequired();
            Property(x => x.GPSLocation).HasColumnName("GPSLocation").IsOptional().HasMaxLength(4000);
            // Guid is stored here as a required int, whereas CTResult and SetupTap map their Guid
            // columns as Guid.
            Property<int>(x => x.Guid).HasColumnName("Guid").IsRequired();
            Property(x => x.Creator).HasColumnName("Creator").IsOptional().HasMaxLength(4000);
            Property(x => x.Owner).HasColumnName("Owner").IsOptional().HasMaxLength(4000);
            // ProfileId and ProfileGroupId are plain nullable columns, and this mapping configures
            // no relationship for either of them.
            Property<int>(x => x.ProfileId).HasColumnName("ProfileId").IsOptional();
            Property(x => x.LastChangeTime).HasColumnName("LastChangeTime").IsRequired();
            Property<int>(x => x.ImportId).HasColumnName("ImportId").IsOptional();
            Property<int>(x => x.ProfileGroupId).HasColumnName("ProfileGroupId").IsOptional();
            // IsTemplate may be null, so code that reads it cannot assume a stored true or false.
            Property<bool>(x => x.IsTemplate).HasColumnName("IsTemplate").IsOptional();
        }
    }
}
