/*
 * Builds a caption-by-caption workflow. Each table column that is not skipped gets a freshly
 * fetched core activity, tagged with the caption and filled with one tap step per row whose cell
 * in that column is true. The rows are walked in alternating order from one caption to the next,
 * starting in table order, and a one-second delay follows each caption. GetRowEnumeration picks
 * the order from a direction that is carried between loop iterations and flipped after each
 * caption.
 */
using Peldetix.Toolbox.Module.Sequence.Statements;

using System;
using System.Activities.Statements;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Automation;
using Peldetix.Toolbox.Module.Sequence.Editors;
using System.Activities;

using System.Dynamic;

namespace Peldetix.Toolbox.Module.Sequence.MeasurementStrategy
{
    using Sequence = System.Activities.Statements.Sequence;
    using Delay = Peldetix.Toolbox.Module.Sequence.Statements.Delay;

    internal static class WrMeasurementStrategy_1
    {
        public static System.Activities.Activity CreateSequence(
            WrAutoMeasurement master,
            GlobalSettings root,
            DataTable table,
            string ws)
        {
            var myMeasurmentModes = StrategyHelper.GetRowArray(table);
            var captions = StrategyHelper.GetCaptionList(table);
            // Starting at Down makes the first caption walk the rows in table order, and the flip
            // at the end of each caption reverses the next one.
            var lastDirection = TapChangerDirection.Down;

            Sequence sequence = new Sequence() { DisplayName = "CORE_PART" };
            foreach (var caption in captions)
            {
                if(StrategyHelper.SkipColumn(myMeasurmentModes, caption))
                {
                    continue;
                }

                // A new core activity is fetched for each caption so each caption owns its own
                // tree. It is either a Parallel or a Sequence, and each shape is handled
                // separately below.
                var referenceCopy = StrategyHelper.GetCoreActivity(master, root, ws);

                Sequence captionPart = new Sequence() { DisplayName = "CAPTION_PART" };

                Parallel parallel = referenceCopy as Parallel;
                Sequence seq = referenceCopy as Sequence;

                if (parallel != null)
                {
                    sequence.Activities.Add(parallel);
                    // The caption steps run as an extra branch beside the first branch, which is
                    // cast to the measurement that gets the caption.
                    parallel.Branches.Add(captionPart);

                    //v1
                    WRMeasurement wrMeasurmentActivity = (WRMeasurement)parallel.Branches[0];

                    StrategyHelper.SetCaption(wrMeasurmentActivity, caption);

                    foreach (var measureMode in GetRowEnumeration(myMeasurmentModes, lastDirection))
                    {
                        // Field<bool> throws on a DBNull cell, so every row needs a value in each
                        // caption column that is kept.
                        bool v = (bool)measureMode.Field<bool>(caption);

                        if (v)
                        {
                            Sequence tapPart = new Sequence() { DisplayName = "TAP_PART" };
                            captionPart.Activities.Add(tapPart);
                            tapPart.Activities.Add(new WrQualityChecker());

                            // In this branch every selected row reuses the same measurement
                            // instance rather than a copy.
                            StrategyHelper.HandleTapChanger(myMeasurmentModes, caption, wrMeasurmentActivity, measureMode, tapPart);

                            tapPart.Activities.Add(new WrQualityChecker());
                            tapPart.Activities.Add(new WrStoreResult());
                        }


                    }
                    // Closes the caption part with a Stop measurement once all its rows are added.
                    captionPart.Activities.Add(new WRMeasurement() { Action = StartStopAction.Stop });
                }
                else if (seq != null)
                {
                    sequence.Activities.Add(seq);
                    seq.Activities.Add(captionPart);

                    //v2
                    WRMeasurement wrMeasurmentActivity = (WRMeasurement)seq.Activities[0];

                    StrategyHelper.SetCaption(wrMeasurmentActivity, caption);

                    // The template measurement is taken out of the core sequence, and only the
                    // per-row copies made from it below are added back, inside the caption part.
                    seq.Activities.Remove(wrMeasurmentActivity);

                    foreach (var measureMode in GetRowEnumeration(myMeasurmentModes, lastDirection))
                    {
                        bool v = (bool)measureMode.Field<bool>(caption);

                        if (v)
                        {
                            Sequence tapPart = new Sequence() { DisplayName = "TAP_PART" };
                            captionPart.Activities.Add(tapPart);
                            WRMeasurement cmdCopy = StrategyHelper.GetWrMeasurementActivityCopy(wrMeasurmentActivity);

                            StrategyHelper.HandleTapChanger(myMeasurmentModes, caption, cmdCopy, measureMode, tapPart);

                            StrategyHelper.SetCaption(cmdCopy, caption);
                            tapPart.Activities.Add(cmdCopy);
                        }


                    }
                }

                // This delay is added even when the core activity is neither Parallel nor
                // Sequence, in which case the caption contributes only the delay.
                sequence.Activities.Add(new Delay() { Seconds = 1 });

                //flip
                switch (lastDirection)
                {
                    // Example with rows A, B, C and captions X, Y: X visits A, B, C, then the flip
                    // makes Y visit C, B, A.
                    case TapChangerDirection.Up:
                        lastDirection = TapChangerDirection.Down;
                        break;
                    case TapChangerDirection.Down:
                        lastDirection = TapChangerDirection.Up;
                        break;
                    default:
                        continue;
                }
            }
            return sequence;
        }

        /// <summary>
        /// Returns the rows unchanged for Down and as a reversed array for Up. Any other direction
        /// yields null, but the loop above only ever holds Up or Down.
        /// </summary>
        private static ICollection<DataRow> GetRowEnumeration(ICollection<DataRow> rows, TapChangerDirection lastDirection)
        {
            switch (lastDirection)
            {
                case TapChangerDirection.Up:
                    return rows.Reverse().ToArray();

                case TapChangerDirection.Down:
                    return rows;

                default:
                    return null;
            }
        }
    }
}
