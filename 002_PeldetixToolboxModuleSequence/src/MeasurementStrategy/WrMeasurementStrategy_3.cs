/*
 * Builds a caption-major workflow. Each non-skipped table column gets a freshly fetched core
 * activity, tagged with the caption and given one tap step per row whose cell in that column is
 * true, always in table order. A one-second delay follows each caption. A Parallel core runs the
 * caption steps beside its first branch, while a Sequence core uses its first activity as a
 * template for per-row copies.
 */
using Peldetix.Toolbox.Module.Sequence.Editors;
using Peldetix.Toolbox.Module.Sequence.Statements;
using System;
using System.Activities.Statements;
using System.Collections.Generic;
using System.Data;

namespace Peldetix.Toolbox.Module.Sequence.MeasurementStrategy
{
    using Sequence = System.Activities.Statements.Sequence;
    using Delay = Peldetix.Toolbox.Module.Sequence.Statements.Delay;

    internal static class WrMeasurementStrategy_3
    {
        public static System.Activities.Activity CreateSequence(
            WrAutoMeasurement master,
            GlobalSettings root,
            DataTable table,
            string ws)
        {
            var myMeasurmentModes = StrategyHelper.GetRowArray(table);
            var captions = StrategyHelper.GetCaptionList(table);

            Sequence sequence = new Sequence() { DisplayName = "CORE_PART" };

            foreach (var caption in captions)
            {
                if (StrategyHelper.SkipColumn(myMeasurmentModes, caption))
                {
                    continue;
                }

                // Fetched anew for each caption so that no two captions share one activity tree.
                var referenceCopy = StrategyHelper.GetCoreActivity(master, root, ws);

                Sequence captionPart = new Sequence() { DisplayName = "CAPTION_PART" };

                Parallel parallel = referenceCopy as Parallel;
                Sequence seq = referenceCopy as Sequence;

                if (parallel != null)
                {
                    sequence.Activities.Add(parallel);
                    parallel.Branches.Add(captionPart);

                    // The first branch must be a WRMeasurement, or this cast throws.
                    WRMeasurement activity = (WRMeasurement)parallel.Branches[0];
                    StrategyHelper.SetCaption(activity, caption);

                    foreach (var measureMode in myMeasurmentModes)
                    {
                        // Field<bool> throws on a DBNull cell.
                        bool v = (bool)measureMode.Field<bool>(caption);
                        if (v)
                        {
                            Sequence tapPart = new Sequence() { DisplayName = "TAP_PART" };
                            captionPart.Activities.Add(tapPart);
                            tapPart.Activities.Add(new WrQualityChecker());
                            // The same tagged measurement is passed for every selected row.
                            // Quality checks bracket the tap step, and the result is stored after
                            // it.
                            StrategyHelper.HandleTapChanger(myMeasurmentModes, caption, activity, measureMode, tapPart);
                            tapPart.Activities.Add(new WrQualityChecker());
                            tapPart.Activities.Add(new WrStoreResult());
                        }
                    }
                    // Stops the measurement once all rows of this caption are done.
                    captionPart.Activities.Add(new WRMeasurement() { Action = StartStopAction.Stop });
                }
                else if (seq != null)
                {
                    sequence.Activities.Add(seq);
                    seq.Activities.Add(captionPart);
                    WRMeasurement activity = (WRMeasurement)seq.Activities[0];
                    StrategyHelper.SetCaption(activity, caption);
                    // Removing the template leaves only the per-row copies, each tagged with the
                    // caption after tap handling.
                    seq.Activities.Remove(activity);

                    foreach (var measureMode in myMeasurmentModes)
                    {
                        bool v = (bool)measureMode.Field<bool>(caption);
                        if (v)
                        {
                            Sequence tapPart = new Sequence() { DisplayName = "TAP_PART" };
                            captionPart.Activities.Add(tapPart);

                            WRMeasurement cmdCopy = StrategyHelper.GetWrMeasurementActivityCopy(activity);
                            StrategyHelper.HandleTapChanger(myMeasurmentModes, caption, cmdCopy, measureMode, tapPart);
                            StrategyHelper.SetCaption(cmdCopy, caption);
                            tapPart.Activities.Add(cmdCopy);
                        }
                    }
                }
                // This delay is also added when the core activity is neither type, leaving that
                // caption with just the delay.
                sequence.Activities.Add(new Delay() { Seconds = 1 });
            }
            return sequence;
        }
    }
}
