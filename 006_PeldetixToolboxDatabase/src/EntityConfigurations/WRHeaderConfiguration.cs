/*
 * Maps WRHeader to the WRHeaders table for Entity Framework 6. It sets the key, two required
 * one-to-many relationships that delete their dependents together with the header, and each
 * column's name, nullability and string length.
 */
namespace Peldetix.Toolbox.Database.EntityConfigurations
{
    using System;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Data.Entity.ModelConfiguration;
    using Entities;

    internal class WrHeaderConfiguration : EntityTypeConfiguration<WRHeader>
    {
        #region Constructors

        public WrHeaderConfiguration(string schema = "")
        {
            ToTable("WRHeaders");
            HasKey(x => x.Id);

            // Each WRResult must have a header through WRHeaderId, and deleting a header deletes
            // its results in the database. WrResultConfiguration declares the same link from the
            // result side, so changing the foreign key or the delete rule means changing both.
            HasMany(x => x.WRResults).WithRequired(x => x.WRHeader).HasForeignKey(x => x.WRHeaderId).WillCascadeOnDelete(true);
            // HRTSettings rows in HeatRunTestSettings follow the same rule: WRHeaderId is
            // required, and the rows are removed with their header.
            HasMany(x => x.HeatRunTestSettings).WithRequired(x => x.WRHeader).HasForeignKey(x => x.WRHeaderId).WillCascadeOnDelete(true);

            // The database assigns Id on insert, and Entity Framework reads it back after
            // SaveChanges, so a value set before inserting is not stored.
            Property(x => x.Id).HasColumnName("Id").IsRequired().HasDatabaseGeneratedOption(DatabaseGeneratedOption.Identity);
            // IsOptional columns accept NULL, while the IsRequired columns below are created NOT
            // NULL.
            Property(x => x.TrafoCheckDate).HasColumnName("TrafoCheckDate").IsOptional();
            Property(x => x.Date).HasColumnName("Date").IsOptional();
            Property(x => x.TCT1Enable).HasColumnName("TCT1Enable").IsRequired();
            Property(x => x.TCT2Enable).HasColumnName("TCT2Enable").IsRequired();
            Property(x => x.TCT3Enable).HasColumnName("TCT3Enable").IsRequired();
            Property(x => x.TCT4Enable).HasColumnName("TCT4Enable").IsRequired();
            Property(x => x.TCT5Enable).HasColumnName("TCT5Enable").IsRequired();
            Property(x => x.TCT6Enable).HasColumnName("TCT6Enable").IsRequired();
            Property(x => x.TCTExtEnable).HasColumnName("TCTExtEnable").IsRequired();
            Property(x => x.IRange).HasColumnName("IRange").IsRequired();
            Property(x => x.LCEnabled).HasColumnName("LCEnabled").IsRequired();
            // String columns are capped at 4000 characters, and a required one such as
            // LCCCorrectTo is created NOT NULL.
            Property(x => x.LCCCorrectTo).HasColumnName("LCCCorrectTo").IsRequired().HasMaxLength(4000);
            Property(x => x.LCLenght).HasColumnName("LCLenght").IsOptional().HasMaxLength(4000);
            Property(x => x.FixIntervalTime).HasColumnName("FixIntervalTime").IsRequired();
            Property(x => x.IntervalCount).HasColumnName("IntervalCount").IsRequired();
            Property(x => x.IntervalTime).HasColumnName("IntervalTime").IsRequired();
            Property(x => x.AutoStopAct).HasColumnName("AutoStopAct").IsRequired();
            Property(x => x.AutoStopTime).HasColumnName("AutoStopTime").IsRequired();
            Property(x => x.Mode).HasColumnName("Mode").IsRequired().HasMaxLength(4000);
            Property(x => x.DeviceName).HasColumnName("DeviceName").IsRequired().HasMaxLength(4000);
            Property(x => x.DeviceSerial).HasColumnName("DeviceSerial").IsRequired().HasMaxLength(4000);
            Property(x => x.TCTEnable).HasColumnName("TCTEnable").IsRequired();
            Property(x => x.AutoStopRel).HasColumnName("AutoStopRel").IsRequired();
            Property(x => x.Guid).HasColumnName("Guid").IsRequired();
            Property(x => x.LastChangeTime).HasColumnName("LastChangeTime").IsRequired();
            Property(x => x.Remarks).HasColumnName("Remarks").IsOptional().HasMaxLength(4000);
            Property(x => x.TrafoCheckId).HasColumnName("TrafoCheckId").IsRequired();
        }

        #endregion
    }
}
