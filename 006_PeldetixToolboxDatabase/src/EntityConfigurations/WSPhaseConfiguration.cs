/*
 * Maps WSPhase to the WSPhases table, setting its identity key and each column's name, nullability
 * and length. It declares no relationships.
 */
namespace Peldetix.Toolbox.Database.EntityConfigurations
{
    using System;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Data.Entity.ModelConfiguration;
    using Entities;

    internal class WsPhaseConfiguration : EntityTypeConfiguration<WSPhase>
    {
        #region Constructors

        public WsPhaseConfiguration(string schema = "")
        {
            #region Table & Column Mappings

            ToTable("WSPhases");
            HasKey(x => x.Id);

            // RelaisCode is stored in a column named RalaisCode, so SQL against this table must
            // use that spelling.
            Property(x => x.RelaisCode).HasColumnName("RalaisCode").IsRequired().HasMaxLength(4000);
            Property(x => x.Caption).HasColumnName("Caption").IsRequired().HasMaxLength(4000);
            Property(x => x.WindingSystemId).HasColumnName("WindingSystemId").IsRequired();
            Property(x => x.Id).HasColumnName("Id").IsRequired().HasDatabaseGeneratedOption(DatabaseGeneratedOption.Identity);
            Property(x => x.Guid).HasColumnName("Guid").IsRequired();
            Property(x => x.LastChangeTime).HasColumnName("LastChangeTime").IsRequired();
            // ImportId is the only nullable column in this mapping.
            Property(x => x.ImportId).HasColumnName("ImportId").IsOptional();
            #endregion
        }

        #endregion
    }
}
