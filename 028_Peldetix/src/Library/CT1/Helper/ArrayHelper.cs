/*
 * Extension test that treats a null array and a zero-length array alike.
 */
using System;

namespace Peldetix.Library.CT1.Helper
{
  internal static class ArrayHelper
  {
    public static bool IsNullOrEmpty(this Array array)
    {
      return (array == null || array.Length == 0);
    }
  }
}
