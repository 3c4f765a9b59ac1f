/*
 * Combines any number of object predicates into one predicate that accepts an item only when every
 * registered predicate accepts it. The filter list can change after Filter has been handed out.
 */
using System;
using System.Collections.Generic;

namespace Peldetix.Toolbox.Library.Data
{
    public class GroupFilter
    {
        private readonly List<Predicate<object>> filters;

        public GroupFilter()
        {
            this.filters = new List<Predicate<object>>();
            // Filter is bound once to InternalFilter, which reads the list each time it is called.
            // Later AddFilter or RemoveFilter calls therefore take effect without reassigning
            // Filter.
            this.Filter = this.InternalFilter;
        }

        public int Count
        {
            get
            {
                return this.filters.Count;
            }
        }

        public Predicate<object> Filter
        {
            get; private set;
        }

        public void AddFilter(Predicate<object> filter)
        {
            this.filters.Add(filter);
        }

        /// <summary>
        /// Matching uses delegate equality. A predicate that was added twice loses only one copy
        /// per call.
        /// </summary>
        public void RemoveFilter(Predicate<object> filter)
        {
            if (this.filters.Contains(filter))
            {
                this.filters.Remove(filter);
            }
        }

        /// <summary>
        /// Stops at the first predicate that rejects the item. With an empty list it returns true,
        /// so every item passes.
        /// </summary>
        private bool InternalFilter(object args)
        {
            foreach (Predicate<object> filter in this.filters)
            {
                if (!filter(args))
                {
                    return false;
                }
            }

            return true;
        }
    }
}
