/*
 * Exception for sequence errors; the three constructors forward message and inner exception
 * unchanged to Exception and add no state.
 */
using System;

namespace Peldetix.Toolbox.Module.Sequence.Common
{
    [Serializable]
    public class SequenceException : Exception
    {
        public SequenceException(string message)
            : base(message)
        {
        }

        public SequenceException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        public SequenceException()
        {
        }
    }
}
