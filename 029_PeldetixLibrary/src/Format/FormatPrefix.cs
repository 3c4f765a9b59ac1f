/*
 * Turns a float into fixed-width text with an SI letter (G, M, k, space, m, u, n) at the right
 * end. FormatNumber asks the FormatCmd's Prefixes table for a letter and scales the value until
 * its leading digits reach MinReso. It then rounds the last digit to a step of 1, 2 or 5 and
 * writes the letter, decimals, point, integer digits and sign backwards into a 16-character
 * buffer. A FormatCmd holds the settings shared by every call that uses it.
 */
using System;
namespace Peldetix.Library.Format
{
	public class FormatPrefix
	{
		public class Prefixes
		{
			public class Prefix
			{
				public char Bez;
				public float Faktor;
				public float Limit;
				public sbyte Exp10;
				public Prefix(char Bez, sbyte Exp10, float Fak, float Lim)
				{
					this.Bez = Bez;
					this.Exp10 = Exp10;
					this.Faktor = Fak;
					// Limit is kept in absolute units, so FindPrefix can compare raw values
					// directly: for 'k' with Lim 0.9 it is 0.9 × 1000 = 900.
					this.Limit = Lim * Fak;
				}
				public override string ToString()
				{
					return this.Bez.ToString();
				}
			}
			public enum PrefixType
			{
				NoPrefix,
				Prefix_0_900
			}
			public FormatPrefix.Prefixes.Prefix[] Tab;
			public FormatPrefix.Prefixes.PrefixType typ;
			/// <summary>
			/// Any type other than Prefix_0_900, NoPrefix included, gets a one-entry table with
			/// factor 1 and a blank letter.
			/// </summary>
			public Prefixes(FormatPrefix.Prefixes.PrefixType pt)
			{
				this.typ = pt;
				FormatPrefix.Prefixes.PrefixType prefixType = pt;
				if (prefixType != FormatPrefix.Prefixes.PrefixType.NoPrefix)
				{
					if (prefixType == FormatPrefix.Prefixes.PrefixType.Prefix_0_900)
					{
						this.Tab = this.GetArray(0.9f);
						return;
					}
				}
				this.Tab = new FormatPrefix.Prefixes.Prefix[]
				{
					new FormatPrefix.Prefixes.Prefix(' ', 0, 1f, 0f)
				};
			}
			/// <summary>
			/// Entries must stay in descending order, because FindPrefix takes the first one whose
			/// limit the value exceeds.
			/// </summary>
			private FormatPrefix.Prefixes.Prefix[] GetArray(float Limit)
			{
				return new FormatPrefix.Prefixes.Prefix[]
				{
					new FormatPrefix.Prefixes.Prefix('G', 9, 1E+09f, Limit),
					new FormatPrefix.Prefixes.Prefix('M', 6, 1E+06f, Limit),
					new FormatPrefix.Prefixes.Prefix('k', 3, 1000f, Limit),
					new FormatPrefix.Prefixes.Prefix(' ', 0, 1f, Limit),
					new FormatPrefix.Prefixes.Prefix('m', -3, 0.001f, Limit),
					new FormatPrefix.Prefixes.Prefix('u', -6, 1E-06f, Limit),
					new FormatPrefix.Prefixes.Prefix('n', -9, 1E-09f, Limit)
				};
			}
			/// <summary>
			/// 1500 passes the G and M limits but exceeds 900, so it gets 'k'; 0.5 gets 'm' (limit
			/// 0.0009). Values at or below the 'n' limit, zero included, get the last entry.
			/// </summary>
			public FormatPrefix.Prefixes.Prefix FindPrefix(float Val)
			{
				if (this.typ != FormatPrefix.Prefixes.PrefixType.NoPrefix)
				{
					FormatPrefix.Prefixes.Prefix[] tab = this.Tab;
					for (int i = 0; i < tab.Length; i++)
					{
						FormatPrefix.Prefixes.Prefix prefix = tab[i];
						if (Val > prefix.Limit)
						{
							return prefix;
						}
					}
					return this.Tab[this.Tab.Length - 1];
				}
				return this.Tab[0];
			}
		}
		public class FormatCmd
		{
			public enum Reso
			{
				e1,
				e2,
				e5,
				Auto
			}
			public static readonly FormatPrefix.FormatCmd Format400_S = new FormatPrefix.FormatCmd(200f, FormatPrefix.Prefixes.PrefixType.Prefix_0_900, FormatPrefix.FormatCmd.Reso.Auto, " ++++  ", ' ', '-', 0f, 1E+09f);
			public static readonly FormatPrefix.FormatCmd Format1000_S = new FormatPrefix.FormatCmd(1000f, FormatPrefix.Prefixes.PrefixType.Prefix_0_900, FormatPrefix.FormatCmd.Reso.Auto, " ++++  ", ' ', '-', 0f, 1E+09f);
			public static readonly FormatPrefix.FormatCmd Format2000_S = new FormatPrefix.FormatCmd(2000f, FormatPrefix.Prefixes.PrefixType.Prefix_0_900, FormatPrefix.FormatCmd.Reso.Auto, " ++++  ", ' ', '-', 0f, 1E+09f);
			public static readonly FormatPrefix.FormatCmd Format4000_S = new FormatPrefix.FormatCmd(2000f, FormatPrefix.Prefixes.PrefixType.Prefix_0_900, FormatPrefix.FormatCmd.Reso.Auto, " ++++  ", ' ', '-', 0f, 1E+09f);
			public static readonly FormatPrefix.FormatCmd Format10000_S = new FormatPrefix.FormatCmd(10000f, FormatPrefix.Prefixes.PrefixType.Prefix_0_900, FormatPrefix.FormatCmd.Reso.Auto, " ++++  ", ' ', '-', 0f, 1E+09f);
			public static readonly FormatPrefix.FormatCmd Format20000_S = new FormatPrefix.FormatCmd(20000f, FormatPrefix.Prefixes.PrefixType.Prefix_0_900, FormatPrefix.FormatCmd.Reso.Auto, " ++++  ", ' ', '-', 0f, 1E+09f);
			/// <summary>
			/// AdjustNumber scales the mantissa into [MinReso, 10 × MinReso), so 1000 gives four
			/// significant digits.
			/// </summary>
			public float MinReso;
			public FormatPrefix.FormatCmd.Reso reso;
			public char PosSign;
			public FormatPrefix.Prefixes PrFix;
			public float ValMinFmt;
			public float ValOvldFmt;
			/// <summary>
			/// Auto resolution rounds the last digit in steps of 5 once the scaled mantissa reaches
			/// 5 × MinReso, and in steps of 2 from 2 × MinReso.
			/// </summary>
			public int MaxVal_1;
			public int MaxVal_2;
			public int MaxVal_5;
			public string Ovld;
			public FormatCmd(float _MinReso, FormatPrefix.Prefixes.PrefixType pretyp, FormatPrefix.FormatCmd.Reso reso, string Ovld, char PosSign, char NegSign, float _ValMinFmt, float _ValOverload)
			{
				this.MinReso = _MinReso;
				this.reso = reso;
				this.Ovld = Ovld;
				this.PosSign = PosSign;
				this.PrFix = new FormatPrefix.Prefixes(pretyp);
				this.ValMinFmt = _ValMinFmt;
				this.ValOvldFmt = _ValOverload;
				this.MaxVal_1 = (int)this.MinReso;
				this.MaxVal_2 = this.MaxVal_1 * 2;
				this.MaxVal_5 = this.MaxVal_1 * 5;
			}
		}
		/// <summary>
		/// Overwritten with the chosen prefix on every FormatNumber call; static, so all callers
		/// share it.
		/// </summary>
		private static FormatPrefix.Prefixes.Prefix _LastUnit;
		private static float[] ArrExp10Faktoren = new float[]
		{
			1E-09f,
			1E-08f,
			1E-07f,
			1E-06f,
			1E-05f,
			0.0001f,
			0.001f,
			0.01f,
			0.1f,
			1f,
			10f,
			100f,
			1000f,
			10000f,
			100000f,
			1E+06f,
			1E+07f,
			1E+08f,
			1E+09f
		};
		/// <summary>
		/// Steps of 10^9 bring s into -8..8, and the table at index s + 9 supplies the rest; s =
		/// -12 gives f × 1e-9 × 0.001.
		/// </summary>
		private static float MultPow10(float f, sbyte s)
		{
			while (s <= -9)
			{
				f *= 1E-09f;
				s += 9;
			}
			while (s >= 9)
			{
				f *= 1E+09f;
				s -= 9;
			}
			if (s >= -9 && s <= 9)
			{
				f *= FormatPrefix.ArrExp10Faktoren[s + 9];
			}
			return f;
		}
		public static sbyte NumDigits(long l)
		{
			l = Math.Abs(l);
			if (l < 10L)
			{
				return 1;
			}
			if (l < 100L)
			{
				return 2;
			}
			if (l < 1000L)
			{
				return 3;
			}
			if (l < 10000L)
			{
				return 4;
			}
			if (l < 100000L)
			{
				return 5;
			}
			if (l < 1000000L)
			{
				return 6;
			}
			if (l < 10000000L)
			{
				return 7;
			}
			return 8;
		}
		/// <summary>
		/// Returns the exponent applied: 1.5 with Max 1000 becomes 1500 and returns 3. Zero or
		/// negative f skips both loops and returns 0.
		/// </summary>
		public static sbyte AdjustNumber(ref float f, float Max)
		{
			sbyte steps = 0;
			while (f > Max)
			{
				f *= 0.1f;
				steps -= 1;
			}
			while (f < Max && f > 0f)
			{
				f *= 10f;
				steps += 1;
			}
			return steps;
		}
		private static void ExtractLastDigit(ref char t, ref long z)
		{
			t = (char)(z % 10L + 48L);
			z /= 10L;
		}
		public static string FormatNumber(float Val, FormatPrefix.FormatCmd fmtinfo)
		{
			return FormatPrefix.FormatNumber(Val, fmtinfo, true, false, fmtinfo.ValMinFmt, fmtinfo.ValOvldFmt);
		}
		public static string FormatNumber(float Val, FormatPrefix.FormatCmd fmtinfo, float _ValMinFmt)
		{
			return FormatPrefix.FormatNumber(Val, fmtinfo, true, false, _ValMinFmt, fmtinfo.ValOvldFmt);
		}
		/// <summary>
		/// With MinReso 1000 and Prefix_0_900, 1500 gets 'k' and 1.5 scales to 1500 with exp 3.
		/// absVal becomes 1500 × 10^(3−3), Auto picks e1, and the text is " 1.500 k".
		/// </summary>
		public static string FormatNumber(float Val, FormatPrefix.FormatCmd fmtinfo, bool SpacePrefix, bool TrimBegin, float _ValMinFmt, float _ValOvldFmt)
		{
			float absVal = Math.Abs(Val);
			// At or above the overload limit the fixed Ovld text is returned instead of digits.
			if (absVal >= _ValOvldFmt)
			{
				return fmtinfo.Ovld;
			}
			// The minimum only steers the choice of prefix and scale; the digits still come from
			// the real absVal.
			float mantissa = Math.Max(absVal, _ValMinFmt);
			char[] chars = new char[16];
			int pos = chars.Length - 1;
			for (int i = 0; i < chars.Length; i++)
			{
				chars[i] = ' ';
			}
			FormatPrefix.Prefixes.Prefix prefix = fmtinfo.PrFix.FindPrefix(mantissa);
			mantissa /= prefix.Faktor;
			sbyte exp = FormatPrefix.AdjustNumber(ref mantissa, fmtinfo.MinReso);
			// This puts absVal on the same scale as mantissa, so its integer part holds the digits
			// to print.
			absVal = FormatPrefix.MultPow10(absVal, (sbyte)(exp - prefix.Exp10));
			long mantissaInt = (long)mantissa;
			FormatPrefix.FormatCmd.Reso reso = fmtinfo.reso;
			if (reso == FormatPrefix.FormatCmd.Reso.Auto)
			{
				if (mantissaInt >= fmtinfo.MaxVal_5)
				{
					reso = FormatPrefix.FormatCmd.Reso.e5;
				}
				else
				{
					if (mantissaInt >= fmtinfo.MaxVal_2)
					{
						reso = FormatPrefix.FormatCmd.Reso.e2;
					}
					else
					{
						reso = FormatPrefix.FormatCmd.Reso.e1;
					}
				}
			}
			// Doubling keeps half a unit for rounding: e1 rounds to the nearest unit. e2 rounds to
			// a multiple of 2, so 2501 gives 2502, and e5 to a multiple of 5, so 5432 gives 5430.
			long number = (long)(absVal * 2f);
			int digitCount = FormatPrefix.NumDigits(number / 2L);
			switch (reso)
			{
			case FormatPrefix.FormatCmd.Reso.e2:
				number += 2L;
				number /= 4L;
				number *= 2L;
				digitCount = FormatPrefix.NumDigits(number);
				break;
			case FormatPrefix.FormatCmd.Reso.e5:
				number += 5L;
				number /= 10L;
				number *= 5L;
				digitCount = FormatPrefix.NumDigits(number);
				break;
			default:
				number += 1L;
				number /= 2L;
				digitCount = FormatPrefix.NumDigits(number);
				break;
			}
			// A negative exp gives no decimals; the powers of ten it removed are restored.
			byte decimals = (byte)Math.Max((int)exp, 0);
			for (int shift = exp; shift < 0; shift++)
			{
				number *= 10L;
			}
			if (digitCount < FormatPrefix.NumDigits(number) && decimals > 0)
			{
				decimals -= 1;
				number /= 10L;
			}
			FormatPrefix._LastUnit = prefix;
			chars[pos] = prefix.Bez;
			if (SpacePrefix)
			{
				chars[--pos] = ' ';
			}
			// Decimals that do not fit the buffer beside '.', the integer digits and the sign are
			// dropped.
			while ((int)decimals + 2 + Math.Max(1, FormatPrefix.NumDigits(number) - (int)decimals) > pos)
			{
				decimals -= 1;
				number /= 10L;
			}
			int decimalsLeft = (int)decimals;
			while (decimalsLeft > 0)
			{
				pos--;
				FormatPrefix.ExtractLastDigit(ref chars[pos], ref number);
				decimalsLeft--;
			}
			chars[--pos] = '.';
			// At least one integer digit is written, so values below one show a leading 0; at most
			// 8 are taken.
			int intDigitsLeft = 8;
			while (intDigitsLeft > 0)
			{
				pos--;
				FormatPrefix.ExtractLastDigit(ref chars[pos], ref number);
				if (number == 0L)
				{
					break;
				}
				intDigitsLeft--;
			}
			// Negative input always shows '-'. TrimStart drops a blank PosSign along with any
			// whitespace before it.
			chars[--pos] = ((Val < 0f) ? '-' : fmtinfo.PosSign);
			string result = new string(chars, pos, chars.Length - pos);
			if (TrimBegin)
			{
				return result.TrimStart(new char[0]);
			}
			return result;
		}
	}
}
