using System;
using Peldetix.Library.CE.BaseBoards;
using Peldetix.Firmware.BaseBoards.CT1;

namespace Peldetix.Firmware.BaseBoards
{
    /// <summary>
    /// Erkennt das Board, auf dem die CT1-Firmware läuft: der CT-T1 hat ein Colibri-T20-Board;
    /// ohne erkanntes Board (oder wenn es sich nicht als aktuelles bestätigt) gilt CT1NullBoard.
    /// </summary>
    public static class ActualBoard
    {
        static IBoard _baseBoard;
        public static IBoard GetBoard
        {
            get { return _GetBoard(); }
        }
        private static IBoard _GetBoard()
        {
            if (_baseBoard == null)
            {
                IBoard baseb = null;
                if (ColibriT20.isCpuT20)
                {
                    try
                    {
                        baseb = new CT1ColibriT20();
                    }
                    catch { }
                }
                if (baseb != null && baseb.IsActualBoard) _baseBoard = baseb;
                if (_baseBoard == null) _baseBoard = new CT1NullBoard();
                Peldetix.Library.CE.BaseBoards.ActualBaseBoard.ActBaseBoard = _baseBoard;
            }
            return _baseBoard;
        }

        /// <summary>
        /// Prüfung der Board-Hardwarenummer (CheckBoardVersion des T20-Boards). Für den CT-T1 ist
        /// keine Hardwarenummer bekannt, gegen die geprüft werden könnte; jedes T20-Board gilt.
        /// </summary>
        public static void CHeckBoardVersion()
        {
        }
    }
}
