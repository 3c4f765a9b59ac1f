/*
 * Keeps the selected tap position of each winding system's tap changer in one of four shared
 * static instances, indexed by the WS value. Load fills the tap list from the transformer's
 * winding system, or empties it for WS.No or on any failure. IncDec and Set move Val within
 * Min..Max and raise the static OnTapChange with the winding system and the new position.
 * DirectionUp remembers the stepping direction, and IncDec reverses it on reaching either end of
 * the list.
 */
using System;
using Peldetix.DataAdapter;
using TrafoProfilStructure = Peldetix.DataAdapter.TrafoProfilStructure;
using Peldetix.Library.CE;
using Peldetix.Library.CE.Mathematics;

namespace Peldetix.Firmware.WR50.Controls
{
	public class Tapchanger
	{
		#region Ereignishandling


		public delegate void delOnTapChange(Peldetix.DataAdapter.DataAdapter.WS WS, int TapPos);
		public static delOnTapChange OnTapChange;

		#endregion

		/// <summary>
		/// Slot i holds the instance whose WS is (WS)i, for i = 0 to 3.
		/// </summary>
		public static Tapchanger[] AllTapChangerPos;

        public	Peldetix.DataAdapter.DataAdapter.WS WS;
        
		public int Min, Max, Val;

		public  TrafoProfilStructure.SetupTapsRow[] Taps;
		bool _DirectionUp;

		#region constructor


		/// <summary>
		/// Init runs before WS is assigned and before TapChanged is subscribed, so its IncDec(0)
		/// raises no event during static setup.
		/// </summary>
		static Tapchanger()
		{
			AllTapChangerPos = new Tapchanger[4];
			for (int i = 0; i < 4; i++)
			{
				AllTapChangerPos[i] = new Tapchanger();
				AllTapChangerPos[i].Init();
				AllTapChangerPos[i].WS = (Peldetix.DataAdapter.DataAdapter.WS)i;
			}
			OnTapChange += new delOnTapChange(TapChanged);

		}
		private Tapchanger() { }


		#endregion

		/// <summary>
		/// Changing the direction moves Val one step without raising OnTapChange, and not past
		/// either end. For example, with Val 3 and five taps, setting DirectionUp to false gives
		/// Val 4.
		/// </summary>
		public bool DirectionUp
		{
			get
			{
				return _DirectionUp;
			}
			set
			{
				if (_DirectionUp != value)
				{
					_DirectionUp = value;
					if (!_DirectionUp && !isLast) Val++;
					if (_DirectionUp && !isFirst) Val--;
				}
			}
		}

		public void Set(int N)
		{
			Val = N;
			IncDec(0);
		}

		/// <summary>
		/// An Inc of 0 always raises OnTapChange with the current value. A non-zero Inc raises it
		/// only when Val actually changes.
		/// </summary>
		public void IncDec(int Inc)
		{

			int v = Misc.LimitNumber(Val + Inc, Min, Max);
			if (v != Val || Inc == 0)
			{
				Val = v;

				if (OnTapChange != null) OnTapChange(WS, Val);
			}
			// Reaching the last tap turns the direction down, and reaching the first tap turns it
			// up, so stepping reverses at the ends.
			if (isLast && DirectionUp) _DirectionUp = false;
			if (isFirst && !DirectionUp) _DirectionUp = true;

		}

		/// <summary>
		/// Callers must make sure Taps is non-empty, because after Init, Taps[0] is outside the
		/// zero-length list.
		/// </summary>
		public TrafoProfilStructure.SetupTapsRow Get
		{
			get { return Taps[Val]; }
		}
		public TrafoProfilStructure.SetupTapsRow GetNext
		{
			get
			{
				if (Val < Taps.Length - 1)
				{
					return Taps[Val + 1];
				}
				else return null;
			}
		}
		public TrafoProfilStructure.SetupTapsRow GetPrev
		{
			get
			{
				if (Val > 0)
				{
					return Taps[Val - 1];
				}
				else return null;
			}
		}

		/// <summary>
		/// With an empty list, isLast is false (0 is not -1) while isFirst is true.
		/// </summary>
		public bool isLast { get { return Val == Taps.Length - 1; } }
		public bool isPreLast { get { return Val >= Taps.Length - 2; } }
		public bool isFirst { get { return Val == 0; } }
		public bool isSecond { get { return Val <= 1; } }

		public void Load(Transformer ActualTrafo)
		{
			// The first slot (index 0, no winding system: channel not assigned) always gets an
			// empty tap list. Slot 1 is WS1, which the profile-less measurement uses for every
			// channel and whose tap Main stores with each result.
			if (WS == Peldetix.DataAdapter.DataAdapter.WS.No) //1st ws doesn't need tap info.
			{
				Init();
				return;
			}

			try
			{
				TrafoProfilStructure.WindingSystemRow NewWs = ActualTrafo.GetWindingSystem(WS);

				Taps = ActualTrafo.GetTaps(NewWs);

				Min = 0;
				// Math.Max keeps Max at 0 rather than -1 when the winding system has no taps.
				Max = Math.Max(0, Taps.Length - 1);
				IncDec(0);
			
			}
			catch
			{
				Init();
			}
		}

		private void Init()
		{
			Taps = new TrafoProfilStructure.SetupTapsRow[0];

			Min = 0;
			Max = 0;
			IncDec(0);
		}

		/// <summary>
		/// Subscribed in the static constructor, so OnTapChange is never null once the class is
		/// initialised.
		/// </summary>
		static void TapChanged(Peldetix.DataAdapter.DataAdapter.WS Ws, int TapPos)
		{
			//TapChange Ereignishandling
		}
	}
}
