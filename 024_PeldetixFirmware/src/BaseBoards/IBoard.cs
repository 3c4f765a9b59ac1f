/*
 * Board contract that extends IBaseBoard with a flash switch, two readable inputs, SIPS loading,
 * shutdown, and the file-system paths for loader, config, measurements and archive.
 */
using Peldetix.Library.CE.BaseBoards;

namespace Peldetix.Firmware.BaseBoards
{
    public interface IBoard : IBaseBoard
    {
        void SetFlash(bool flashOn);
        bool Input1 { get; }
        bool Input2 { get; }

        void LoadSIPS();

        void ShutDown();
        string PathLoader { get; }
        string PathConfig { get; }
        string PathMeasurement { get; }
        string PathArchiveRoot { get; }
        string PathArchive { get; }
    }
}
