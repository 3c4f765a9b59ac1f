/*
 * Supplies one constant group name through a read-only static property.
 */
using System;

namespace Peldetix.Toolbox.RemoteApp
{
    internal static class Globals
    {
        #region Properties

        public static String GroupName
        {
            get
            {
                return "TR Mark II";
            }
        }

        #endregion
    }
}
