/*
 * Keeps windings in first-in, first-out order: Add appends at the end and Remove takes from the
 * front.
 */
using System.Collections.Generic;
using System.Linq;

namespace Peldetix.Library.CT1.MeasurementWinding
{
    public class WindingSelection
    {
        /// <summary>
        /// Public, so callers can change the list directly without Add or Remove.
        /// </summary>
        public List<Winding> _WindingSelection;

        public WindingSelection()
        {
            _WindingSelection = new List<Winding>();
        }

        public void Add(Winding wndng)
        {
            _WindingSelection.Add(wndng);
        }

        /// <summary>
        /// Returns null when empty; otherwise removes and returns the oldest entry.
        /// </summary>
        public Winding Remove()
        {
            if (_WindingSelection.Count() == 0)
            {
                return null;
            }

            Winding w = _WindingSelection.ElementAt(0);
            _WindingSelection.RemoveAt(0);
            return w;
        }

        public int Count()
        {
            return _WindingSelection.Count();
        }

        public void Clear()
        {
            _WindingSelection.Clear();
        }

    }
}
