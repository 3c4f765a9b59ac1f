/*
 * CreateSequence ignores its arguments and returns null, so the builder also returns null when
 * this strategy is selected.
 */
using Peldetix.Toolbox.Module.Sequence.Statements;
using System.Activities.Statements;
using System.Data;

namespace Peldetix.Toolbox.Module.Sequence.MeasurementStrategy
{
    internal static class WrMeasurementStrategy_6
    {
        public static System.Activities.Activity CreateSequence(
            WrAutoMeasurement master,
            GlobalSettings root,
            DataTable table,
            string ws)
        {
            return null;
        }
    }
}
