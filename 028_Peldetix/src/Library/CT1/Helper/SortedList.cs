/*
 * Adds a key and value only when the value is non-empty and the key is new, and returns the list
 * so calls can be chained.
 */
using System.Collections.Generic;

namespace Peldetix.Library.CT1.Helper
{
    static public class SortedList
    {
        static public SortedList<string, string> TryAdd(this SortedList<string, string> list, string key, string value)
        {
            if (!string.IsNullOrEmpty(value) && list.ContainsKey(key) == false)
            {
                list.Add(key, value);
                
            }
            return list;
        }
    }
}
