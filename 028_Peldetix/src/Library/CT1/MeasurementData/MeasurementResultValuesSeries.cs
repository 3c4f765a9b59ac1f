/*
 * Groups parsed measurement results into one series per winding. Add(string, char) parses a text
 * line, looks up the series for that line's winding by Equals, and creates the series the first
 * time that winding appears. Lookups by winding return the first match, its index, or a new
 * collection of all matches. Null series are dropped on add.
 */
using System;
using System.Collections.Generic;
using Peldetix.Library.CT1.MeasurementWinding;

namespace Peldetix.Library.CT1.MeasurementData
{
    public class MeasurementResultValuesSeries : List<MeasurementResultValuesSerie>
    {
        public MeasurementResultValuesSeries() : base()
        { }

        /// <summary>
        /// this.Add resolves to the null-filtering Add below, so a null argument leaves the list
        /// empty.
        /// </summary>
        public MeasurementResultValuesSeries(MeasurementResultValuesSerie arg) : this()
        {
            this.Add(arg);
        }

        public MeasurementResultValuesSeries(List<MeasurementResultValuesSerie> arg) : this()
        {
            foreach (MeasurementResultValuesSerie s in arg)
            {
                this.Add(s);
            }
        }

        /// <summary>
        /// Hides List.Count but returns the same value.
        /// </summary>
        public new int Count
        {
            get
            {
                return base.Count;
            }
        }
        public bool IsEmpty()
        {
            return this.Count == 0;
        }


        /// <summary>
        /// Returns -1 both for an empty list and when no series matches.
        /// </summary>
        public int GetRowIndex(Winding wndng)
        {
            if (this.Count == 0)
            {
                return -1;
            }

            int index = this.FindIndex(x => x._Winding.Equals(wndng));

            return index;
        }


        /// <summary>
        /// Returns null both for an empty list and when no series matches.
        /// </summary>
        public MeasurementResultValuesSerie GetRow(Winding wndng)
        {
            if (this.Count == 0)
            {
                return null;
            }

            MeasurementResultValuesSerie row = this.Find(x => x._Winding.Equals(wndng));

            return row;
        }

        /// <summary>
        /// Returns null on an empty list, but an empty collection when the list has entries and
        /// none match.
        /// </summary>
        public MeasurementResultValuesSeries GetRowAll(Winding wndng)
        {
            if (this.Count == 0)
            {
                return null;
            }

            MeasurementResultValuesSeries row = new MeasurementResultValuesSeries(this.FindAll(x => x._Winding.Equals(wndng)));

            return row;
        }

        /// <summary>
        /// Hides List.Add; calls made through a List&lt;MeasurementResultValuesSerie&gt; reference
        /// reach the base Add and skip this null check.
        /// </summary>
        public void Add(MeasurementResultValuesSerie arg)
        {
            if (arg != null)
            {
                base.Add(arg);
            }
        }


        public bool ValuesAvailable(MeasurementState result)
        {
            foreach (MeasurementResultValuesSerie w in this)
            {
                if (w.ValuesAvailable(result))
                {
                    return true;
                }
            }

            return false;
        }

        public void Add(string dataline, char delimiter)
        {
            MeasurementResultValues measurementResultValues = new MeasurementResultValues(dataline, delimiter);
            // Lines for the same winding append to the first matching series, in arrival order.
            MeasurementResultValuesSerie row = GetRow(measurementResultValues._Winding);
            if (row == null)
            {
                row = new MeasurementResultValuesSerie(measurementResultValues._Winding);
                this.Add(row);
            }
            row.Add(measurementResultValues);
        }

        /// <summary>
        /// Windings come back in order of first appearance, with duplicates removed by Equals.
        /// </summary>
        public List<Winding> GetWindingList()
        {
            List<Winding> windingList = new List<Winding>();

            foreach (MeasurementResultValuesSerie seriesRow in this)
            {
                if (!windingList.Contains(seriesRow._Winding))
                {
                    windingList.Add(seriesRow._Winding);
                }
            }
            return windingList;
        }
    }
}
