/*
 * Plain holder for one calculated result: four value strings, group and result types, tap setup
 * and pass state as strings, and a numeric difference.
 */
namespace Peldetix.Toolbox.Library.Data
{
    public class CtResultCalculated
    {
        public string Value1 { get; set; }
        public string Value2 { get; set; }
        public string Value3 { get; set; }
        public string Value4 { get; set; }
        public string GroupType { get; set; }
        public string ResultType { get; set; }
        public string SetupTaps { get; set; }
        public string Passed { get; set; }
        public double Diff { get; set; }
    }
}
