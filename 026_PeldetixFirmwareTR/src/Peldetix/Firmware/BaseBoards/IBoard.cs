/*
 * Extends the base board contract with flash control, two read-only inputs, SIPS loading, shutdown
 * and the loader, configuration, measurement and archive paths.
 */
namespace Peldetix.Firmware.BaseBoards
{
    public interface IBoard:Peldetix.Library.CE.BaseBoards.IBaseBoard
    {
        void SetFlash(bool flashOn);
        bool Input1
        {
            get;
        }
        bool Input2
        {
            get;
        }
        void LoadSIPS();
        void ShutDown();
        string PathLoader { get; }
        string PathConfig { get; }
        string PathMeasurement { get; }
        string PathArchiveRoot { get; }
        string PathArchive { get; }
    }
}
