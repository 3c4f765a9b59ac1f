/*
 * Exposes a WRResult entity with its SetupTap and winding system text.
 */
namespace Peldetix.Toolbox.Library.Data
{
    using Peldetix.Toolbox.Database.Entities;

    internal interface IWrResultCalculated
    {
        WRResult Result { get; }

        SetupTap Tap { get; }

        string WS { get; }
    }
}
