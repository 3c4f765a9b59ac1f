/*
 * Holds one named set of HRT options, time-selection bounds and a temperature value, belonging to
 * one WRHeader.
 */
namespace Peldetix.Toolbox.Database.Entities {
    using System;
    
    [Serializable]
    public class HRTSettings
    {

        #region Properties

        public int Id { get; set; }

        public string Caption { get; set; }

        public double FromTimeSelection { get; set; }

        public bool HRT { get; set; }

        public string HRTType { get; set; }

        public float Rnom { get; set; }

        public bool Temp { get; set; }

        public float TempValue { get; set; }

        public double ToTimeSelection { get; set; }

        public string Type { get; set; }

        public bool Summary { get; set; }

        #region Navigation properties

        /// <summary>
        /// WrHeaderConfiguration makes this link required through WRHeaderId with cascade delete,
        /// so these rows are removed when their header is deleted.
        /// </summary>
        public virtual WRHeader WRHeader { get; set; }

        /// <summary>
        /// WR header ID
        /// </summary>
        public int WRHeaderId { get; set; }

        #endregion

        #endregion
    }
}
