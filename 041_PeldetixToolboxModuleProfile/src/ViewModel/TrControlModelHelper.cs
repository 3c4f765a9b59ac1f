using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Peldetix.Device.Driver.TR;
using Peldetix.Toolbox.Database;
using Peldetix.Toolbox.Database.Entities;
using Peldetix.Toolbox.Database.Queries;
using Peldetix.Toolbox.Library.Data;
using Peldetix.Toolbox.Library.MVVM;
using Peldetix.Toolbox.Module.Profile.ViewModel.Extended;

namespace Peldetix.Toolbox.Module.Profile.ViewModel
{
    /// <summary>
    /// Steps of the TR control shared by its commands: reading the selected tap, showing a phase
    /// result on its panel, storing it, and the checks of an ATOS turn-ratio slave.
    /// </summary>
    public static class TrControlModelHelper
    {
        /// <summary>
        /// The tap text of a tap view item: a plain string, or the value of a
        /// KeyValuePair&lt;int, string&gt; (ATOS slave); null when nothing is selected.
        /// </summary>
        public static string GetTapStringValue(object currentItem)
        {
            if (currentItem is KeyValuePair<int, string> pair)
            {
                return pair.Value;
            }

            return currentItem as string;
        }

        /// <summary>
        /// Puts the measured values of the phase ('a', 'b' or 'c') into the precalculated result
        /// and shows it on the phase's panel.
        /// </summary>
        public static void HandleResult(TrResultPanelViewModel panel, TRMeasurement measurement, TrResultCalculated result, char phase)
        {
            TRMeasurementTuple tuple;
            switch (char.ToLowerInvariant(phase))
            {
                case 'a':
                    tuple = measurement.PhaseA;
                    break;
                case 'b':
                    tuple = measurement.PhaseB;
                    break;
                default:
                    tuple = measurement.PhaseC;
                    break;
            }

            if (tuple == null)
            {
                return;
            }

            ExtendedDispatcher.CheckBeginInvokeOnUI(() =>
            {
                result.Modify(tuple.Current, tuple.Angle, tuple.Ratio, measurement.TestVoltage);
                panel.CalculatedResult = result;
                panel.Refresh();
            });
        }

        /// <summary>
        /// Writes the measured values of the result into its stored TR result row.
        /// </summary>
        public static async Task SaveResultAsync(TrResultCalculated result)
        {
            using (var context = new ToolboxDatabaseEntities())
            {
                TRResult entity = await context.TRResults.FindAsync(result.TRResultId);
                if (entity == null)
                {
                    return;
                }

                result.ModifyEntity(ref entity);
                await LongTimeoutSaver.SaveAsync(context);
            }
        }

        /// <summary>
        /// An ATOS turn-ratio slave can measure once the master's channels give a vector group to
        /// select and one is selected.
        /// </summary>
        public static bool CheckWsSettings(IVectorGroupSelectionViewModel vectorModel)
        {
            return vectorModel != null
                   && vectorModel.CaptionExpression.Count > 0
                   && !string.IsNullOrEmpty(vectorModel.VectorGroupSelection.Value);
        }

        /// <summary>
        /// The ATOS result panel of the channel letter ('A' to 'D'), or null.
        /// </summary>
        public static IWrResultPanelViewModel ResultPanelModelSelection(IEnumerable<IWrResultPanelViewModel> panels, char channel)
        {
            return panels?.FirstOrDefault(p => p.Channel.Value == channel);
        }
    }
}
