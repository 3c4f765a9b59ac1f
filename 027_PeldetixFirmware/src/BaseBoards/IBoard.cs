/*
 * Declares the board contract that firmware code reaches through IBoard. It adds digital I/O and
 * flash control, two input states, storage paths and start-up checks to IBaseBoard.
 */
using System.Xml.Serialization;

using Peldetix.Library.CE.BaseBoards;

namespace Peldetix.Firmware.BaseBoards
{
    public interface IBoard : IBaseBoard
    {
        /// <summary>
        /// bMissingConfig is passed by reference, so an implementation can set the caller's flag
        /// directly.
        /// </summary>
        void SetDIO(ref bool bMissingConfig);
        void SetFlash(bool flashOn);

        bool Input1
        {
            get;
        }

        bool Input2
        {
            get;
        }

        string PathConfig { get; }
        string PathUpdate { get; }
        string PathLoader { get; }
        string PathArchive { get; }
        string PathMeasurement { get; }

        void LoadSIPS();
        void SetExt2(bool On);
        void DoAppSysCheck(ref bool bMissingConfig);
    }
}
