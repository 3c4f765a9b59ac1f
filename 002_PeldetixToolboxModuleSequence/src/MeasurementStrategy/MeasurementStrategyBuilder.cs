/*
 * Dispatches a measurement-strategy name to one of six strategy classes. Each class builds a
 * workflow activity tree from the same master measurement, settings, table and string. Only the
 * matching strategy's CreateSequence runs, and its result is handed back unchanged.
 */
using Peldetix.Toolbox.Module.Sequence.Statements;
using Peldetix.Toolbox.Module.Sequence.Properties;
using Peldetix.Toolbox.Module.Sequence.Editors;
using Peldetix.Toolbox.Module.Sequence.Statements.TypeConverters;
using System;
using System.Activities.Statements;
using System.Data;
using System.Windows.Automation;

namespace Peldetix.Toolbox.Module.Sequence.MeasurementStrategy
{
    internal static class MeasurementStrategyBuilder
    {
        public static System.Activities.Activity BuildMeasurementSequence(
               this WrAutoMeasurement master,
               GlobalSettings root,
               string strategy,
               DataTable table,
               string ws)
        {
            // string.Equals compares ordinally and case-sensitively, so the name must match a
            // converter constant exactly. The branches are tried in order and the first match
            // wins.
            if (string.Equals(strategy, MeasurementStrategyConverter.STRAT_1))
            {
                return WrMeasurementStrategy_1.CreateSequence(master, root, table, ws);
            }
            else if (string.Equals(strategy, MeasurementStrategyConverter.STRAT_2))
            {
                return WrMeasurementStrategy_2.CreateSequence(master, root, table, ws);
            }
            else if (string.Equals(strategy, MeasurementStrategyConverter.STRAT_3))
            {
                return WrMeasurementStrategy_3.CreateSequence(master, root, table, ws);
            }
            else if (string.Equals(strategy, MeasurementStrategyConverter.STRAT_4))
            {
                return WrMeasurementStrategy_4.CreateSequence(master, root, table, ws);
            }
            else if (string.Equals(strategy, MeasurementStrategyConverter.STRAT_5))
            {
                return WrMeasurementStrategy_5.CreateSequence(master, root, table, ws);
            }
            else if (string.Equals(strategy, MeasurementStrategyConverter.STRAT_6))
            {
                return WrMeasurementStrategy_6.CreateSequence(master, root, table, ws);
            }

            // An unmatched name returns null, and so does the sixth strategy, so callers get null
            // in both cases.
            return null;
        }
    }
}
