/*
 * Extension math on double: an integer test by remainder, where NaN and infinities give false, and
 * a two-value mean.
 */
namespace Peldetix.Library.CT1.Helper
{
  public static class DoubleHelper
  {
    public static bool IsInteger(this double arg)
    {
      return arg % 1 == 0;
    }

    public static double Average(this double arg, double val2)
    {
      return (arg + val2)/2;
    }

  }
}
