namespace Peldetix.Toolbox.Module.Data.Common
{
    /// <summary>
    /// View types of the winding resistance report graphs. Ws stands for the winding-specific
    /// entries, which the report ribbon adds per winding system.
    /// </summary>
    public static class WrChartViewType
    {
        public const string All = "All";
        public const string Primary = "Primary";
        public const string Secondary = "Secondary";
        public const string Ws = "Ws";
    }
}
