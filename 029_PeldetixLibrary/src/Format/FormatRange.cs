/*
 * Picks a FormatPrefix setting from a table by a selector value and formats with it. FindSetPara
 * takes the first set whose P_MaxValue exceeds the selector's magnitude, falling back to the last
 * one, so Tab must not be empty. Format then passes that set's command to FormatNumber, with
 * V_MinVal as floor and V_MaxVal as overload limit, together with the range's SpacePrefix and
 * TrimBegin flags.
 */
using System;
namespace Peldetix.Library.Format
{
	public class FormatRange
	{
		public class FormatSet
		{
			public FormatPrefix.FormatCmd Fmt;
			public float P_MaxValue;
			public float V_MinVal;
			public float V_MaxVal;
			public float MinReso;
			public FormatSet(float _P_MaxVal, float _V_MinVal, float _V_MaxVal, FormatPrefix.FormatCmd _Fmt, float _MinReso)
			{
				this.Fmt = _Fmt;
				this.P_MaxValue = _P_MaxVal;
				this.V_MinVal = _V_MinVal;
				this.V_MaxVal = _V_MaxVal;
				this.MinReso = _MinReso;
			}
		}
		public FormatRange.FormatSet[] Tab;
		public string Name;
		public float MaxVal;
		public bool SpacePrefix;
		public bool TrimBegin;
		public FormatRange(string _name, FormatRange.FormatSet[] _tab) : this(_name, _tab, true, false, float.MaxValue)
		{
		}
		public FormatRange(string _name, FormatRange.FormatSet[] _tab, bool _SpacePrefix, bool _TrimBegin, float _maxVal)
		{
			this.Tab = _tab;
			this.Name = _name;
			this.SpacePrefix = _SpacePrefix;
			this.TrimBegin = _TrimBegin;
			this.MaxVal = _maxVal;
		}
		public FormatRange.FormatSet FindSetPara(float para)
		{
			FormatRange.FormatSet[] array = this.Tab;
			for (int i = 0; i < array.Length; i++)
			{
				FormatRange.FormatSet formatSet = array[i];
				if (Math.Abs(para) < formatSet.P_MaxValue)
				{
					return formatSet;
				}
			}
			return this.Tab[this.Tab.Length - 1];
		}
		/// <summary>
		/// Uses the value itself as the selector; the two-argument form lets another quantity
		/// choose the set.
		/// </summary>
		public string Format(float f)
		{
			return this.Format(f, f);
		}
		public string Format(float f, float para)
		{
			FormatRange.FormatSet formatSet = this.FindSetPara(para);
			return FormatPrefix.FormatNumber(f, formatSet.Fmt, this.SpacePrefix, this.TrimBegin, formatSet.V_MinVal, formatSet.V_MaxVal);
		}
		public override string ToString()
		{
			return this.Name;
		}
	}
}
