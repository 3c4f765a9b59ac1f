/*
 * Holds the header record of one CAPO measurement series, with device and setting strings,
 * timestamps and a Guid. It is linked to one TrafoCheck through TrafoCheckId and owns its
 * CAPOResult rows in CapoResults.
 */
namespace Peldetix.Toolbox.Database.Entities {
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    
    [Serializable]
    [DebuggerDisplay("Id={Id}, Date={Date}")]
    public class CAPOHeader
    {
        #region Constructors

        public CAPOHeader()
        {
            // Starting with an empty set lets a new header take results at once through
            // CapoResults.Add, with no null check. The public setter still lets a loader replace
            // the set with its own collection.
            CapoResults = new HashSet<CAPOResult>();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Primary key in database
        /// </summary>
        public int Id { get; set; }

        public int TrafoCheckId { get; set; }

        public Guid Guid { get; set; }

        public string DeviceSerial { get; set; }

        public string DeviceName { get; set; }

        public string Cn { get; set; }

        public string Remarks { get; set; }

        public DateTime Date { get; set; }

        public string Mode { get; set; }

        public string Setting { get; set; }

        public DateTime LastChangeTime { get; set; }

        public string OilCorrectionTable { get; set; }

        #region Navigation properties
        
        /// <summary>
        /// Navigation property for <see cref="TrafoCheck"/>
        /// </summary>
        public virtual TrafoCheck TrafoCheck { get; set; }
        
        /// <summary>
        /// Navigation property for <see cref="CAPOResult"/>
        /// </summary>
        public virtual ICollection<CAPOResult> CapoResults { get; set; }

        #endregion

        #endregion
    }
}
