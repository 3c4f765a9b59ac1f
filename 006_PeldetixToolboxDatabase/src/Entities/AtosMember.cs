namespace Peldetix.Toolbox.Database.Entities
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Links an AtosDevice to a Device. Both foreign keys are non-nullable, so a member always
    /// needs both.
    /// </summary>
    [Serializable]
    public class AtosMember
    {
        public AtosMember()
        {
            // Created empty so temperature sensor configurations can be added right away.
            TempSensorConfig = new HashSet<TempSensorConfig>();
        }

        #region Properties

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
        public int DeviceId { get; set; }

        /// <summary>
        /// Primary key in database
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Interface is free text with no constraint shown.
        /// </summary>
        public string Interface { get; set; }

        /// <summary>
        /// Navigation property for <see cref="TempSensorConfig"/>
        /// </summary>
        public virtual ICollection<TempSensorConfig> TempSensorConfig { get; set; }

        #endregion
    }
}
