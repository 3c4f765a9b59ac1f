using System;

namespace Peldetix.Library.CTD.FormatTest
{
	public class VariableSweep
	{
		public enum Stepping
		{
			Log, // x1,x2,x3
			Lin, // x1, x2/2, x3/3
			Spez_3, // 100,150,200,300,400,500,600,700,800,900, 1000 ... 
		}
		public float First, Last, Fak, Step, Value;
		public int i;
		public  Stepping steppingType;
		public string Unit;
		public string FormatMask;
		public string Caption;

		/// <summary>
		/// N is the number of intervals between first and last. Lin steps by (last-first)/N; Log
		/// multiplies by the N-th root of last/first.
		/// </summary>
		public VariableSweep(string Caption, float first, float last, int N, Stepping  stepping, string unit, string FmtMask)
		{
			this.Caption = Caption;
			this.First = first;
			this.steppingType = stepping;
			this.Unit = unit;
			this.FormatMask = FmtMask;
			if (steppingType == Stepping.Lin)
			{// wird als STEP angegeben
				Step = (last - first) / N;
				First = 1;
				Fak = 1;
				Value = first;
				// Half a step of slack keeps rounding error from skipping or adding the final
				// point. With first 0, last 10 and N 2, Last is 12.5 and the values are 0, 5, 10.
				Last = last + Step/2;
			}
			else if (steppingType == Stepping.Log)
			{// Wird als STEPPING angegeben 
				Fak = (float)Math.Exp(Math.Log(last/first) / N);
				Step = 0;
				Value = first;
			// Used with Log, Lin adds Step = 0 and Log's Fak = 1 makes Lin multiply by 1, so one
			// update formula serves both modes.
			Last = (last) * (float)Math.Sqrt(Fak); // besser so: Mit diesem Überschuss wird erreicht, dass maxValue <= last gilt.
				}
			else 
			{
				// First holds the 1/3 offset, not the start value, so Spez_3 ignores the first
				// argument.
				First = 1/3.0f;
				i=0;
				Value = 1 + First;
				Last = last * 1.001f; // etwas größer machen, da letztendlich eine Ganzzahl erzeugt wird die kleiner ist
			}
		}
		public void  Next()
		{
			if (steppingType == Stepping.Spez_3)
			{
				i += 1;
				var arr = new float[]{1, 1.5f, 2, 3, 4, 5, 6, 7, 8, 9};
				// Integer division: i / 10 picks the decade and i % 10 picks the mantissa from the
				// table, each raised by First.
				Value = (float)Math.Pow(10, i / 10) * (arr[i % 10] + First);
			}
			else 
			{
				Value *= Fak;
				Value += Step;
			}
		}
		public bool isLast
		{
			get { return Value >= Last; }
		}
		public override string ToString()
		{
			return  Value.ToString(FormatMask);
		}
	}
}
