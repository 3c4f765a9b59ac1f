/*
 * Holds a shared language field and FStr, which expands escape codes in a message template and
 * then fills numbered placeholders. FStr uses 1-based VB string positions, so each IndexOf result
 * gets one added, and a miss becomes zero to end a loop.
 */
using Microsoft.VisualBasic;
using Peldetix.Toolbox.Device.uOhmJunior.Driver;
using System;

namespace Peldetix.Toolbox.Device.uOhmJunior
{
	internal static class modGlobal
	{
		public static uOhmJuniorDriver.APP_LANGUAGE menmPropLanguage;

		internal static string FStr(object Source, params object[] Params)
		{
			string result = string.Empty;
			int start = 0;
			try
			{
				// A non-string source leaves the result empty, and the later steps still run on
				// it.
				if (Information.VarType(Source) == VariantType.String)
				{
					result = Convert.ToString(Source);
				}
				// Backslash-n and backslash-t become a real newline and tab.
				result = Strings.Replace(result, "\\n", Environment.NewLine, 1, -1, CompareMethod.Binary);
				result = Strings.Replace(result, "\\t", "\t", 1, -1, CompareMethod.Binary);
				start = checked(result.IndexOf("\\d") + 1);
				while (start != 0)
				{
					// Replaces backslash-d plus three decimal digits with that character code. For
					// "x\d065y", start is 2, Left gives "x", the digits are "065" and the tail is
					// "y", so the result is "xAy".
					result = checked(Strings.Left(result, start - 1) + Strings.Chr(Convert.ToInt32(Conversion.Val(Strings.Mid(result, start + 2, 3)))).ToString() + Strings.Mid(result, start + 5));
					start = checked(result.IndexOf("\\d") + 1);
				}
				start = checked(result.IndexOf("\\h") + 1);
				while (start != 0)
				{
					// Backslash-h takes two hex digits instead, so "\h41" becomes "A".
					result = checked(Strings.Left(result, start - 1) + Strings.Chr(Convert.ToInt32(Conversion.Val("&H" + Strings.Mid(result, start + 2, 2)))).ToString() + Strings.Mid(result, start + 4));
					start = checked(result.IndexOf("\\h") + 1);
				}
				int lowerBound = Params.GetLowerBound(0);
				int upperBound = Params.GetUpperBound(0);
				for (int i = lowerBound; i <= upperBound; i = checked(i + 1))
				{
					// Params[0] fills "[1]", Params[1] fills "[2]", and so on.
					result = Strings.Replace(result, "[" + checked(i + 1).ToString() + "]", Convert.ToString(Params[i]), 1, -1, CompareMethod.Binary);
				}
			}
			catch (Exception ex)
			{
				// Any failure returns inline error text instead of throwing.
				result = "[FStr Error " + Information.Err().Number.ToString() + ": " + ex.Message + "]";
			}
			return result;
		}
	}
}
