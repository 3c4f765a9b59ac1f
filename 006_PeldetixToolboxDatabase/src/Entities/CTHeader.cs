/*
 * Holds the header of one CT measurement run, with the run's limits, device identity, timestamps
 * and a Guid. It is tied to one TrafoCheck through TrafoCheckId and owns its CTResult rows.
 */
namespace Peldetix.Toolbox.Database.Entities
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    
    [Serializable]
    [DebuggerDisplay("Id={Id}, Date={Date}")]
    public class CTHeader {
        #region Constructors

        public CTHeader()
        {
            // An empty set instead of null lets callers add CTResult objects to a new header
            // straight away; each CTResult points back through CTHeaderId and its CTHeader
            // property.
            CTResults = new HashSet<CTResult>();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Primary key in database
        /// </summary>
        public int Id { get; set; }

        public int TrafoCheckId { get; set; }

        public DateTime Date { get; set; }

        public Guid Guid { get; set; }

        public DateTime LastChangeTime { get; set; }

        /// <summary>
        /// Umax and Imax are kept as text, so any numeric use needs parsing by the caller.
        /// </summary>
        public string Umax { get; set; }

        public string Imax { get; set; }

        public string MeasurementMode { get; set; }

        public string DeviceSerial { get; set; }

        public string DeviceName { get; set; }

        public bool AlwaysGoToLimit { get; set; }

        #region Navigation properties

        /// <summary>
        /// Navigation property for <see cref="TrafoCheck"/>
        /// </summary>
        public virtual TrafoCheck TrafoCheck { get; set; }

        /// <summary>
        /// Navigation property for <see cref="CTResult"/>
        /// </summary>
        public virtual ICollection<CTResult> CTResults { get; set; }

        #endregion

        #endregion
    }
}
