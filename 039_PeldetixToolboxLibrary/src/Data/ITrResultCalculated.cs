/*
 * Describes one calculated turn ratio result row. It exposes display strings beside their nullable
 * raw values, tap and winding data, a selection flag and a pass flag, and it writes its values
 * back to a TRResult entity.
 */
namespace Peldetix.Toolbox.Library.Data
{
    using Peldetix.Toolbox.Database.Entities;

    internal interface ITrResultCalculated
    {
        /// <summary>
        /// Most display strings have a nullable float counterpart holding the raw number, such as
        /// Angle and AngleValue or Itest and ItestValue.
        /// </summary>
        string Angle { get; }
        float? AngleValue { get; }

        TRResult GetUpdatedResultEntity();

        bool IsSelected { get; set; }
        string Itest { get; }
        float? ItestValue { get; }

        void Modify(float itestValue, float angleValue, float ratio, string testVoltage);
        /// <summary>
        /// This overload also takes a relay configuration, which the first overload lacks.
        /// </summary>
        void Modify(float itestValue, float angleValue, float ratio, string testVoltage, string relayConfiguration);

        /// <summary>
        /// The ref parameter lets an implementation replace the entity reference that the caller
        /// holds, not only change its fields.
        /// </summary>
        void ModifyEntity(ref TRResult dbResult);
        bool Pass { get; set; }
        string Phase { get; }
        string RatioActual { get; }
        string RatioRated { get; }
        string RelayConfiguration { get; set; }

        /// <summary>
        /// The view mode comes from the nested TrResultCalculated.Mode type.
        /// </summary>
        void SwitchMode(TrResultCalculated.Mode viewMode);

        string Tap1 { get; }
        string Tap2 { get; }
        int TRHeaderId { get; }
        int TRResultId { get; }
        string TurnRatioActual { get; }
        float? TurnRatioActualValue { get; }
        string TurnRatioDeviation { get; }
        float? TurnRatioDeviationValue { get; }
        string TurnRatioRated { get; }
        float? TurnRatioRatedValue { get; }
        float? U1_kV { get; }
        float? U2_kV { get; }
        string UTestNom { get; }


        string VoltageRatioActual { get; }
        string VoltageRatioRated { get; }
        short WS { get; }
        string WSExpression { get; }
    }
}
