/*
 * Exception for failed device communication that can carry a Common.ExecutionData object, exposed
 * read-only through ExecutionData alongside the standard message and inner-exception constructors.
 */
using System;

namespace Peldetix.Device.Driver.InformationHandling
{
    [Serializable]
    public class CommunicationException : Exception
    {
        private readonly Common.ExecutionData executionData;
        /// <summary>
        /// Sets no message, so Message falls back to the base Exception default; this is the only
        /// constructor that stores execution data.
        /// </summary>
        public CommunicationException( Common.ExecutionData executionData)
        {
            this.executionData = executionData;
           
        }
        public CommunicationException()
        {
        }
        public CommunicationException(string message)
            : base(message)
        {
        }
        public CommunicationException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
        protected CommunicationException(
            System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context) : base(info, context) { }

        /// <summary>
        /// Null unless the instance was built with the ExecutionData constructor.
        /// </summary>
        public Common.ExecutionData ExecutionData
        {
            get
            {
                return executionData;
            }
        }

    }
}
