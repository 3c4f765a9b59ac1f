/*
 * Selects the board object for the running hardware by its detected module family, caches it, and
 * publishes it to the library's shared base-board holder. The version check reads that cached
 * board, so GetBoard must be read before CHeckBoardVersion is called.
 */
using System;
using System.Windows.Forms;
using Peldetix.Library.CE.BaseBoards;
using Peldetix.Firmware.BaseBoards.WR;
using Microsoft.WindowsCE.Forms;
namespace Peldetix.Firmware.BaseBoards {
	public static class ActualBoard {
		static IBoard _baseBoard;
		public static IBoard GetBoard {
			get { return _GetBoard(); }
		}
		public static ColibriFamily Family {
			get { return Peldetix.Library.CE.BaseBoards.Colibri.GetKernelInfo.Family; }
		}
		private static IBoard _GetBoard() {
			
			// The board is built once; later reads return the cached instance.
			if(_baseBoard == null) {
				IBoard baseb = null;
				if(Peldetix.Library.CE.BaseBoards.Colibri.isColibriPXA) {
					try {
						switch(Family) {
							case ColibriFamily.PXA270:
								case ColibriFamily.PXA270_2:
								// The catch below swallows this, so PXA270 modules end up with the
								// null board.
								throw new NotImplementedException("PXA270 not implemented");
							case ColibriFamily.T20:
								baseb = new WRColibriT20();
								break;
							case ColibriFamily.iMX6:
								case ColibriFamily.iMX6_2:
								baseb = new WRColibriiMX6();
								break;
						}
					} catch {}
				}
				  else if(Peldetix.Library.CE.BaseBoards.NetDCU8.isNetDCU8) {
					try {
						baseb = new WRNetDcu8();
					} catch {}
				}
				// A candidate that does not confirm IsActualBoard is discarded, leaving the
				// null-board fallback.
				if(baseb != null && baseb.IsActualBoard) _baseBoard = baseb;
				if(_baseBoard == null) _baseBoard = new WRNullBoard();
				Peldetix.Library.CE.BaseBoards.ActualBaseBoard.ActBaseBoard = _baseBoard;
			}
			return _baseBoard;
		}
		 public static void CHeckBoardVersion() {
			Version vers = _baseBoard.GetBaseBoardInfo.Vers;
			// Any other major version prompts the user; only Abort throws, while Retry and Ignore
			// both return.
			if(vers.Major != 10184 && vers.Major != 10192) {
				if(DialogResult.Abort == MessageBox.Show("This Firmware is not made for this Hardware", "Fatal Error", MessageBoxButtons.AbortRetryIgnore, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1)) {
					throw new NotImplementedException("This Firmware is not made for this Hardware");
				}
			}
		}
		
	}
}
