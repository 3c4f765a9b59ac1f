/*
 * Pairs a WRResult entity with its SetupTap and stores a display string for the winding number.
 * The string is built once in the constructor by GetWsString, and the properties are read-only
 * from outside.
 */
using Peldetix.Toolbox.Database.Entities;
using Peldetix.Toolbox.Database.QueryHelpers;
using Peldetix.DataAdapter;
using Peldetix.Toolbox.Database;
using Peldetix.Toolbox.Database.Queries;

using ToolboxCommon = Peldetix.Toolbox.Library.Data;

namespace Peldetix.Toolbox.Library.Data
{
    public class WrResultCalculated : ToolboxCommon.IWrResultCalculated
    {
        public WrResultCalculated(Peldetix.Toolbox.Database.Entities.WRResult result, Peldetix.Toolbox.Database.Entities.SetupTap tap, short ws)
        {
            Result = result;
            Tap = tap;
            WS = GetWsString(ws);
        }

        public Peldetix.Toolbox.Database.Entities.WRResult Result
        {
            get;
            private set;
        }

        public Peldetix.Toolbox.Database.Entities.SetupTap Tap
        {
            get;
            private set;
        }

        public string WS
        {
            get;
            private set;
        }

        /// <summary>
        /// Values above 3 are formatted directly, for example 4 gives "4th". All other values,
        /// including 0 and negatives, are cast to DataAdapter.WS and resolved through
        /// GetWSShortName.
        /// </summary>
        public static string GetWsString(short ws)
        {
            if (ws > 3)
            {
                return string.Format("{0}th", ws);
            }
            else
            {
                Peldetix.DataAdapter.DataAdapter.WS val = (Peldetix.DataAdapter.DataAdapter.WS)ws;
                return Peldetix.DataAdapter.DataAdapter.GetWSShortName(val);
            }
        }
    }
}
