/*
 * An exception that carries one ExecutionData and builds its message from it. For example, command
 * "X" with status 3 and message "busy" gives "Command 'X' returns status code 3: busy.", while a
 * timeout gives "Command 'X' response timeout.".
 */
using System;

namespace Peldetix.Toolbox.Library.Communication
{
    /// <summary> 
    /// Communication exceptions that can raise when using the Gateway Driver
    /// </summary>
    public class ExecutionException : Exception
    {
        private ExecutionData _executionData;

        public ExecutionException(ExecutionData executionData) :
            base(executionData.Timeout == false ?
            string.Format("Command '{0}' returns status code {1}: {2}.", executionData.Command, executionData.StatusCode, executionData.StatusMessage) :
            string.Format("Command '{0}' response timeout.", executionData.Command))
        {
            _executionData = executionData;
        }

        /// <summary>
        /// Each property reads through to the stored ExecutionData, so the values match those used
        /// in the message.
        /// </summary>
        public int StatusCode
        {
            get
            {
                return _executionData.StatusCode;
            }
        }

        public string StatusMessage
        {
            get
            {
                return _executionData.StatusMessage;
            }
        }

        public bool Timeout
        {
            get
            {
                return _executionData.Timeout;
            }
        }
    }
}
