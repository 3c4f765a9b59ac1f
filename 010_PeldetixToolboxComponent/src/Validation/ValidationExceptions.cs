using System;

namespace Peldetix.Toolbox.Component.Validation
{
    /// <summary>
    /// Thrown by a bound property setter for an empty value; the binding's exception validation
    /// shows the message.
    /// </summary>
    public class EmptyValueException : ArgumentException
    {
        public EmptyValueException()
            : base("Value must not be empty.")
        {
        }
    }

    /// <summary>
    /// Thrown by a bound property setter for a value that is already used elsewhere.
    /// </summary>
    public class MultipleValueValidationException : ArgumentException
    {
        public MultipleValueValidationException()
            : base("Value is already used.")
        {
        }
    }
}
