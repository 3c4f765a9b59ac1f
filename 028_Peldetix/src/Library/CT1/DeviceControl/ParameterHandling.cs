/*
 * Parses items of a comma-separated parameter string into int, float, double, string or Version.
 * Each indexed overload splits on ',' and returns false without touching val when n is past the
 * last item. Otherwise it resets val and parses items[n] with the single-value overload. The
 * return is true when parsing failed, with val set to zero or to version 0.0, and false on
 * success.
 */
using System;

namespace Peldetix.Library.CT1.DeviceControl
{
  public class  ParameterHandling
  {
    public static bool GetValue(string parameter,int n,ref int val)
    {
      string[] items = parameter.Split(new char[] {','});
      if (n >= items.Length)
        return false;
      val =0;
      return GetValue(items[n],ref val);
    }

    public static bool GetValue(string parameter, ref int val)
    {
      // An empty or null item counts as a failure and yields 0.
      if (string.IsNullOrEmpty(parameter))
      {
        val = 0;
        return true;
      }
      try
      {
        val = Convert.ToInt32(parameter);
      }
      catch
      {
        val = 0;
        return true;
      }
      return false;
    }




    public static bool GetValue(string parameter, int n, ref float val)
    {
      string[] items = parameter.Split(new char[] { ',' });
      if (n >= items.Length)
        return false;
      val = 0;
      return GetValue(items[n], ref val);
    }

    public static bool GetValue(string parameter, ref float val)
    {
      try
      {
        // The markers "***" or "---" anywhere in the text give NaN as a success, and "50%" gives
        // 0.5. A null item throws inside the try and ends as 0 with true.
        if (parameter.Contains("***") || parameter.Contains("---"))
          val = float.NaN;
        else if (parameter.Contains("%"))// %-Werte werden für % 0.0 .. 100.0 in Wert 0.0 ... 1.0  <= !!! 
          val = Convert.ToSingle( parameter.Replace("%", ""))*0.01f;
        else
          val = Convert.ToSingle(parameter);
      }
      catch
      {
        val = 0;
        return true;
      }
      return false;
    }




    public static bool GetValue(string parameter, int n, ref double val)
    {
      string[] items = parameter.Split(new char[] { ',' });
      if (n >= items.Length)
        return false;
      val = 0;
      return GetValue(items[n], ref val);
    }

    public static bool GetValue(string parameter, ref double val)
    {
      try
      {
        // The "-Inf" test must come before "Inf", since "-Inf" also contains "Inf". Convert uses
        // the current culture, and a decimal comma could never arrive because the split already
        // cuts at commas.
        if (parameter.Contains("***") || parameter.Contains("---"))
          val = double.NaN;
        else if (parameter.Contains("-Inf"))
          val = double.NegativeInfinity;
        else if (parameter.Contains("Inf"))
          val = double.PositiveInfinity;
        else
          val = Convert.ToDouble(parameter);
      }
      catch
      {
        val = 0;
        return true;
      }
      return false;
    }




    public static bool GetValue(string parameter, int n, ref string val)
    {
      string[] items = parameter.Split(new char[] { ',' });
      if (n >= items.Length)
        return false;
      val = "";
      return GetValue(items[n], ref val);
    }
    public static bool GetValue(string parameter, ref string val)
    {
      try
      {
        val = parameter;
      }
      catch
      {
        val = string.Empty;
        return true;
      }
      return false;
    }






    public static bool GetValue(string parameter, int n, out Version val)
    {
      string[] items = parameter.Split(new char[] { ',' });
      if (n >= items.Length)
      {
        val = new Version(0, 0);
        return false;
      }
      val = new Version(0, 0);
      return GetValue(items[n], out val);
    }
    public static bool GetValue(string parameter, out Version val)
    {
      try
      {
        // Version needs at least major.minor, so "5" also fails and gives 0.0 with true.
        val = new Version(parameter);
      }
      catch
      {
        val = new Version(0, 0);
        return true;
      }
      return false;
    }



  }
}
