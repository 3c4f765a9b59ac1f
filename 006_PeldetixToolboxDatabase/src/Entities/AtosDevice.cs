namespace Peldetix.Toolbox.Database.Entities
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Groups channel, IO and member configurations. The collections are created empty so callers
    /// can add items without a null check.
    /// </summary>
    [Serializable]
    public class AtosDevice
    {
        public AtosDevice()
        {
            AtosChannelConfig = new HashSet<AtosChannelConfig>();
            AtosIOConfig = new HashSet<AtosIOConfig>();
            AtosMember = new HashSet<AtosMember>();
        }

        #region Properties

        /// <summary>
        /// Navigation property for <see cref="AtosChannelConfig"/>
        /// </summary>
        public virtual ICollection<AtosChannelConfig> AtosChannelConfig { get; set; }

        /// <summary>
        /// Navigation property for <see cref="AtosIOConfig"/>
        /// </summary>
        public virtual ICollection<AtosIOConfig> AtosIOConfig { get; set; }

        /// <summary>
        /// Navigation property for <see cref="AtosMember"/>
        /// </summary>
        public virtual ICollection<AtosMember> AtosMember { get; set; }

        /// <summary>
        /// Primary key in database
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Name has no length or required rule in the shown mappings.
        /// </summary>
        public string Name { get; set; }

        #endregion
    }
}
