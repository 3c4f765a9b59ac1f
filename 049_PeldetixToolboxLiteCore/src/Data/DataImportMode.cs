/*
 * Three modes: none, import, or synchronize.
 */
namespace Peldetix.Toolbox.Lite.Core.Data
{
	internal enum DataImportMode
	{
		None,
		Import,
		Synchronize
	}
}
