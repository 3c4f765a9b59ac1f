/*
 * Tells whether terminal names are rebuilt for export or for import.
 */
namespace Peldetix.Toolbox.Library.Data
{
    internal enum TerminalNameRebuildMode
    {
        Export,
        Import
    }
}
