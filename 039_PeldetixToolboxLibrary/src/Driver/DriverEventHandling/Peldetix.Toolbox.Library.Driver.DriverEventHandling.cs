/*
 * Event argument types that carry either a single trace string or a map of string results.
 * ResultEventArgs stores the dictionary the caller passed in, so entries added through addResult
 * show up in Results and in the caller's own dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Peldetix.Toolbox.Library.Driver.DriverEventHandling
{
    public class TraceEventArgs : EventArgs
    {
        private string data;

        public TraceEventArgs(string data)
        {
            this.data = data;
        }

        public string Data
        {
            get { return data; }
        }
    }

    public class ResultEventArgs : EventArgs
    {
        private Dictionary<string, string> results;

        public ResultEventArgs(Dictionary<string, string> results)
        {
            this.results = results;
        }

        #region ResultEventArgs methods
        public void addResult(string key, string result)
        {
            // Dictionary.Add throws on a key that is already present, so each key can be added
            // only once.
            this.results.Add(key, result);
        } // End addResult(key, result)

        public string getValue(string key, string value)
        {
            // Scans all entries with ordinal string equality and returns null when no key matches.
            return results.Where(k => k.Key.Equals(key)).Select(v => v.Value).FirstOrDefault();
        } // End getValue(key, value)
        #endregion

        public string[] Keys
        {
            get {
                // Builds a snapshot array in the dictionary's enumeration order, so later
                // additions do not change an array already returned.
                string[] keys = new string[results.Keys.Count];

                for (int i = 0; i < results.Keys.Count; i++)
                    keys[i] = results.ElementAt(i).Key;

                return keys;
            }
        }

        public IDictionary<string, string> Results
        {
            get { return results; }
        } // End Results (get)
    }
}
