/*
 * Event data carrying a column name and a sort direction, both set only by the constructor and
 * read-only afterwards.
 */
using System;
using System.ComponentModel;

namespace Peldetix.Toolbox.Module.Data.Common
{
    public class ColumneSortDirectionEventHandler : EventArgs
    {
        public ColumneSortDirectionEventHandler ( string columneName, ListSortDirection direction )
        {
            ColumneName    = columneName;
            SortDirection  = direction;
        }

        /// <summary>
        /// Kept exactly as passed, with no check for null or empty names.
        /// </summary>
        public string ColumneName { get; }

        public ListSortDirection SortDirection { get; }
    }
}
