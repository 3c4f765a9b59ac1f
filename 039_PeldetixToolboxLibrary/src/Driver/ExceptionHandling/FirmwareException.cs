/*
 * Exception type with no members of its own, so callers can catch it apart from other exceptions;
 * every constructor passes straight to Exception, including the protected serialization one.
 */
using System;
using System.Runtime.Serialization;

namespace Peldetix.Toolbox.Library.Driver.ExceptionHandling
{
    public class FirmwareException : Exception
    {
        public FirmwareException()
            : base()
        {
        }

        public FirmwareException(string message)
            : base(message)
        {
        }

        public FirmwareException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected FirmwareException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
