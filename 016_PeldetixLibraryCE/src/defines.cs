namespace Peldetix.Library.CE
{
    /// <summary>
    /// Bau-Varianten der Bibliothek. Ein Aufruf von WRxx() im Programm bestätigt beim Übersetzen,
    /// dass es mit der WRxx-Variante gebaut wird; diese Bibliothek enthält alle Varianten, der
    /// Aufruf tut nichts.
    /// </summary>
    public static class defines
    {
        public static void WRxx() { }

        public static void CF20() { }

        public const bool DEBUG = false;
    }
}
