/*
 * Maps TrafoCheck onto the TrafoChecks table as the parent of four kinds of header rows: WRHeader,
 * TRHeader, CTHeader and CAPOHeader. Each header must point at one TrafoCheck through its
 * TrafoCheckId and is removed by a cascade when that check is deleted. Deleting one check
 * therefore also removes, through the cascade in TrHeaderConfiguration, every TRResult under its
 * TR headers. The remaining calls set key generation, names and nullability for the check's own
 * columns.
 */
using Peldetix.Toolbox.Database.Entities;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace Peldetix.Toolbox.Database.EntityConfigurations
{
    internal class TrafoCheckConfiguration : System.Data.Entity.ModelConfiguration.EntityTypeConfiguration<Peldetix.Toolbox.Database.Entities.TrafoCheck>
    {
        public TrafoCheckConfiguration(string schema = "")
        {
            base.ToTable("TrafoChecks");
            base.HasKey<int>((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.TrafoCheck, int>>)(x => x.Id));
            // All four relationships have the same shape: a collection on TrafoCheck, a required
            // back-reference on the child, a TrafoCheckId foreign key and a database cascade. For
            // example, deleting a check that has 2 TR headers with 10 results each removes 1
            // check, 2 headers and 20 result rows.
            this.HasMany<Peldetix.Toolbox.Database.Entities.WRHeader>((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.TrafoCheck, System.Collections.Generic.ICollection<Peldetix.Toolbox.Database.Entities.WRHeader>>>)(x => x.WRHeaders)).WithRequired((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.WRHeader, Peldetix.Toolbox.Database.Entities.TrafoCheck>>)(x => x.TrafoCheck)).HasForeignKey<int>((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.WRHeader, int>>)(x => x.TrafoCheckId)).WillCascadeOnDelete(true);
            this.HasMany<Peldetix.Toolbox.Database.Entities.TRHeader>((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.TrafoCheck, System.Collections.Generic.ICollection<Peldetix.Toolbox.Database.Entities.TRHeader>>>)(x => x.TRHeaders)).WithRequired((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.TRHeader, Peldetix.Toolbox.Database.Entities.TrafoCheck>>)(x => x.TrafoCheck)).HasForeignKey<int>((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.TRHeader, int>>)(x => x.TrafoCheckId)).WillCascadeOnDelete(true);
            this.HasMany<Peldetix.Toolbox.Database.Entities.CTHeader>((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.TrafoCheck, System.Collections.Generic.ICollection<Peldetix.Toolbox.Database.Entities.CTHeader>>>)(x => x.CTHeaders)).WithRequired((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.CTHeader, Peldetix.Toolbox.Database.Entities.TrafoCheck>>)(x => x.TrafoCheck)).HasForeignKey<int>((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.CTHeader, int>>)(x => x.TrafoCheckId)).WillCascadeOnDelete(true);
            this.HasMany<Peldetix.Toolbox.Database.Entities.CAPOHeader>((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.TrafoCheck, System.Collections.Generic.ICollection<Peldetix.Toolbox.Database.Entities.CAPOHeader>>>)(x => x.CAPOHeaders)).WithRequired((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.CAPOHeader, Peldetix.Toolbox.Database.Entities.TrafoCheck>>)(x => x.TrafoCheck)).HasForeignKey<int>((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.CAPOHeader, int>>)(x => x.TrafoCheckId)).WillCascadeOnDelete(true);
            // The database assigns Id on insert; any value set beforehand in code is not sent.
            this.Property<int>((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.TrafoCheck, int>>)(x => x.Id)).HasColumnName("Id").IsRequired().HasDatabaseGeneratedOption(new System.Nullable<DatabaseGeneratedOption>(DatabaseGeneratedOption.Identity));
            // Generation is switched off explicitly for ProfileId, so the value set in code is
            // inserted as is. It is a plain required int with no relationship configured here.
            this.Property<int>((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.TrafoCheck, int>>)(x => x.ProfileId)).HasColumnName("ProfileId").IsRequired().HasDatabaseGeneratedOption(new System.Nullable<DatabaseGeneratedOption>(DatabaseGeneratedOption.None));
            this.Property<DateTime>((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.TrafoCheck, DateTime>>)(x => x.Date)).HasColumnName("Date").IsRequired();
            // Humidity and temperature are stored as required text of up to 4000 characters rather
            // than as numbers, so the columns hold whatever text the caller supplies.
            this.Property((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.TrafoCheck, string>>)(x => x.AddInfoRelativeHumidity)).HasColumnName("AddInfoRelativeHumidity").IsRequired().HasMaxLength(new System.Nullable<int>(4000));
            this.Property((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.TrafoCheck, string>>)(x => x.AddInfoTemperature)).HasColumnName("AddInfoTemperature").IsRequired().HasMaxLength(new System.Nullable<int>(4000));
            // Both operator name parts are required, so a check cannot be saved with either one
            // null.
            this.Property((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.TrafoCheck, string>>)(x => x.OperatorFirstName)).HasColumnName("OperatorFirstName").IsRequired().HasMaxLength(new System.Nullable<int>(4000));
            this.Property((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.TrafoCheck, string>>)(x => x.OperatorSurname)).HasColumnName("OperatorSurname").IsRequired().HasMaxLength(new System.Nullable<int>(4000));
            // Guid and LastChangeTime are required and not generated by the database, so the
            // creating code has to fill them.
            this.Property<System.Guid>((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.TrafoCheck, System.Guid>>)(x => x.Guid)).HasColumnName("Guid").IsRequired();
            this.Property<DateTime>((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.TrafoCheck, DateTime>>)(x => x.LastChangeTime)).HasColumnName("LastChangeTime").IsRequired();
            // Remarks and Pass are the only optional strings in this class, so their columns
            // accept NULL. By contrast, Remarks on TRHeader is required.
            this.Property((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.TrafoCheck, string>>)(x => x.Remarks)).HasColumnName("Remarks").IsOptional().HasMaxLength(new System.Nullable<int>(4000));
            this.Property((System.Linq.Expressions.Expression<Func<Peldetix.Toolbox.Database.Entities.TrafoCheck, string>>)(x => x.Pass)).HasColumnName("Pass").IsOptional().HasMaxLength(new System.Nullable<int>(4000));
        }
    }
}
