/*
 * Lists the ways to copy a profile: clone, into a template, or from one.
 */
namespace Peldetix.Toolbox.Library.Data
{
    public enum ProfileCopyMode
    {
        Clone,
        ExtractTemplate,
        ExtractFromTemplate
    }
}
