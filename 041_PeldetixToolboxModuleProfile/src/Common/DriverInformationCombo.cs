namespace Peldetix.Toolbox.Module.Profile.Common
{
  using System.Collections;
  using System.Collections.Generic;
  using Database.Entities;
  using Device.Driver;
  using Device.Driver.Common;
  using Device.Driver.InformationHandling;

  /// <summary>
  /// Reflects an available driver/limb collection in the system.
  /// </summary>
  public class DriverInformationCombo
  {
    /// <summary>
    /// The position of this combo when the combos are ordered.
    /// </summary>
    public int Order { get; set; }

    /// <summary>
    /// Get the database member connected to the driver.
    /// </summary>
    public AtosMember DbMember { get; set; }

    /// <summary>
    /// Gets the driver object.
    /// </summary>
    public IDriverBase Driver { get; set; }

    /// <summary>
    /// Gets the driver metadata.
    /// </summary>
    public IDriverMetadata DriverMetadata { get; set; }

    /// <summary>
    /// Gets/Sets a value indicating if the device is currently measuring.
    /// </summary>
    public bool IsMeasuring { get; set; }

    /// <summary>
    /// Gets/Sets a value indicating if the device's measurement status is on.
    /// </summary>
    public bool MeasurementStatusOn { get; set; }

    /// <summary>
    /// Gets/Sets the muxes info.
    /// </summary>
    /// <value>The muxes info.</value>
    public IDictionary<char, MuxInfo> MuxInfoCollection { get; set; }

  }
}
