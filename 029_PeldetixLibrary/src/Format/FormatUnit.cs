/*
 * Formats a float through composite format strings chosen by magnitude. FormatValUnit takes the
 * first FormatInfo whose UpLim exceeds |f|, or the last one if none does. When |f| reaches ValMax,
 * the last entry is used without scaling. Otherwise f is multiplied by that entry's Fak1e3, and
 * FmtNeg or FmtPos is picked by the sign of the result. The value fills {0} and the three unit
 * texts fill {1} to {3}.
 */
using System;

namespace Peldetix.Library.Format
{
	public class FormatUnit
	{
		public FormatInfo[] FmtInf;

		public string Unit1 = "";
		public string Unit2 = "";
		public string Unit3 = "";

		public string Name;

		public float ValMax;

		public class FormatInfo
		{
			public string FmtPos;
			public string FmtNeg;
			public float UpLim;
			public float Fak1e3;
			public FormatInfo(float UpLim,string Fmt)
				: this(UpLim, Fmt, Fmt, 1f)
			{}
			public FormatInfo(float UpLim,string Fmt,float Fak1e3)
				:this(UpLim,Fmt,Fmt,Fak1e3)
			{}
			public FormatInfo(float UpLim,string FmtPos,string FmtNeg,float Fak1e3)
			{
				this.FmtPos = FmtPos;
				this.FmtNeg = FmtNeg;
				this.UpLim = UpLim;
				this.Fak1e3 = Fak1e3;
			}
		}
		public FormatUnit(string typ,FormatInfo[] fi)
			:this(typ,fi,"","","",float.MaxValue)
		{}
		public FormatUnit(string typ, FormatInfo[] fi, float MaxVal)
			:this(typ,fi,"","","",MaxVal)
		{}
		public FormatUnit(string typ,FormatInfo[] fi,string Unit)
			:this(typ,fi,Unit,Unit,Unit,float.MaxValue)
		{}
		public FormatUnit(string typ,FormatInfo[] fi,string Unit,string Unit2,string Unit3,float ValMax)
		{
			this.Name = typ;
			this.FmtInf = fi;
			this.Unit1 = Unit;
			this.Unit2 = Unit2;
			this.Unit3 = Unit3;
			this.ValMax = ValMax;
		}
		public string Format(float f, bool ShowUnit)
		{
			if (ShowUnit)
			{
				return FormatValUnit(f);
			}
			else
				return Format(f);
		}
		/// <summary>
		/// Passes empty unit texts, so any {1} to {3} placeholders print nothing.
		/// </summary>
		public string Format(float f)
		{
			return FormatValUnit(f,"","","");
		}
		public string FormatValUnit(float f)
		{
			return FormatValUnit(f,Unit1,Unit2,Unit3);
		}
		public string FormatValUnit(float f,string Unit1,string Unit2,string Unit3)
		{
			float F = Math.Abs(f);
			FormatInfo fi = FmtInf[FmtInf.Length-1];
			if(F  < ValMax)
			{
				foreach(FormatInfo x in FmtInf)
				{
					if(F < x.UpLim)
					{
						fi = x;
						break;
					}
				}
				// An entry with UpLim 1 and Fak1e3 1000 turns 0.25 into 250 before formatting.
				if(fi.Fak1e3 != 1)
				{
					f *= fi.Fak1e3;
				}
			}
			string Fmt = ((f < 0f)?fi.FmtNeg:fi.FmtPos);
			return string.Format(Fmt,f,Unit1,Unit2,Unit3);
		}

	}
	
}
