namespace Peldetix.Library.CE.Forms
{
    /// <summary>
    /// Eintrag von FormSelector; angezeigt wird ToString().
    /// </summary>
    public interface IFormSelector
    {
    }
}
