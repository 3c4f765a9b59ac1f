/*
 * Pairs a material code with a Min and Max value and offers shared copper, aluminum and user
 * presets.
 */
namespace Peldetix.Toolbox.Database.Entities {
    using System;
    using System.Diagnostics;

    [Serializable]
    [DebuggerDisplay("Id={Id}, Code={Code}, Min={Min}, Max={Max}")]
    public class MaterialTempIndex {

        #region Constructors

        /// <summary>
        /// Lets code create an empty instance and fill in the properties afterwards.
        /// </summary>
        public MaterialTempIndex() { }

        public MaterialTempIndex(string code, float min, float max)
        {
            Code = code;
            Min = min;
            Max = max;
        }

        #endregion

        #region Properties

        public int Id { get; set; }

        /// <summary>
        /// Material code (e.g. al)
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// Maximum T/R (e.g. 225)
        /// </summary>
        public float Max { get; set; }

        /// <summary>
        /// Miniumum T/R (e.g. 225)
        /// </summary>
        public float Min { get; set; }

        #endregion

        #region Static members

        /// <summary>
        /// These presets are public, non-readonly static fields holding single shared objects, so
        /// assigning Min on CopperTempIndex changes it for every user, and the field itself can be
        /// replaced.
        /// </summary>
        public static MaterialTempIndex CopperTempIndex = new MaterialTempIndex("cu", 234.5f, 234.5f);

        public static MaterialTempIndex AluminumTempIndex = new MaterialTempIndex("al", 225, 225);

        public static MaterialTempIndex CustomTempIndex = new MaterialTempIndex("User", 225, 225);

        #endregion
    }
}
