namespace Peldetix.Toolbox.Device.TRSpyMark2
{
    /// <summary>
    /// Shared group name, which Preview also passes to the report add-in.
    /// </summary>
    internal static class Globals
    {
        #region Public properties

        /// <summary>
        /// Gets the name of the toolbox group
        /// </summary>
        public static string GroupName
        {
            get { return "TR Mark II"; }
        } // GroupName
        #endregion
    } // class Globals
}
