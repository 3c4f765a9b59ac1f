namespace Peldetix.Toolbox.Library
{
    /// <summary>
    /// Product languages by their Windows language code (the "ProductLanguage" setting).
    /// </summary>
    public enum Language
    {
        German = 1031,
        English = 1033
    }
}
