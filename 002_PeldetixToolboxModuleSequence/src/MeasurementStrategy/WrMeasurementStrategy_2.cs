/*
 * Builds a row-major workflow from one measurement template that is first forced into single mode.
 * Each table row whose third column is true gets a row part holding one copied, caption-tagged
 * measurement per non-skipped caption. The caption order reverses after every selected row, so the
 * walk snakes back and forth across the columns.
 */
using Peldetix.Toolbox.Module.Sequence.Editors;
using Peldetix.Toolbox.Module.Sequence.Statements;
using System;
using System.Activities.Statements;
using System.Data;
using System.Linq;

namespace Peldetix.Toolbox.Module.Sequence.MeasurementStrategy
{
    using Sequence = System.Activities.Statements.Sequence;

    public static class WrMeasurementStrategy_2
    {
        public static System.Activities.Activity CreateSequence(
            WrAutoMeasurement master,
            GlobalSettings root,
            DataTable table,
            string ws)
        {
            var myMeasurmentModes = StrategyHelper.GetRowArray(table);
            var captions = StrategyHelper.GetCaptionList(table);

            bool singleMode = true;
            WRMeasurement activity;
            TapChangerLtcMode ltcMode;

            StrategyHelper.GetWrMeasurementActivity(master, root, ws, out activity, out ltcMode, out singleMode);

            activity.MeasurmentMode.IsSingleModeChecked = true;
            activity.MeasurmentMode.IsContiniousModeChecked = false;
            activity.MeasurmentMode.IsContiniousModeChecked = false;

            Sequence sequence = new Sequence() { DisplayName = "CORE_PART" };

            bool skipTapChanger = false;
            foreach (var measureMode in myMeasurmentModes)
            {
                // Column index 2 selects the row, and unselected rows add nothing.
                if (measureMode.Field<bool>(2))
                {
                    skipTapChanger = true;

                    Sequence rowSequence = new Sequence() { DisplayName = "ROW_PART" };
                    sequence.Activities.Add(rowSequence);

                    foreach (var caption in captions)
                    {
                        if (StrategyHelper.SkipColumn(myMeasurmentModes, caption))
                        {
                            continue;
                        }

                        Sequence tapChangerSequence = new Sequence() { DisplayName = "TAP_PART" };
                        rowSequence.Activities.Add(tapChangerSequence);
                        var cmdCopy = StrategyHelper.GetWrMeasurementActivityCopy(activity);

                        // The flag is set for each selected row and cleared on first use, so only
                        // the first non-skipped caption of each row gets tap-changer handling.
                        if (skipTapChanger)
                        {
                            skipTapChanger = false;
                            StrategyHelper.HandleTapChanger(myMeasurmentModes, caption, cmdCopy, measureMode, tapChangerSequence);
                        }

                        StrategyHelper.SetCaption(cmdCopy, caption);
                        tapChangerSequence.Activities.Add(cmdCopy);

                    }

                    // Example with captions X, Y, Z and two selected rows: the first runs X, Y, Z
                    // with the tap step on X, and the second runs Z, Y, X with the tap step on Z.
                    captions = captions.Reverse();
                }
            }
            return sequence;
        }


    }
}
