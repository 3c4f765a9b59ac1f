/*
 * Turns one stored ratio measurement row into display values. The constructor copies the raw row
 * values, picks a WS label and calls Load. Load derives the rated turn and voltage ratios from the
 * two nominal voltages, formats the actual ratios, and computes the deviation and Pass. Modify
 * replaces the measured values, reruns Load, raises change notifications and reapplies the current
 * view mode so that bound views refresh. SwitchMode copies either the turn-ratio or the
 * voltage-ratio strings into RatioRated and RatioActual. The static loaders query the database on
 * a worker thread and wrap each returned row.
 */
using GalaSoft.MvvmLight;
using Peldetix.DataAdapter;
using static Peldetix.DataAdapter.ProfilTypes;
using Peldetix.Device.Driver.TR.Format;
using Peldetix.Toolbox.Database;
using Peldetix.Toolbox.Database.Entities;
using Peldetix.Toolbox.Database.QueryHelpers;
using Peldetix.Toolbox.Database.Queries;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Peldetix.Toolbox.Library.Data
{
    public class TrResultCalculated : ViewModelBase, ITrResultCalculated
    {
        private readonly int trHeaderId;
        private readonly int trResultId;
        private readonly string phase;
        private readonly float? unom;
        private readonly string description;
        private readonly float? unom1;
        private readonly string description1;
        /// <summary>
        /// Factor between voltage ratio and turn ratio: Load divides the rated voltage ratio by it,
        /// and multiplies the measured turn ratio by it to get the actual voltage ratio.
        /// </summary>
        private readonly float fakVrtr;
        private readonly float? uTestAct;
        /// <summary>
        /// Limit handed to Transformer.CalcPassed together with the computed deviation to decide
        /// Pass.
        /// </summary>
        private readonly float maxRatioDev;

        public enum Mode
        {
            TurnRatio,
            VoltageRatio
        }

        /// <summary>
        /// Defaults to TurnRatio, the first enum member. It is remembered so that
        /// UpdatePorpertiesAfterLoad can reapply the last mode after a Modify.
        /// </summary>
        Mode currentViewMode;

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1823: Avoid unused private fields", Justification = "Design not over yet.")]
        public TrResultCalculated(int trHeaderId, int trResultId, string phase, string uTestNom, float? currentValue, float? angleValue, float? unom, string description, float? unom1, string description1, float fakVrtr, float? ratioMeasValue, string ratioMeas, string current, string angle, float? uTestAct, float maxRatioDev, short WS)
        {
            this.trHeaderId = trHeaderId;
            this.trResultId = trResultId;
            this.phase = phase;
            UTestNom = uTestNom;
            ItestValue = currentValue;
            Itest = current;
            AngleValue = angleValue;
            Angle = angle;
            this.unom = unom;
            this.description = description;
            this.unom1 = unom1;
            this.description1 = description1;
            this.fakVrtr = fakVrtr;
            TurnRatioActualValue = ratioMeasValue;
            // Load runs below and always overwrites this string, either with the newly formatted
            // ratio or with an empty string, so the stored text never survives construction.
            TurnRatioActual = ratioMeas;
            this.uTestAct = uTestAct;
            this.maxRatioDev = maxRatioDev;
            this.WS = WS;
            // Picks the winding label: 2 gives "Sec", 3 gives "Tert", and any other value is
            // printed with a trailing dot, for example 1 gives "1." and 4 gives "4.".
            switch (this.WS)
            {
                case 2:
                    WSExpression = "Sec";
                    break;
                case 3:
                    WSExpression = "Tert";
                    break;
                default:
                    WSExpression = string.Format(CultureInfo.InvariantCulture, "{0}.", this.WS);
                    break;
            }
            // RatioRated and RatioActual stay null after construction until SwitchMode is called,
            // because Load does not set them.
            Load();
        }

        /// <summary>
        /// Passes a null relay configuration, so any existing RelayConfiguration is kept.
        /// </summary>
        public void Modify(float itestValue, float angleValue, float ratio, string testVoltage)
        {
            Modify(itestValue, angleValue, ratio, testVoltage, null);
        }

        public void Modify(float itestValue, float angleValue, float ratio, string testVoltage, string relayConfiguration)
        {
            ItestValue = itestValue;
            AngleValue = angleValue;
            TurnRatioActualValue = ratio;
            UTestNom = testVoltage;
            var tRMark3 = new TRMark3();
            // A NaN current produces an empty string rather than a formatted NaN.
            Itest = (this.ItestValue.HasValue && !float.IsNaN(this.ItestValue.Value)) ?
                tRMark3.FormatCurrent(this.ItestValue.Value) : "";

            Angle = (this.AngleValue.HasValue && !float.IsNaN(this.AngleValue.Value)) ?
                tRMark3.FormatAngle(this.AngleValue.Value) : "";

            // A null or empty argument leaves the previous relay configuration untouched.
            if (!string.IsNullOrEmpty(relayConfiguration))
            {
                RelayConfiguration = relayConfiguration;
            }
            // Load must run before the notifications so that the ratio, deviation and Pass values
            // already reflect the new ratio and test voltage when listeners read them.
            Load();
            UpdatePorpertiesAfterLoad();
        }

        public int TRHeaderId
        {
            get;
            private set;
        }

        public int TRResultId
        {
            get;
            private set;
        }

        public bool IsSelected
        {
            get;
            set;
        }

        public string Tap1
        {
            get;
            private set;
        }

        public string Tap2
        {
            get;
            private set;
        }


        public string Phase
        {
            get; private set;
        }

        public string UTestNom
        {
            get; private set;
        }

        public float? U1_kV
        {
            get; private set;
        }

        public float? U2_kV
        {
            get; private set;
        }

        public string TurnRatioRated
        {
            get; private set;
        }

        public float? TurnRatioRatedValue
        {
            get; private set;
        }

        public string TurnRatioActual
        {
            get; private set;
        }

        public float? TurnRatioActualValue
        {
            get; private set;
        }
        public string TurnRatioDeviation
        {
            get; private set;
        }

        public float? TurnRatioDeviationValue
        {
            get; private set;
        }

        public string VoltageRatioActual
        {
            get; private set;
        }

        public string VoltageRatioRated
        {
            get; private set;
        }

        public string Itest
        {
            get; private set;
        }

        public float? ItestValue
        {
            get; private set;
        }

        public string Angle
        {
            get; private set;
        }

        public float? AngleValue
        {
            get; private set;
        }

        public bool Pass
        {
            get; set;
        }

        private void UpdatePorpertiesAfterLoad()
        {
            RaisePropertyChanged(() => Tap1);
            RaisePropertyChanged(() => Tap2);
            RaisePropertyChanged(() => Phase);
            RaisePropertyChanged(() => U1_kV);
            RaisePropertyChanged(() => U2_kV);
            RaisePropertyChanged(() => TurnRatioDeviation);
            RaisePropertyChanged(() => Itest);
            RaisePropertyChanged(() => Angle);
            RaisePropertyChanged(() => Pass);
            // Reapplying the mode refreshes RatioRated and RatioActual from the strings Load has
            // just rebuilt, and raises their change events.
            SwitchMode(currentViewMode);
        }

        public string RatioActual
        {
            get; private set;
        }

        public string RatioRated
        {
            get; private set;
        }

        public string RelayConfiguration
        {
            get;
            set;
        }

        public int VectorGroupId
        {
            get;
            set;
        }

        public short WS { get; private set; }
        public string WSExpression { get; private set; }

        public void SwitchMode(Mode viewMode)
        {
            if (currentViewMode != viewMode)
            {
                currentViewMode = viewMode;
            }
            // Change events for both properties are raised even when the mode is unchanged, which
            // lets the same call be used purely as a refresh.
            switch (viewMode)
            {
                case Mode.TurnRatio:
                    RatioRated = TurnRatioRated;
                    RatioActual = TurnRatioActual;
                    break;
                case Mode.VoltageRatio:
                    RatioRated = VoltageRatioRated;
                    RatioActual = VoltageRatioActual;
                    break;
            }
            RaisePropertyChanged(() => RatioRated);
            RaisePropertyChanged(() => RatioActual);
        }
        public TRResult GetUpdatedResultEntity()
        {
            TRResult result = new TRResult
            {
            };
            return result;
        }
        private void Load()
        {
            TRHeaderId = this.trHeaderId;
            TRResultId = trResultId;
            Tap1 = description;
            Tap2 = description1;
            // A null unom compares as not equal to 0, so the multiplication yields null. A zero
            // unom also gives null. For example, 110000 gives 110 kV.
            U1_kV = unom != 0 ? unom * 0.001F : null;
            U2_kV = unom1 != 0 ? unom1 * 0.001F : null;
            Phase = phase;
            // The voltage type parsed from the test voltage text controls how every ratio below is
            // formatted.
            VoltageType voltageType = VoltageType.GetVoltageType(UTestNom);
            TRMark3 tRMark3 = new TRMark3();
            // Rated values are only computed when both voltages are known and non-zero. Otherwise
            // the rated strings keep their previous values, which are null for a new object.
            if ((U1_kV.HasValue && U2_kV.HasValue && U1_kV.Value != 0 && U2_kV.Value != 0))
            {
                // Worked example: U1 110 kV and U2 20 kV give a voltage ratio of 5.5, and with
                // fakVrtr 2 the rated turn ratio becomes 2.75.
                float turnRatioRated = (float)(U1_kV.Value / U2_kV.Value) / fakVrtr;
                TurnRatioRatedValue = turnRatioRated;
                TurnRatioRated = tRMark3.FormatTurnRatio(TurnRatioRatedValue.Value, voltageType);
                float voltageRatioRated = (float)(U1_kV.Value / U2_kV.Value);
                VoltageRatioRated = tRMark3.FormatVoltageRatio(voltageRatioRated, voltageType);
            }

            // A missing, NaN or zero measured ratio blanks both actual strings, but the value
            // itself stays set and is still used for the deviation below.
            if (TurnRatioActualValue.HasValue && !float.IsNaN(TurnRatioActualValue.Value) && TurnRatioActualValue.Value != 0)
            {
                TurnRatioActual = tRMark3.FormatTurnRatio(TurnRatioActualValue.Value, voltageType);
                // Converts the measured turn ratio back to a voltage ratio, for example 2.75 × 2 =
                // 5.5, which makes it comparable with VoltageRatioRated.
                VoltageRatioActual = tRMark3.FormatVoltageRatio(TurnRatioActualValue.Value * fakVrtr, voltageType);
            }
            else
            {
                TurnRatioActual = string.Empty;
                VoltageRatioActual = string.Empty;
            }

            if (TurnRatioRatedValue.HasValue && TurnRatioActualValue.HasValue)
            {
                float deviationValue = Transformer.CalcDev(TurnRatioRatedValue.Value, TurnRatioActualValue.Value);
                TurnRatioDeviationValue = deviationValue;

                // A NaN deviation ends Load early with an empty deviation string and Pass false.
                if (float.IsNaN(deviationValue))
                {
                    TurnRatioDeviation = string.Empty;
                    Pass = false;
                    return;
                }
                TurnRatioDeviation = tRMark3.FormatDeviation(deviationValue);
                Pass = Transformer.CalcPassed(deviationValue, this.maxRatioDev);
            }
            else
            {
                // If either the rated value or the measured value is missing, no deviation is
                // computed and the result counts as failed.
                Pass = false;
                TurnRatioDeviation = "";
            }
        }
        public static async Task<IEnumerable<TrResultCalculated>> GetCalculatedResultAsync(TrafoCheck trafoCheck, int vectorGroupId)
        {
            using (ToolboxDatabaseEntities context = new ToolboxDatabaseEntities())
            {
                // The query runs on a thread-pool thread. The foreach below enumerates the result
                // while the context is still open, so the whole enumeration happens before
                // disposal.
                IEnumerable<TrResultHelperObject> trResultList = await Task.Run((() => CommonQuerys.GetCalculatedResultsQuery(context, trafoCheck, vectorGroupId)));
                var calculatedResultList = new List<TrResultCalculated>();
                foreach (var item in trResultList)
                {
                    // VectorGroupId is assigned by the initializer only after the constructor has
                    // finished, so it is not yet set while Load runs.
                    TrResultCalculated trResult = new TrResultCalculated(item.TrHeaderId, item.TRResultId, item.Phase, item.UTestNom, item.CurrentValue, item.AngleValue, item.Unom, item.Description, item.Unom1, item.Description1, item.FakVrtr, item.RatioMeasValue, item.RatioMeasurement, item.Current, item.Angle, item.UTestAct, item.MaxRatioDev, item.WS)
                    {
                        VectorGroupId = item.VectorGroupId
                    };
                    calculatedResultList.Add(trResult);
                }
                return calculatedResultList;
            }
        }

        /// <summary>
        /// Same wrapping as the overload above, but the rows are selected by a TRHeader instead of
        /// a TrafoCheck and a vector group id.
        /// </summary>
        public static async Task<IEnumerable<TrResultCalculated>> GetCalculatedResultAsync(TRHeader header)
        {
            using (ToolboxDatabaseEntities context = new ToolboxDatabaseEntities())
            {
                var trResultList = await Task.Run(() => CommonQuerys.GetCalculatedResultsQuery(context, header));
                var calculatedResultList = new List<TrResultCalculated>();

                foreach (var item in trResultList)
                {
                    TrResultCalculated trResult = new TrResultCalculated(item.TrHeaderId, item.TRResultId, item.Phase, item.UTestNom, item.CurrentValue, item.AngleValue, item.Unom, item.Description, item.Unom1, item.Description1, item.FakVrtr, item.RatioMeasValue, item.RatioMeasurement, item.Current, item.Angle, item.UTestAct, item.MaxRatioDev, item.WS)
                    {
                        VectorGroupId = item.VectorGroupId
                    };
                    calculatedResultList.Add(trResult);
                }
                return calculatedResultList;
            }
        }
        /// <summary>
        /// Writes the edited measurement values back onto the entity and stamps it with the local
        /// time. TurnRatioActualValue must be non-null here, because .Value throws
        /// InvalidOperationException otherwise.
        /// </summary>
        public void ModifyEntity(ref TRResult dbResult)
        {
            dbResult.RatioMeas = TurnRatioActual;
            dbResult.RatioMeasValue = TurnRatioActualValue.Value;
            dbResult.Current = Itest;
            dbResult.CurrentValue = ItestValue;
            dbResult.Angle = Angle;
            dbResult.AngleValue = AngleValue;
            dbResult.UTestNom = UTestNom;
            dbResult.RelaisConfig = RelayConfiguration;
            dbResult.LastChangeTime = DateTime.Now;
        }
    }
}
