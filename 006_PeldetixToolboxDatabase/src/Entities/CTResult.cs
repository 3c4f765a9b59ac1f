/*
 * Stores one result row of a CT run: a ResultType string plus four value and unit slots, tied to
 * one CTHeader and one SetupTap by their ids.
 */
namespace Peldetix.Toolbox.Database.Entities {
    using System;
    using System.Diagnostics;
    
    [Serializable]
    [DebuggerDisplay("Id={Id}")]
    public class CTResult {

        #region Properties

        public int Id { get; set; }

        /// <summary>
        /// <see cref="CTHeader"/> id
        /// </summary>
        public int CTHeaderId { get; set; }

        /// <summary>
        /// <see cref="SetupTap"/> id
        /// </summary>
        public int SetupTapId { get; set; }

        public string ResultType { get; set; }

        /// <summary>
        /// Value1 to Value4 are non-nullable doubles, so an unused slot still holds a number (0
        /// unless set), while its UnitN string may be null.
        /// </summary>
        public double Value1 { get; set; }

        public string Unit1 { get; set; }

        public double Value2 { get; set; }

        public string Unit2 { get; set; }

        public double Value3 { get; set; }

        public string Unit3 { get; set; }

        public double Value4 { get; set; }

        public string Unit4 { get; set; }

        public Guid Guid { get; set; }

        public DateTime LastChangeTime { get; set; }

        #region Navigation properties

        /// <summary>
        /// Navigation property for <see cref="CTHeader"/>
        /// </summary>
        public CTHeader CTHeader { get; set; }

        /// <summary>
        /// Navigation property for <see cref="SetupTap"/>
        /// </summary>
        public SetupTap SetupTap { get; set; }

        #endregion

        #endregion
    }
}
