/*
 * Declares an ApplicationException subclass whose constructors only pass their arguments on to the
 * base class.
 */
using System;

namespace Peldetix.Toolbox.Library.Common
{
    public class ToolboxException : ApplicationException
    {
        public ToolboxException()
        {
        }

        public ToolboxException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Keeps the caught exception as InnerException.
        /// </summary>
        public ToolboxException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
