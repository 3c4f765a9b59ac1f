namespace Peldetix.Library.CE.Drivers
{
    /// <summary>
    /// Waagrechte Ausrichtung eines Textes beim Drucken (Tabellenzellen, Fusszeilen). Die weiteren
    /// Namen sind die Namen, unter denen die Firmwares dieselben Werte verwenden.
    /// </summary>
    public enum TextHorAlign
    {
        hLeft = 0,
        hCenter = 1,
        hRight = 2,

        Left = hLeft,
        left = hLeft,
        thaLeft = hLeft,
        Center = hCenter,
        center = hCenter,
        Centered = hCenter,
        thaCenter = hCenter,
        Right = hRight,
        right = hRight,
        thaRight = hRight,
    }

    /// <summary>
    /// Senkrechte Ausrichtung eines Textes beim Drucken.
    /// </summary>
    public enum TextVertAlign
    {
        vTop = 0,
        vCenter = 1,
        vBottom = 2,

        Top = vTop,
        tvaTop = vTop,
        Center = vCenter,
        Bottom = vBottom,
    }
}
