/*
 * Flat row for one turn-ratio result, filled by the shared projection in CommonQuerys. It combines
 * the result's measured values with data from its two setup taps (fields with the suffix 1 come
 * from the second), its vector group, that group's profile and its winding system.
 */
namespace Peldetix.Toolbox.Database.QueryHelpers
{
    public class TrResultHelperObject
    {
        public string Angle { get; set; }

        public float? AngleValue { get; set; }

        public string Current { get; set; }

        public float? CurrentValue { get; set; }

        public string Description { get; set; }

        public string Description1 { get; set; }

        public float FakVrtr { get; set; }

        public float MaxRatioDev { get; set; }

        public string Phase { get; set; }

        public string RatioMeasurement { get; set; }

        public float? RatioMeasValue { get; set; }

        public int TrHeaderId { get; set; }

        public int TRResultId { get; set; }

        public float? Unom { get; set; }

        public float? Unom1 { get; set; }

        public float? UTestAct { get; set; }

        public string UTestNom { get; set; }

        public int VectorGroupId { get; set; }

        public short WS { get; set; }
    }
}
