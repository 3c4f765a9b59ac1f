using System;
using Peldetix.Library.CE.BaseBoards;
using Peldetix.Firmware.BaseBoards.TR;

namespace Peldetix.Firmware.BaseBoards
{
    /// <summary>
    /// Erkennt das Board, auf dem die TR-Firmware läuft (Colibri PXA270, T20, iMX6); ohne bekanntes
    /// Board (oder wenn das Board sich nicht als aktuelles bestätigt) gilt TRNullBoard.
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
                if (Peldetix.Library.CE.BaseBoards.Colibri.isColibriPXA)
                {
                    try
                    {
                        switch (Family)
                        {
                            case ColibriFamily.PXA270:
                            case ColibriFamily.PXA270_2:
                                baseb = new TRColibriPxa270M();
                                break;
                            case ColibriFamily.T20:
                                baseb = new TRColibriT20();
                                break;
                            case ColibriFamily.iMX6:
                            case ColibriFamily.iMX6_2:
                                baseb = new TRColibriiMX6();
                                break;
                        }
                    }
                    catch { }
                }
                if (baseb != null && baseb.IsActualBoard) _baseBoard = baseb;
                if (_baseBoard == null) _baseBoard = new TRNullBoard();
                Peldetix.Library.CE.BaseBoards.ActualBaseBoard.ActBaseBoard = _baseBoard;
            }
            return _baseBoard;
        }

        /// <summary>
        /// Prüfung der Board-Hardwarenummer (CheckBoardVersion der TR-Boards). Für die TR-Boards
        /// ist keine Hardwarenummer bekannt, gegen die geprüft werden könnte; jedes Board gilt.
        /// </summary>
        public static void CHeckBoardVersion()
        {
        }
    }
}
