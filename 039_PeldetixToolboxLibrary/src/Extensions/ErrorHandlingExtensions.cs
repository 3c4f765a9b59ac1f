/*
 * Joins the messages of an AggregateException's direct inner exceptions, one "-> " line each.
 * Nested aggregates are not flattened, and an empty list gives an empty string.
 */
namespace Peldetix.Toolbox.Library.Extensions
{
    using System;
    using System.Text;

    public static class ErrorHandlingExtensions
    {
        public static string ComposeExceptionMessage(this AggregateException aex)
        {
            var sb  = new StringBuilder();
            foreach (var e in aex.InnerExceptions)
            {
                sb.AppendLine("-> " + e.Message);
            }

            return sb.ToString();
        }
    }
}
