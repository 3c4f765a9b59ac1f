/*
 * Parses one field of a comma-separated reply into an int, float, double, string or Version. For
 * each type, an indexed overload splits the text on commas, resets val and passes field n to the
 * single-value overload. An index past the end returns false and leaves val unchanged; only
 * Version sets it to 0.0 first. The single-value overloads return false when the conversion
 * succeeds and true when it fails, storing a default value in that case.
 */
using System;
using System.Globalization;

namespace Peldetix.Library.CTD.DeviceControl
{
    public static class ParameterHandling
    {
        public static bool GetValue(string parameter,int n,ref int val)
        {
            string[] items = parameter.Split(',');
            if (n >= items.Length)return false;
            val = 0;
            return GetValue(items[n],ref val);
        }
        public static bool GetValue(string parameter,ref int val)
        {
            // An empty or null field gives 0 and returns true, just like a failed conversion.
            // Convert.ToInt32 reads the text with the current culture.
            if (string.IsNullOrEmpty(parameter)) 
            {
                val = 0;
                return true;
            }
            try
            {
                val = Convert.ToInt32(parameter);
            }
            catch{val = 0;return true;}
            return false;
        }
        public static bool GetValue(string parameter,int n,ref float val)
        {
            string[] items = parameter.Split(',');
            if (n >= items.Length)return false;
            val = 0.0f;
            return GetValue(items[n],ref val);
        }
        public static bool GetValue(string parameter,ref float val)
        {
            try
            {
                // Placeholder texts containing "***", "---" or "+++", such as "---.-", become NaN
                // instead of failing.
                if (parameter.Contains("***") ||
                    parameter.Contains("---") ||
                    parameter.Contains("+++"))
                    val = float.NaN;
                else
                {
                    // Parsed as double with the invariant culture, so "1.5" means one and a half
                    // under any locale. Narrowing to float turns values beyond float range into
                    // infinity.
                    double dval = Convert.ToDouble(parameter, CultureInfo.InvariantCulture);
                    val = (float)dval;
                }
            }
            catch{val = 0.0f;return true;}
            return false;
        }
        public static bool GetValue(string parameter,int n,ref double val)
        {
            string[] items = parameter.Split(',');
            if (n >= items.Length)return false;
            val = 0.0;
            return GetValue(items[n],ref val);
        }
        public static bool GetValue(string parameter,ref double val)
        {
            try
            {
                // Unlike the float overload, "+++" is not mapped here, so it ends in the catch
                // with 0.0 and returns true.
                if (parameter.Contains("***") || parameter.Contains("---"))
                    val = double.NaN; 
                else
                    val = Convert.ToDouble(parameter, CultureInfo.InvariantCulture);
            }
            catch{val = 0.0; return true;}
            return false;
        }
        public static bool GetValue(string parameter,int n,ref string val)
        {
            string[] items = parameter.Split(',');
            if (n >= items.Length)return false;
            val = "";
            return GetValue(items[n],ref val);
        }
	    public static bool GetValue(string parameter,ref string val)
        {
            try
            {
                val = parameter;
            }catch {val = string.Empty; return true;}
            return false;
        }
        public static bool GetValue(string parameter,int n,ref Version val)
        {
            string[] items = parameter.Split(',');
            // Set before the range check, so an index past the end still leaves 0.0.
            val = new Version(0,0);
            if (n >= items.Length)return false;
            return GetValue(items[n],out val);
        }
	    /// <summary>
	    /// Empty text gives 0.0 and returns true. Otherwise leading V or v characters are trimmed
	    /// and the rest is parsed, so "V1.03" becomes major 1, minor 3. A single number such as "1"
	    /// throws and also yields 0.0 with true.
	    /// </summary>
	    public static bool GetValue(string parameter,out Version val)
        {
            try
            {
		        if (parameter == "")
		        {
		        	val = new Version(0,0);
		        	return true;
		        }
                // Die Platine meldet "V1.03"
                val = new Version(parameter.TrimStart('V', 'v'));
            }
            catch{val = new Version(0, 0); return true;}
            return false;
        }
    }
}
