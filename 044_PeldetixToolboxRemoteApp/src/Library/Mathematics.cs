using System;
using System.Globalization;

namespace Peldetix.Toolbox.RemoteApp.Library
{
    public static class Mathematics
    {
        /// <summary>
        /// A number typed with a decimal point or a decimal comma, e.g. "0,5" and "0.5" give 0.5.
        /// Text that is no number throws FormatException.
        /// </summary>
        public static float ConvertToSingle(string Text)
        {
            return Convert.ToSingle(Text.Trim().Replace(',', '.'), CultureInfo.InvariantCulture);
        }
    }
}
