using System;
using System.Diagnostics;
using System.Globalization;

namespace Peldetix.Library.TR.DeviceControl
{
  /// <summary>
  /// Helpers to read values from comma separated parameter strings.
  /// </summary>
  public class ParameterHandling
  {
    /// <summary>
    /// GetInt converts the parameter string
    /// </summary>
    /// <param name="parameter">Comma separated parameter string</param>
    /// <param name="n">Index of the value</param>
    /// <param name="val">Converted value, 0 on failure</param>
    /// <returns>true if the conversion failed</returns>
    static public bool GetInt(string parameter, int n, ref int val)
    {
      try
      {
        // Index n is zero-based. A null string, an index past the last field or text that is not
        // an integer all end in the catch, e.g. "1,22,3" with n=1 gives 22.
        val = Convert.ToInt32(parameter.Split(new char[1] { ',' })[n]);
      }
      catch
      {
        val = 0;
        return true;
      }

      return false;
    }

    [DebuggerStepThrough]
    static public bool GetInt(string parameter, ref int val)
    {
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

    static public bool GetFloat(string parameter, ref float val)
    {
      try
      {
        // The board's replies always use a decimal point, whatever the machine's culture.
        val = Convert.ToSingle(parameter, CultureInfo.InvariantCulture);
      }
      catch
      {
        val = 0;
        return true;
      }

      return false;
    }

    static public bool GetFloat(string parameter, int n, ref float val)
    {
      // Returns failure without resetting val, unlike the other failure paths, which set 0.
      if( string.IsNullOrEmpty(parameter) ) return true;
      try
      {
        val = Convert.ToSingle( parameter.Split(new char[1] {','})[n], CultureInfo.InvariantCulture );
      }
      catch
      {  
        val = 0;
        return true;
      }

      return false;
    }

    static public bool GetString(string parameter, ref string val)
    {		
      try
      {
        // Cannot fail; null is passed through as null.
        val = parameter;
      }
      catch
      {  
        val = string.Empty;
        return true;
      }			

      return false;
    }

    static public bool GetString(string parameter, int n, ref string val)
    {		
      try
      {
        // Fields are not trimmed, so "a, b" with n=1 gives " b".
        val = parameter.Split(new char[1] {','})[n] ;
      }
      catch
      {  
        val = string.Empty;
        return true;
      }			

      return false;
    }

    public ParameterHandling()
    {
    }
  }
}
