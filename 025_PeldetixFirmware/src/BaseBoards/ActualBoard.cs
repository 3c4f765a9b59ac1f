using System;
using Peldetix.Library.CE.BaseBoards;
using Peldetix.Firmware.BaseBoards.CTD;

namespace Peldetix.Firmware.BaseBoards
{
    /// <summary>
    /// Erkennt das Board, auf dem die Capo-Firmware läuft: Colibri T20 (CTDColibriT20) oder das
    /// iMX6-Modul (CTDColibriT20iMX6); ohne erkanntes Board (oder wenn es sich nicht als aktuelles
    /// bestätigt) gilt CTDNullBoard.
    /// </summary>
    public static class ActualBoard
    {
        static IBoard _baseBoard;
        public static IBoard GetBoard
        {
            get { return _GetBoard(); }
        }
        public static ColibriFamily Family
        {
            get { return Peldetix.Library.CE.BaseBoards.Colibri.GetKernelInfo.Family; }
        }
        private static IBoard _GetBoard()
        {
            if (_baseBoard == null)
            {
                IBoard baseb = null;
                try
                {
                    switch (Family)
                    {
                        case ColibriFamily.T20:
                        case ColibriFamily.TdxLib_T20:
                        case ColibriFamily.PelderiaCtdT20:
                            baseb = new CTDColibriT20();
                            break;
                        case ColibriFamily.iMX6:
                        case ColibriFamily.iMX6_2:
                        case ColibriFamily.TdxLib_iMX6:
                            baseb = new CTDColibriT20iMX6();
                            break;
                    }
                }
                catch { }
                if (baseb != null && baseb.IsActualBoard) _baseBoard = baseb;
                if (_baseBoard == null) _baseBoard = new CTDNullBoard();
                Peldetix.Library.CE.BaseBoards.ActualBaseBoard.ActBaseBoard = _baseBoard;
            }
            return _baseBoard;
        }

        /// <summary>
        /// Prüfung der Board-Hardwarenummer (CheckBoardVersion der Colibri-Boards). Für die Capo ist
        /// keine Hardwarenummer bekannt, gegen die geprüft werden könnte; jedes Board gilt.
        /// </summary>
        public static void CHeckBoardVersion()
        {
        }
    }
}
