namespace Peldetix.Toolbox.RemoteApp {
    /// <summary>
    /// UserDefined is 0, so it is the default value.
    /// </summary>
    public enum TempCorrectionMaterial
    {
        UserDefined,
        Aluminium,
        Copper
    }
}
