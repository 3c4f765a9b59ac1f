/*
 * Declares the entity sets and the underlying ObjectContext that a Toolbox database context
 * exposes, one DbSet property per entity type, including the TRResults and WRResults sets used for
 * measurement results.
 */
using Peldetix.Toolbox.Database.Entities;
using System.Data.Entity;

namespace Peldetix.Toolbox.Database
{
  public interface IToolboxDatabaseEntities
  {
    DbSet<AtosChannelConfig> AtosChannelConfigSet { get; set; }

    DbSet<AtosDevice> AtosDeviceSet { get; set; }

    DbSet<AtosIOConfig> AtosIOConfigSet { get; set; }

    DbSet<AtosMember> AtosMemberSet { get; set; }

    DbSet<DBVersion> DBVersionSet { get; set; }

    DbSet<Device> DeviceSet { get; set; }

    DbSet<MaterialTempIndex> MaterialTempIndexes { get; set; }

    /// <summary>
    /// Get-only access to the Entity Framework ObjectContext beneath the DbContext, for work the
    /// DbSet properties do not offer.
    /// </summary>
    System.Data.Entity.Core.Objects.ObjectContext ObjectContext { get; }

    DbSet<ProfileGroup> ProfileGroupSet { get; set; }

    DbSet<Profile> Profiles { get; set; }

    DbSet<PSyncData> PSyncDataSet { get; set; }

    DbSet<SetupTap> SetupTaps { get; set; }

    DbSet<TbUser> TbUserSet { get; set; }

    DbSet<TempSensorConfig> TempSensorConfigSet { get; set; }

    DbSet<TrafoCheck> TrafoChecks { get; set; }

    DbSet<TRHeader> TRHeaders { get; set; }

    DbSet<TRResult> TRResults { get; set; }

    DbSet<VectorGroup> VectorGroups { get; set; }

    DbSet<VGRelaisConfig> VGRelaisConfigs { get; set; }

    DbSet<WindingSystem> WindingSystems { get; set; }

    DbSet<WRHeader> WRHeaders { get; set; }

    DbSet<WRResult> WRResults { get; set; }

    DbSet<WSPhase> WSPhases { get; set; }
  }
}
