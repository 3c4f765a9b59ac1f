/*
 * Asks the data adapter's winding combination table whether a primary and secondary pair exists,
 * and turns any exception into a logged warning and a false result.
 */
namespace Peldetix.Toolbox.Library.Helpers
{
    using System;
    using log4net;
    using Peldetix.DataAdapter;

    public static class DataAdapterWrapper
    {
        public static bool GetWindingCombination(string primary, string secondary)
        {
            try
            {
                return ProfilTypes.strWindingCombi.Find(primary, secondary) != null;
            }
            catch (Exception e)
            {
                LogManager.GetLogger(typeof(DataAdapterWrapper)).Warn("GetWindingCombination exception: " + e.Message, e);
                // A lookup that throws is reported the same way as a pair that does not exist.
                return false;
            }
        }
    }
}
