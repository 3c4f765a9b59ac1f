/*
 * Maps a code to its localized name regardless of case, so "cu" gives COPPER. Null or any other
 * code falls through to UNKNOWN.
 */
namespace Peldetix.Toolbox.Library.Extensions
{
    using System;
    using Resources;

    public static class StringHelper
    {
        public static string GetNameFromCode(this string code)
        {
            switch (code?.ToUpperInvariant())
            {
                case "CU":
                    return CommonMessages.COPPER;
                case "AL":
                    return CommonMessages.ALUMINUM;
                case "USER":
                    return CommonMessages.USER;
                default:
                    return CommonMessages.UNKNOWN;
            }
        }
    }
}
