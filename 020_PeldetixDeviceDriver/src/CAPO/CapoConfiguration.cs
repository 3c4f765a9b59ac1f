/*
 * Holds a CAPO configuration as five text values and converts between it and a comma-separated
 * command string of KEY=value items with keys U, F, T, M and C. ParseCommandString, which Create
 * calls, fills the fields from such a string. ToCmdString writes them back in the fixed order U,
 * F, T, M, C and leaves out empty values. U and F pass through ConvertValue in both directions, so
 * those numbers always carry '.' as their decimal separator, while T, M and C are copied as plain
 * text. ToCmdStringMultiple joins several configurations with ';'.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Peldetix.Device.Driver.Common;

namespace Peldetix.Device.Driver.CAPO
{
  public class CapoConfiguration : ConfigurationBase, ICapoConfiguration
  {
    private string freq;
    private string measureMode;
    private string testMode;
    private string utest_v;
    private string caption;

    public CapoConfiguration()
    {
      utest_v = string.Empty;
      freq = string.Empty;
      testMode = string.Empty;
      measureMode = string.Empty;
      caption = string.Empty;
    }

    public string Freq
    {
      get
      {
        return freq;
      }
      set
      {
        freq = value;
      }
    }

    public string MeasureMode
    {
      get
      {
        return measureMode;
      }
      set
      {
        measureMode = value;
      }
    }

    public string TestMode
    {
      get
      {
        return testMode;
      }
      set
      {
        testMode = value;
      }
    }

    public string Utest_V
    {
      get
      {
        return utest_v;
      }
      set
      {
        utest_v = value;
      }
    }

    public string Caption
    {
      get
      {
        return caption;
      }
      set
      {
        caption = value;
      }
    }

    public static CapoConfiguration Create(string arg)
    {
      CapoConfiguration temp = new CapoConfiguration();
      temp.ParseCommandString(arg);
      return temp;
    }

    /// <summary>
    /// Items are matched by key prefix, so an item with an unknown key is ignored and a key given
    /// twice keeps its last value. A field whose key is absent keeps its previous value, so calling
    /// this on an existing instance merges into it.
    /// </summary>
    public void ParseCommandString(string arg)
    {
      string[] configs = arg.Split(',');
      foreach (var param in configs)
      {
        // ConvertValue is applied only to an item whose key matches.
        if (param.StartsWith("U="))
        {
          // ConvertValue throws ArgumentException when the item has no digits, e.g. "U=abc".
          utest_v = ConvertValue(param);
        }
        if (param.StartsWith("F="))
        {
          freq = ConvertValue(param);
        }
        ParseItem(ref testMode, "T=", param);
        ParseItem(ref measureMode, "M=", param);
        ParseItem(ref caption, "C=", param);
      }
    }

    /// <summary>
    /// Example: Utest_V "10.5", Freq empty and TestMode "A" give "U=10.5,T=A"; the comma left by
    /// the last written item is trimmed.
    /// </summary>
    public string ToCmdString()
    {
      var sb = new StringBuilder();
      Add(sb, "U={0},", string.IsNullOrEmpty(Utest_V) ? Utest_V : ConvertValue(Utest_V));
      Add(sb, "F={0},", string.IsNullOrEmpty(Freq) ? Freq : ConvertValue(Freq));
      Add(sb, "T={0},", TestMode);
      Add(sb, "M={0},", measureMode);
      Add(sb, "C={0},", caption);
      return sb.ToString().TrimEnd(new char[] { ',' });
    }

    private static void Add(StringBuilder sb, string Key, string Val)
    {
      if (!string.IsNullOrEmpty(Val))
      {
        sb.AppendFormat(Key, Val);
      }
    }

    /// <summary>
    /// Values starting with "inf", "-inf" or "nan" map to the matching special double. Anything
    /// else must parse with '.' as decimal point and no sign or exponent, so "-1" or "1e3" throws
    /// ArgumentException.
    /// </summary>
    private static void ParseItem(ref double val, string key, string para)
    {
      if (para.StartsWith(key))
      {
        string tmp = para.Replace(key, "");
        val = double.NaN;
        NumberFormatInfo ni = new NumberFormatInfo();
        ni.NumberDecimalSeparator = ".";
        if (tmp.StartsWith("inf"))
        {
          val = double.PositiveInfinity;
        }
        else if (tmp.StartsWith("-inf"))
        {
          val = double.NegativeInfinity;
        }
        else if (tmp.StartsWith("nan"))
        {
          val = double.NaN;
        }
        else if (!double.TryParse(tmp, NumberStyles.AllowDecimalPoint, ni, out val))
        {
          throw new ArgumentException($"ParseItem {key} {para}");
        }
      }
    }

    private static void ParseItem(ref string val, string Key, string para)
    {
      if (para.StartsWith(Key))
      {
        // Replace removes every occurrence of the key, not only the leading one.
        val = para.Replace(Key, "");
      }
    }

    /// <summary>
    /// An empty list gives an empty string. A configuration with no values adds nothing itself but
    /// still gets a ';' once text exists, e.g. "U=1", an empty one and "F=50" give "U=1;;F=50".
    /// </summary>
    public static string ToCmdStringMultiple(List<CapoConfiguration> CmdList)
    {
      var sb = new StringBuilder();
      foreach (Peldetix.Device.Driver.CAPO.CapoConfiguration conf in CmdList)
      {
        if (sb.Length > 0)
        {
          sb.Append(";");
        }
        sb.Append(conf.ToCmdString());
      }

      return sb.ToString();
    }

    public override string ToString()
    {
      return ToCmdString();
    }

    private string ConvertValue(string value)
    {
      // Takes the first run of digits with an optional '.' or decimal separator of the current UI
      // culture, e.g. "U=10.5kV" gives "10.5".
      string sep = CultureInfo.CurrentUICulture.NumberFormat.NumberDecimalSeparator;
      value = Regex.Match(value, @"\d+(?:\.|" + Regex.Escape(sep) + @")?\d*").Groups[0].Value;
      // Matters for values set directly on the properties: with a ',' culture, Freq "50,5" matches
      // as "50,5" and becomes "50.5".
      value = value.Replace(sep, ".");
      NumberFormatInfo ni = new NumberFormatInfo();
      ni.NumberDecimalSeparator = ".";
      double temp;
      // Parsed and written back with '.' so the command text does not
      // depend on locale.
      if (!double.TryParse(value, NumberStyles.AllowDecimalPoint, ni, out temp))
      {
        throw new ArgumentException($"ConvertValue {value}");
      }

      // Formatting the parsed double drops redundant digits, e.g. "010.50" becomes "10.5".
      return Convert.ToString(temp, ni);
    }
  }
}
