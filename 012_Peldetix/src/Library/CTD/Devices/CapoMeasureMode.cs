/*
 * Describes one measuring mode (continuous, single or interval) with its measuring and averaging
 * times, turns those times into sample counts at one per 1000 ms, and builds the caption and the
 * result request text. The preset instances are built at type load, and every construction runs
 * UpdateSettings, which resets the static ActualInCurrent shared by all instances. During a
 * measurement SetDynamicAverageSize sorts each result's current into a level and widens the
 * averaging count for small currents; GetResultCmd and Measureflags then read that state.
 */
using System;
using Peldetix.Library.CE.Misc;
using Peldetix.Library.CTD.DeviceControl;
using Peldetix.Library.SerialDriver;

namespace Peldetix.Library.CTD.Devices 
{
	public class CapoMeasureMode : CapoCommand, ICaption
	{
		/// <summary>
		/// Values are character codes; RCW and RampUp reuse the numbers of Single and Cont.
		/// </summary>
		public enum eMeasMode : int
		{
			INIT = 0,
			Cont = 'C',
			Single = 'S',
			Intervall ='I',
			// Namen der Firmware: Abgleich-Messung (fester Ablauf) und Hochlauf (laufend)
			RCW = Single, RampUp = Cont
		}
		/// <summary>
		/// The numeric value is written into GetResultCmd; both aliases share 0 with AvgTime0s5.
		/// </summary>
		public enum eAvgTime : int
		{
			AvgTime0s5=0,
			AvgTime1s=1,
			AvgTime2s=2,
			AvgTime4s=4,
			AvgTime5s=5,
			AvgTime8s=8,
			// Namen der Firmware fuer die kuerzeste Mittelung der Platine
			f40ms = AvgTime0s5, t0_02s = AvgTime0s5
		}
		public enum eInCurrent : int
		{
			init = 0,
			normal = 1,
			med = 2,
			low = 3,
			extralow = 4
		}
		private const int SAMPLE_TIME = 1000; //[ms]
		public const int AVERAGE_TIME_SHORT = 2000; 
		public const int AVERAGE_TIME_NORMAL = 4000; 
		public const int AVERAGE_TIME_LONG = 8000; 

		/// <summary>
		/// One level for all instances, reset to init by every UpdateSettings.
		/// </summary>
		public static eInCurrent ActualInCurrent { get; set; }
		private static IDevice _Device;
		private static IDevice Device 
		{
			get 
			{
				if (_Device == null)
				{
					_Device = DeviceControlDev.GetInstance().Device.CapoDevice;
				}
				return _Device;
			}
		}

		public readonly static CapoMeasureMode ContShort = new CapoMeasureMode (eMeasMode.Cont, 15000, AVERAGE_TIME_SHORT, eAvgTime.AvgTime1s, CapoTPFilter.TP_No);
		public readonly static CapoMeasureMode ContNormal = new CapoMeasureMode (eMeasMode.Cont, 15000, AVERAGE_TIME_NORMAL, eAvgTime.AvgTime1s, CapoTPFilter.TP_No);
		public readonly static CapoMeasureMode ContLong = new CapoMeasureMode (eMeasMode.Cont, 15000, AVERAGE_TIME_LONG, eAvgTime.AvgTime1s, CapoTPFilter.TP5_0Hz8);
		/// <summary>
		/// Continuous with no time given, so MeasTime_ms becomes int.MaxValue; the caption is then
		/// overwritten with "Next".
		/// </summary>
		public readonly static CapoMeasureMode GoNext = new CapoMeasureMode (eMeasMode.Cont, true);

		public readonly static CapoMeasureMode SingleShort = new CapoMeasureMode (eMeasMode.Single, AVERAGE_TIME_SHORT, AVERAGE_TIME_SHORT, eAvgTime.AvgTime1s, CapoTPFilter.TP_No);
		public readonly static CapoMeasureMode SingleNormal = new CapoMeasureMode (eMeasMode.Single, AVERAGE_TIME_NORMAL, AVERAGE_TIME_NORMAL, eAvgTime.AvgTime1s, CapoTPFilter.TP_No);
		public readonly static CapoMeasureMode SingleLong = new CapoMeasureMode (eMeasMode.Single, AVERAGE_TIME_LONG, AVERAGE_TIME_LONG, eAvgTime.AvgTime1s, CapoTPFilter.TP5_0Hz8);
		public readonly static CapoMeasureMode SingleNormalAutoStore = new CapoMeasureMode (eMeasMode.Single, AVERAGE_TIME_NORMAL, AVERAGE_TIME_NORMAL, eAvgTime.AvgTime1s, CapoTPFilter.TP_No) {AutoStore = true};
		public readonly static CapoMeasureMode SingleNormalNoAutoStore = new CapoMeasureMode (eMeasMode.Single, AVERAGE_TIME_NORMAL, AVERAGE_TIME_NORMAL, eAvgTime.AvgTime1s, CapoTPFilter.TP_No) {AutoStore = false};
		public  bool AutoStore;
		public string HeaderRow_Mode;
		public string HeaderRow_Settings;
		public CapoSweepMode.eCapoSweepMode SweepMode;

		//-------------------------------------
		// CapoMeasume
		public int MeasTime_ms { get; private set; }
		public int AverageTime_ms { get; private set;}
		public eMeasMode Mode
		{
			get { return _Mode; }
			private set { _Mode = value; }
		}
		private eMeasMode _Mode;
		public eAvgTime MainAvgTime
		{
			get { return _MainAvgTime; }
			private set { _MainAvgTime=value;}
		}
		eAvgTime _MainAvgTime = eAvgTime.AvgTime1s;
		private int _meas_cnt;
		private int _avg_cnt;
		private int _meas_add_cnt;
		private int _avg_add_cnt;
		/// <summary>
		/// Example for ContNormal: 15000/1000 = 15 and 4000/1000 = 4, so Meas_cnt = max(15, 4 + 0)
		/// + 2 = 17 and Avg_cnt = 4; the max keeps Meas_cnt at least two above Avg_cnt.
		/// </summary>
		public  int Meas_cnt { get { return (Math.Max(_meas_cnt, _avg_cnt + _avg_add_cnt)) + _meas_add_cnt;}}
		public  int Avg_cnt { get { return _avg_cnt + _avg_add_cnt; } }

		/// <summary>
		/// Scales res.In by 0.001 and sorts the magnitude: below 2e-6 extralow, below 1e-5 low,
		/// below 9e-5 med, else normal; e.g. res.In = 0.05 gives 5e-5, so med and 2 extra samples.
		/// </summary>
		public  void SetDynamicAverageSize (GotResultEventArgs res, Action<int> InQualChangedAction)
		{
			float fabs = Math.Abs(res.In * 0.001F);
			eInCurrent inCurrent = eInCurrent.normal;
			if (fabs < 0.000002)
			{
				inCurrent = eInCurrent.extralow;
			}
			else if (fabs < 0.00001)
			{
				inCurrent = eInCurrent.low;
			}
			else if (fabs < 0.00009)
			{
				inCurrent = eInCurrent.med;
			}
			if (inCurrent == eInCurrent.extralow && Device.MoreAverage == 0)
			{// für kleine Kurrente immer mindestens 1s akkumulieren.
				inCurrent = eInCurrent.low;
			}
			// Only a level change acts; UpdateSettings leaves ActualInCurrent at init, which no
			// classification yields, so the first call after construction always reaches the
			// callback.
			if (inCurrent != ActualInCurrent)
			{
				ActualInCurrent = inCurrent;
				Device.FormatPF.ReducedResolution = Device.FormatTand_TandPercent.ReducedResolution = (inCurrent == eInCurrent.extralow);
				switch (inCurrent)
				{
				case eInCurrent.extralow:
					_avg_add_cnt = 16;
					break;
				case eInCurrent.low:
					_avg_add_cnt = 4;
					break;
				case eInCurrent.med:
					_avg_add_cnt = 2;
					break;
				case eInCurrent.normal:
					_avg_add_cnt = 0;
					break;
				default:
					_avg_add_cnt = 2;
					break;
				}
				// Reports the new Avg_cnt, e.g. 4 + 16 = 20 at extralow with a 4000 ms window.
				InQualChangedAction(Avg_cnt);
			}
		}

		//-------------------------------------
		// main TP & AvgTime
		public string GetResultCmd
		{
			get 
			{
				// At extralow TP5_0Hz8 replaces AddMainTPFilter; the text is the filter's Cmd, a
				// space and the numeric MainAvgTime, so 1 for AvgTime1s.
				if (ActualInCurrent == eInCurrent.extralow)
				{
					return string.Format("{0} {1}", CapoTPFilter.TP5_0Hz8.Cmd, (int)MainAvgTime);
				}
				return string.Format("{0} {1}", AddMainTPFilter.Cmd, (int)MainAvgTime);
			}
		}

		private CapoTPFilter _AddMainTPFiler;
		public CapoTPFilter AddMainTPFilter { get { return _AddMainTPFiler; } private set { _AddMainTPFiler = value; } }

		/// <summary>
		/// Get a Measure mode
		/// </summary>
		public CapoMeasureMode (eMeasMode mode) : this(mode, 0, AVERAGE_TIME_NORMAL, eAvgTime.AvgTime1s, CapoTPFilter.TP_No) {}

		public CapoMeasureMode (eMeasMode mode, bool Next) : this(mode)	{
			this.bNext = Next;
			if (Next) Set("Next");
		}
		public CapoMeasureMode (eMeasMode mode, int MeasTime_ms, int avgTime, eAvgTime MainAvgTime, CapoTPFilter filter)
		{// übernehme keine CmdFilter
			UpdateSettings (mode, MeasTime_ms, avgTime, MainAvgTime, filter);
		}
		/// <summary>
		/// Copies only mode, times, main averaging and filter; AutoStore, header rows, SweepMode
		/// and interval fields keep their defaults.
		/// </summary>
		public CapoMeasureMode (eMeasMode newmode, CapoMeasureMode timing) :
			this (newmode, timing.MeasTime_ms, timing.AverageTime_ms, timing.MainAvgTime, timing.AddMainTPFilter) {}
		public CapoMeasureMode (CapoTPFilter filter, CapoMeasureMode alt)  : 
			this (alt.Mode, alt.MeasTime_ms, alt.AverageTime_ms, alt.MainAvgTime, filter) {}

		private void UpdateSettings(CapoMeasureMode newsettings)
		{
			UpdateSettings(newsettings.Mode, newsettings.MeasTime_ms, newsettings.AverageTime_ms, newsettings.MainAvgTime, newsettings.AddMainTPFilter);
		}
		/// <summary>
		/// A null argument keeps the current value, but filter is always assigned; the counts,
		/// extra counts and caption are then rebuilt from the stored fields.
		/// </summary>
		private void UpdateSettings(eMeasMode? mode, int? measTime_ms, int? avgTime_ms, eAvgTime? mainAvgTime , CapoTPFilter filter)
		{
			if (mode.HasValue) Mode = mode.Value;
			if (measTime_ms.HasValue) MeasTime_ms = measTime_ms.Value;
			if (avgTime_ms.HasValue) AverageTime_ms = avgTime_ms.Value;
			if (mainAvgTime.HasValue) MainAvgTime = mainAvgTime.Value;
			AddMainTPFilter = filter;

			// A time of zero or less makes Single time out after its averaging time and other
			// modes run without limit at int.MaxValue, whose count 2147483 + 2 cannot overflow.
			if (MeasTime_ms <= 0) // Absichtlich so !
			{
				if (Mode == eMeasMode.Single)
				{
					MeasTime_ms = AverageTime_ms; // TimeOut = Averagezeit
				}
				else
				{
					MeasTime_ms = int.MaxValue;
				}
			}
			else
			{
				MeasTime_ms = MeasTime_ms;
			}
			_meas_cnt = MeasTime_ms / SAMPLE_TIME;
			_avg_cnt = AverageTime_ms / SAMPLE_TIME;
			// Two extra measuring samples always; extra averaging stays 0 until
			// SetDynamicAverageSize picks a level.
			_meas_add_cnt = 2;
			_avg_add_cnt = 0;

			switch (Mode)
			{
			case eMeasMode.Intervall:
				Set(string.Format("Interval({0:F1}s)", MeasTime_ms*0.001f));
				break;
			case eMeasMode.Cont:
				Set("Cont");
				break;
			case eMeasMode.Single:
				// Seconds with one decimal in the current culture, e.g. "Single(4.0s)" for
				// SingleNormal.
				Set(string.Format("Single({0:F1}s)", MeasTime_ms*0.001f));
				break;
			default:
				Set("?");
				break;
			}
			this.MainAvgTime = this.MainAvgTime; // Wegen den formaten usw.
			ActualInCurrent = eInCurrent.init;
		}

		public int Interval_cnt_next;
		public int Interval_ms;
		public int Interval_first_ms;

		/// <summary>
		/// bShow turns on once TimeRel_ms reaches Interval_first_ms. Only Single sets bLast here,
		/// needing the measuring time reached and avg.AverageIsFull(4) true; Cont and Intervall
		/// leave bLast as the new MeasurementFlgs holds it.
		/// </summary>
		public MeasurementFlgs Measureflags(int TimeRel_ms, DeviceControlDev.avgDataGrp avg)
		{
			var ret = new MeasurementFlgs();
			ret.bFirst = false;
			ret.bShow = TimeRel_ms >= Interval_first_ms;
			switch (this.Mode)
			{
			case CapoMeasureMode.eMeasMode.Single:
				ret.bLast = TimeRel_ms >= MeasTime_ms && avg.AverageIsFull(4);
				break;
			case CapoMeasureMode.eMeasMode.Cont:
				// ret.bLast nur durch anderes Command
				break;
				case CapoMeasureMode.eMeasMode.Intervall:
				// ret.bLast nur durch anderes Command
				break;
			}
			return ret;
		}

		/// <summary>
		/// Hides rather than overrides the base method: through a CapoMeasureMode reference it
		/// sends nothing and returns Ok, while a CapoCommand reference runs the base send.
		/// </summary>
		new public GALDAVIK_Responds ExecCommand()
		{
			return GALDAVIK_Responds.cGALDAVIK_Ok;
		}

		public bool bNext;


		/// <summary>
		/// None of this class's constructors assigns Cmd, so the hash comes from object identity
		/// via BaseGetHashCode instead of the command text.
		/// </summary>
		public override int GetHashCode()
		{
			return BaseGetHashCode();
		}
	}
}
