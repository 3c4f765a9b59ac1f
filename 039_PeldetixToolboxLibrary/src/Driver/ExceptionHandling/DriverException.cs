/*
 * Exception type with no members of its own, so callers can catch it apart from other exceptions;
 * every constructor passes straight to Exception, including the protected serialization one.
 */
using System;
using System.Runtime.Serialization;

namespace Peldetix.Toolbox.Library.Driver.ExceptionHandling
{
    public class DriverException : Exception
    {
        public DriverException()
            : base()
        {
        }

        public DriverException(string message)
            : base(message)
        {
        }

        public DriverException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected DriverException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
