namespace Peldetix.Toolbox.Database.Entities
{
    using System;

    /// <summary>
    /// One IO assignment on an AtosDevice. Device is a plain string here, not a navigation to the
    /// Device entity.
    /// </summary>
    [Serializable]
    public class AtosIOConfig
    {
        #region Properties

        public string Alias { get; set; }

        /// <summary>
        /// Navigation property for <see cref="AtosDevice"/>
        /// </summary>
        public virtual AtosDevice AtosDevice { get; set; }

        /// <summary>
        /// <see cref="AtosDevice"/> ID
        /// </summary>
        public int AtosDeviceId { get; set; }

        public string Device { get; set; }

        public string DeviceIO { get; set; }

        public string DeviceIOConfig { get; set; }

        /// <summary>
        /// Primary key in database
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Nullable, so an IO entry may have no function assigned.
        /// </summary>
        public int? IOFunction { get; set; }

        #endregion
    }
}
