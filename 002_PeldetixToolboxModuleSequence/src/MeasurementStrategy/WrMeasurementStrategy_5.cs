/*
 * Builds a row-major workflow in which every table row whose third column is true gets a row part
 * of copied, caption-tagged single-mode measurements, one per non-skipped caption. Unlike the
 * second strategy, the caption order never reverses, so each selected row walks the columns in the
 * same order.
 */
using Peldetix.Toolbox.Module.Sequence.Editors;
using Peldetix.Toolbox.Module.Sequence.Statements;
using System.Activities.Statements;
using System.Data;

namespace Peldetix.Toolbox.Module.Sequence.MeasurementStrategy
{
    using Sequence = System.Activities.Statements.Sequence;

    internal static class WrMeasurementStrategy_5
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

            // The template returned here is switched to single mode before any copies are taken
            // from it.
            StrategyHelper.GetWrMeasurementActivity(master, root, ws, out activity, out ltcMode, out singleMode);

            activity.MeasurmentMode.IsSingleModeChecked = true;
            activity.MeasurmentMode.IsContiniousModeChecked = false;
            activity.MeasurmentMode.IsContiniousModeChecked = false;

            Sequence sequence = new Sequence() { DisplayName = "CORE_PART" };

            bool skipTapChanger = false;
            foreach (var measureMode in myMeasurmentModes)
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

                        // The flag is set for each selected row and cleared on first use, so the
                        // tap-changer step lands on the first non-skipped caption only.
                        if (skipTapChanger)
                        {
                            skipTapChanger = false;
                            StrategyHelper.HandleTapChanger(myMeasurmentModes, caption, cmdCopy, measureMode, tapChangerSequence);
                        }

                        StrategyHelper.SetCaption(cmdCopy, caption);
                        // Example with captions X, Y and selected rows R1, R2: R1 runs X (with the
                        // tap step) then Y, and R2 runs X (with the tap step) then Y.
                        tapChangerSequence.Activities.Add(cmdCopy);
                    }
                }
            }
            return sequence;
        }


    }
}
