namespace Peldetix.Toolbox.Database.Entities {
    using System;
    using System.Collections.Generic;
    
    /// <summary>
    /// Physical device. The collections are created empty so configurations can be added without
    /// null checks.
    /// </summary>
    [Serializable]
    public class Device
    {
        public Device()
        {
            AtosMember = new HashSet<AtosMember>();
            AtosChannelConfig = new HashSet<AtosChannelConfig>();
            TempSensorConfig = new HashSet<TempSensorConfig>();
        }

        #region Properties

        public string Alias { get; set; }

        /// <summary>
        /// Navigation property for <see cref="AtosChannelConfig"/>
        /// </summary>
        public virtual ICollection<AtosChannelConfig> AtosChannelConfig { get; set; }

        /// <summary>
        /// Navigation property for <see cref="AtosMember"/>
        /// </summary>
        public virtual ICollection<AtosMember> AtosMember { get; set; }

        /// <summary>
        /// Primary key in database
        /// </summary>
        public int Id { get; set; }

        public string Mux { get; set; }

        public string Name { get; set; }

        public string Serial { get; set; }

        /// <summary>
        /// Stored as an int; its ordering meaning is not defined here.
        /// </summary>
        public int SortType { get; set; }

        public string Tag { get; set; }

        /// <summary>
        /// Navigation property for <see cref="TempSensorConfig"/>
        /// </summary>
        public virtual ICollection<TempSensorConfig> TempSensorConfig { get; set; }

        public string Type { get; set; }

        #endregion
    }
}
