namespace Peldetix.Toolbox.Database.Entities
{
    using System;

    /// <summary>
    /// One channel mapping on an AtosDevice. DeviceId is nullable, so a channel may exist without a
    /// Device.
    /// </summary>
    [Serializable]
    public class AtosChannelConfig
    {
        #region Properties

        public string AtosChannel { get; set; }

        /// <summary>
        /// Navigation property for <see cref="AtosDevice"/>
        /// </summary>
        public virtual AtosDevice AtosDevice { get; set; }

        /// <summary>
        /// <see cref="AtosDevice"/> ID
        /// </summary>
        public int AtosDeviceId { get; set; }

        /// <summary>
        /// Navigation property for <see cref="Device"/>
        /// </summary>
        public virtual Device Device { get; set; }

        /// <summary>
        /// <see cref="Device"/> ID
        /// </summary>
        public int? DeviceId { get; set; }

        /// <summary>
        /// Primary key in database
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Stored as a short; values beyond its range cannot be represented.
        /// </summary>
        public short WrChannel { get; set; }

        #endregion
    }
}
