/*
 * Builds the same row-major, snaking workflow as the second strategy, but from the other end.
 * Selected rows are visited from the last table row upward, and the caption order starts reversed.
 * Only rows whose third column is true are used, and each gets one copied single-mode measurement
 * per non-skipped caption.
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

    internal static class WrMeasurementStrategy_4
    {
        public static System.Activities.Activity CreateSequence(
            WrAutoMeasurement master,
            GlobalSettings root,
            DataTable table,
            string ws)
        {
            var myMeasurmentModes = StrategyHelper.GetRowArray(table);
            var captions = StrategyHelper.GetCaptionList(table);
            // Reversed once here, then again after each selected row.
            captions = captions.Reverse();

            bool singleMode = true;
            WRMeasurement activity;
            TapChangerLtcMode ltcMode;

            StrategyHelper.GetWrMeasurementActivity(master, root, ws, out activity, out ltcMode, out singleMode);

            // Single mode is forced on the shared template before any copies are taken from it.
            activity.MeasurmentMode.IsSingleModeChecked = true;
            activity.MeasurmentMode.IsContiniousModeChecked = false;
            activity.MeasurmentMode.IsContiniousModeChecked = false;

            Sequence sequence = new Sequence() { DisplayName = "CORE_PART" };


            bool skipTapChanger = false;
            // Example with selected rows R1, R2, R3 and captions X, Y: R3 runs Y, X, then R2 runs
            // X, Y, then R1 runs Y, X.
            foreach (var measureMode in myMeasurmentModes.Reverse())
            {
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

                        // Tap-changer handling goes only to the first non-skipped caption of each
                        // row.
                        if (skipTapChanger)
                        {
                            skipTapChanger = false;
                            StrategyHelper.HandleTapChanger(myMeasurmentModes, caption, cmdCopy, measureMode, tapChangerSequence);
                        }

                        StrategyHelper.SetCaption(cmdCopy, caption);
                        tapChangerSequence.Activities.Add(cmdCopy);
                    }
                    captions = captions.Reverse();
                }
            }
            return sequence;
        }
    }
}
