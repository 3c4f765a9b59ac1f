using Peldetix.DataAdapter;

namespace Peldetix.Toolbox.RemoteApp.Remote.Drivers.Base
{
    /// <summary>
    /// A winding resistance header keeps its mode as a letter: "S" single, "C" continuous,
    /// "I" interval.
    /// </summary>
    internal static class WRModeCode
    {
        public static DataAdapter.DataAdapter.WRMode ToMode(string Code)
        {
            switch (Code)
            {
                case "S":
                    return DataAdapter.DataAdapter.WRMode.Single;
                case "C":
                    return DataAdapter.DataAdapter.WRMode.Continuous;
                case "I":
                    return DataAdapter.DataAdapter.WRMode.Interval;
                default:
                    return DataAdapter.DataAdapter.WRMode.NoDef;
            }
        }

        public static string ToCode(DataAdapter.DataAdapter.WRMode Mode)
        {
            switch (Mode)
            {
                case DataAdapter.DataAdapter.WRMode.Single:
                    return "S";
                case DataAdapter.DataAdapter.WRMode.Continuous:
                    return "C";
                case DataAdapter.DataAdapter.WRMode.Interval:
                    return "I";
                default:
                    return string.Empty;
            }
        }
    }
}
