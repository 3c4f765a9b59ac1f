/*
 * Orders and groups result rows by winding system, channel, tap, phase and connection caption.
 * Every sort method works through Extract_2P, which moves rows matching a predicate out of a
 * working list. Each pass therefore shrinks that list, and a row lands in the first group whose
 * filter it meets. Rows that no filter caught stay in the working list and are appended last,
 * either as rows or as one final group. The comparison methods order rows inside a group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static Peldetix.DataAdapter.TrafoProfilStructure;

namespace Peldetix.Firmware.WR.MeasurementData
{
	public class SortWR
	{
		/// <summary>
		/// Predicate shape taken by Extract_2P; the Select methods below fit it with different
		/// parameter types.
		/// </summary>
		public delegate bool delSelect2P<T1, T2>(WRResultsRow row, T1 t1, T2 t2);
		public delegate bool delSelect1P<T1>(WRResultsRow row, T1 t1);
		#region comparison
		/// <summary>
		/// Puts the oldest header first; the _Desc variant swaps the arguments to put the newest
		/// first.
		/// </summary>
		public static int ComparisonWrHeader_Time(WRHeaderRow x, WRHeaderRow y)
		{
			return DateTime.Compare(x.Date, y.Date);
		}
		public static int ComparisonWrHeader_Time_Desc(WRHeaderRow x, WRHeaderRow y)
		{
			return DateTime.Compare(y.Date, x.Date);
		}
		public static int ComparisonWrResult_HeaderdateTimeRel(WRResultsRow x, WRResultsRow y)
		{
			// Orders by HeaderId, compared as a date, and only on equal HeaderId by TimeRel as a
			// culture-aware string comparison.
			int i = DateTime.Compare(x.HeaderId, y.HeaderId);
			if (i == 0)
			{
				i = String.Compare(x.TimeRel, y.TimeRel);
			}
			return i;
		}
		public static int Comparison_TapCaption(WRResultsRow x, WRResultsRow y)
		{
			// Tap id ascending, then Connect; e.g. tap 2 'A' comes before tap 3 'A', and tap 3 'A'
			// before tap 3 'B'.
			if (x.SetupTapId == y.SetupTapId)
			{
				return String.Compare(x.Connect, y.Connect);
			}
			else if (x.SetupTapId < y.SetupTapId)
			{
				return -1;
			}
			else
			{
				return 1;
			}
		}
		public static int Comparison_TapCaptionTime(WRResultsRow x, WRResultsRow y)
		{
			// Same as Comparison_TapCaption, but breaks a tie on Connect by TimeRel.
			if (x.SetupTapId == y.SetupTapId)
			{
				int i = String.Compare(x.Connect, y.Connect);
				if (i == 0)
				{
					return String.Compare(x.TimeRel, y.TimeRel);
				}
				else
				{
					return i;
				}
			}
			else if (x.SetupTapId < y.SetupTapId)
			{
				return -1;
			}
			else
			{
				return 1;
			}
		}
		#endregion
		#region select
		public static bool SelectWsCh(WRResultsRow row, short ws, int ch)
		{
			// Each WS predicate reads the winding system through the row's linked tap row, so rows
			// need those relations set.
			return row.SetupTapsRow.WindingSystemRow.WS == ws && row.Ch == ch;
		}
		public static bool SelectWsTapId(WRResultsRow row, short ws, int TapId)
		{
			return row.SetupTapsRow.WindingSystemRow.WS == ws && row.SetupTapId == TapId;
		}
		public static bool SelectWsPh(WRResultsRow row, short ws, string Ph)
		{
			return row.SetupTapsRow.WindingSystemRow.WS == ws && row.Phase == Ph;
		}
		public static bool SelectWsCap(WRResultsRow row, short ws, string caption)
		{
			return row.SetupTapsRow.WindingSystemRow.WS == ws && row.Connect == caption;
		}
		/// <summary>
		/// dummy is ignored; it only lets this method fit delSelect2P&lt;int, int&gt;.
		/// </summary>
		public static bool SelectTapId(WRResultsRow row, int TapId, int dummy)
		{
			return row.SetupTapId == TapId;
		}
		#endregion
		/// <summary>
		/// Splits inList in place: matches are appended to OutListSel and the rest are written back
		/// into inList. Both lists keep the input order, so any sort that follows decides the final
		/// order.
		/// </summary>
		public static void Extract_2P<T1, T2>(List<WRResultsRow> inList, T1 p1, T2 p2, List<WRResultsRow> OutListSel, delSelect2P<T1, T2> SelDel)
		{
			List<WRResultsRow> tempList = new List<WRResultsRow>(inList.Count);
			foreach (WRResultsRow row in inList)
			{
				if (SelDel(row, p1, p2))
				{
					OutListSel.Add(row);
				}
				else
				{
					tempList.Add(row);
				}
			}
			inList.Clear();
			inList.AddRange(tempList);
		}
		public static List<List<WRResultsRow>> Sort_WSCh_Split(WRResultsRow[] inList)
		{
			// Copying first leaves the caller's array unchanged, since the list overload empties
			// its argument.
			List<WRResultsRow> WRResults = new List<WRResultsRow>(inList);
			return Sort_WSCh_Split(WRResults);
		}
		public static List<List<WRResultsRow>> Sort_WSCh_Split(List<WRResultsRow> inList)
		{
			int iCount = inList.Count;
			List<WRResultsRow> tempList = null;
			delSelect2P<short, int> SelDel = SelectWsCh;
			List<List<WRResultsRow>> outList = new List<List<WRResultsRow>>();

			// Nine passes, ws 1 to 3 and ch 1 to 3; each non-empty match becomes its own sublist,
			// ordered by ws first and then ch.
			for (short ws = 1; ws <= 3; ws++)
			{
               for (int ch = 1; ch < 4; ch++)
               {
                  tempList = new List<WRResultsRow>();
                  Extract_2P(inList, ws, ch, tempList, SelDel);
                  if (tempList.Count > 0)
                  {
                     outList.Add(tempList);
                  }
               }

			}
			// The leftover group is the caller's own list object, not a copy.
			if (inList.Count != 0)
			{
				outList.Add(inList);
			}
			return outList;
		}
		/// <summary>
		/// Sortiert das übergebe Array nach Wicklungssystem und Kanal
		/// 
		/// es wird eine neue List<WRResultsRow> zurückgegeben.
		/// </summary>
		/// <param name="inList"></param>
		/// <returns></returns>
		public static List<WRResultsRow> Sort_WSCh(WRResultsRow[] inList)
		{
			return Sort_WSCh(new List<WRResultsRow>(inList));
		}
		public static List<WRResultsRow> Sort_WSCh(List<WRResultsRow> inList)
		{
			int iCount = inList.Count;
			delSelect2P<short, int> SelWsChNr = SelectWsCh;
			List<WRResultsRow> outList = new List<WRResultsRow>();
			// Rows keep their input order within a ws/ch block; e.g. input (2,1),(1,3),(1,1) comes
			// out as (1,1),(1,3),(2,1).
			for (short ws = 1; ws <= 3; ws++)
			{
               for (int ch = 1; ch < 4; ch++)
               {
                  Extract_2P(inList, ws, ch, outList, SelWsChNr);
               }
			}
			if (inList.Count != 0)
			{
				/// Die übrigen anhängen.
				outList.AddRange(inList);
			}
			return outList;
		}
		/// <summary>
		/// Sortiert das übergebe Array nach Wicklungssystem, Tap und Widerstand
		/// 
		/// es wird eine neue List<WRResultsRow> zurückgegeben.
		/// </summary>
		/// <param name="inList"></param>
		/// <returns></returns>
		public static List<WRResultsRow> Sort_WS_Tap_Cap(List<WRResultsRow> inList)
		{
			int WinSysCount = inList.Count;
			// Empty input returns the same list, since there is no first row from which to reach
			// the tap table.
			if (WinSysCount == 0)
			{
				return inList;
			}
			delSelect2P<short, int> SelWsTapId = SelectWsTapId;
			List<WRResultsRow> Extract = new List<WRResultsRow>(WinSysCount);
			List<WRResultsRow> outList = new List<WRResultsRow>(WinSysCount);
			// Visits taps in the row order of the first row's tap table; each tap's rows are then
			// sorted by Connect and TimeRel.
			foreach (SetupTapsRow r in inList[0].SetupTapsRow.Table.Rows)
			{
				Extract_2P(inList, r.WindingSystemRow.WS, r.SetupTapsId, Extract, SelWsTapId);
				Extract.Sort(Comparison_TapCaptionTime);
				outList.AddRange(Extract);
				// Extract is reused for every tap, so it must be emptied once its rows are copied
				// out.
				Extract.Clear();
			}
			if (inList.Count != 0)
			{
				// Die übrigen anhängen.
				outList.AddRange(inList);
			}
			return outList;
		}
		/// <summary>
		/// Sortiert das übergebe Array nach Wicklungssystem, Phase und Taps(Gruppe)
		/// und trennt danach in einzelne List<WRResultsRow> auf.
		/// 
		/// es wird eine neue List<List<WRResultsRow> > zurückgegeben.
		/// </summary>
		/// <param name="inList"></param>
		/// <returns></returns>
		public static List<List<WRResultsRow>> Sort_WS_Ph_Tap_split(List<WRResultsRow> inList)
		{
			int iCount = inList.Count;
			List<List<WRResultsRow>> outList = new List<List<WRResultsRow>>();
			if (iCount == 0)
			{
				return outList;
			}
			delSelect2P<short, string> SelWsPh = SelectWsPh;
			delSelect2P<short, string> SelWsTapCap = SelectWsCap;
			for (short ws = 1; ws <= 3; ws++)
			{
				// Rows of this ws with phase a to f form one sublist per phase, ordered by tap and
				// then Connect.
				foreach (string Ph in new string[] { "a", "b", "c", "d", "e", "f" })
				{
					List<WRResultsRow> tempList = new List<WRResultsRow>();
					Extract_2P(inList, ws, Ph, tempList, SelWsPh);
					if (tempList.Count != 0)
					{
						tempList.Sort(Comparison_TapCaption);
						outList.Add(tempList);
					}
				}
				List<String> capList = new List<string>();
				// Captions are gathered from every row left after the phase passes, whatever its
				// ws.
				foreach (WRResultsRow row in inList)
				{
					if (!capList.Contains(row.Connect))
					{
						capList.Add(row.Connect);
					}
				}
				capList.Sort(StringComparer.OrdinalIgnoreCase);
				// The captions are distinct, so this last sort fixes a full ordinal order, e.g.
				// 'B' before 'a'.
				capList.Sort(string.CompareOrdinal);
				foreach(string Cap in capList)
				{
					List<WRResultsRow> tempList = new List<WRResultsRow>();
					// Remaining rows of this ws with this caption form one sublist, ordered by
					// HeaderId and then TimeRel.
					Extract_2P(inList, ws, Cap, tempList, SelWsTapCap);
					if (tempList.Count != 0)
					{
						tempList.Sort(ComparisonWrResult_HeaderdateTimeRel);
						outList.Add(tempList);
					}
				}
			}
			if (inList.Count != 0)
			{
				// Unlike Sort_WSCh_Split, this copies the leftovers into a new list.
				outList.Add(new List<WRResultsRow>(inList));
			}
			return outList;
		}
	}
}
