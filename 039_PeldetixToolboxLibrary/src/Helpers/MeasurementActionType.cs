/*
 * Lists actions on measurements: remove, complete removal, load and reload.
 */
namespace Peldetix.Toolbox.Library.Helpers
{
    public enum MeasurementActionType
    {
        Remove,
        RemoveComplete,
        Load,
        Reload
    }
}
