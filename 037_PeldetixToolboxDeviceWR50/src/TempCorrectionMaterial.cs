namespace Peldetix.Toolbox.Device.WR50
{
    /// <summary>
    /// The TempCorrectionMaterial type is used to set the Data Set's Material.
    /// </summary>
    public enum TempCorrectionMaterial
    {
        /// <summary>
        /// User defined material.
        /// </summary>
        UserDefined = 0,

        /// <summary>
        /// Aluminium
        /// </summary>
        Aluminium,

        /// <summary>
        /// Copper
        /// </summary>
        Copper
    }
}
