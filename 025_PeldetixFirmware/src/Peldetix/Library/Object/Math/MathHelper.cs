namespace Peldetix.Library.Object.Math
{
    /// <summary>
    /// Zeichen der Einheiten für Tabellenköpfe (USB-Druck: "Temp °C").
    /// </summary>
    public static class MathHelper
    {
        public const string sDegree = "\u00B0";
    }
}
